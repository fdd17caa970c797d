/*
 * Wraps the AudioSource on the same object so it can be played, stopped, muted, re-clipped and
 * re-pitched, and reports its state. Awake records the source's starting settings, so UnMute
 * restores that original volume rather than a fixed level. When autoRegister is set, Awake also
 * adds the controller to the AudioSystem list that MuteSFX and UnMuteSFX walk, and OnDestroy takes
 * it out again.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AudioSourceController : MonoBehaviour
{
    [SerializeField]
    private List<AudioClip> audioClips;

    private AudioSource audioSource;
    private AudioSourceData initialAudioSourceData;

    [SerializeField]
    private bool autoRegister = true;

    public bool IsPlaying
    {
        get
        {
            return audioSource != null && audioSource.isPlaying;
        }
    }

    public AudioClip Clip
    {
        get
        {
            return audioSource.clip;
        }
    }

    public bool IsMuted
    {
        get
        {
            // Muting works through volume, so any source whose volume is zero counts as muted,
            // even one set that way in the Inspector.
            return audioSource.volume == 0f;
        }
    }

    public bool IsLoop
    {
        get
        {
            return audioSource.loop;
        }
    }

    public float Pitch
    {
        get
        {
            return audioSource.pitch;
        }
    }

    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();

        initialAudioSourceData = new AudioSourceData(audioSource);

        if (autoRegister)
        {
            AudioSystem.Instance.Register(this);
        }
    }

    private void OnDestroy()
    {
        if (autoRegister)
        {
            AudioSystem.Instance.UnRegister(this);
        }
    }
    
    public void Play()
    {
        if (audioSource != null)
        {
            audioSource.Play();
        }
    }

    public void Play(string audioClipName)
    {
        if (audioSource == null)
        {
            return;
        }

        // A name not found in audioClips gives null, which SetClip ignores, so the source plays
        // whatever clip it already had.
        SetClip(audioClips.FirstOrDefault((clip) => clip.name == audioClipName));
        audioSource.Play();
    }

    public void Stop()
    {
        if (audioSource != null)
        {
            audioSource.Stop();
        }
    }

    public void UnMute()
    {
        audioSource.volume = initialAudioSourceData.volume;
    }

    public void Mute()
    {
        audioSource.volume = 0f;
    }

    public void SetClip(AudioClip audioClip)
    {
        if (audioSource != null && audioClip != null)
        {
            audioSource.clip = audioClip;
        }
    }

    public void SetPitch(float pitch)
    {
        audioSource.pitch = pitch;
    }
}
