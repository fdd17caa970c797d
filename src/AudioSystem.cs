/*
 * Routes clips to a music controller or to one of several sound-effect controllers chosen by
 * AudioLayer, and mutes or unmutes them in groups; other code reaches it through its singleton
 * Instance. Playing takes a clip directly or looks it up by name, picks the controller for the
 * layer, optionally stops it, then sets and plays the clip. Controllers that register themselves
 * land in registeredAudioSourceControllers, which only the sound-effect mute calls reach, so music
 * muting leaves them alone.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AudioSystem : SingletonMonoBehaviour<AudioSystem>
{
    public AudioSourceController musicAudioSourceController;

    public List<AudioSourceController> sfxAudioSourceControllers;

    public List<AudioSourceController> registeredAudioSourceControllers = new List<AudioSourceController>();

    public List<AudioClip> audioClips;

    public AudioSourceController PlayAudioClip(string audioClipName, AudioLayer audioLayer, bool stopCurrentAudioClip = false)
    {
        // An unknown name gives a null clip, which DoPlayAudioClip turns into a null result
        // without touching any source.
        return DoPlayAudioClip(audioClips.FirstOrDefault((clip) => clip.name == audioClipName), audioLayer, stopCurrentAudioClip);
    }

    public AudioSourceController PlayAudioClip(AudioClip audioClip, AudioLayer audioLayer, bool stopCurrentAudioClip = false)
    {
        return DoPlayAudioClip(audioClip, audioLayer, stopCurrentAudioClip);
    }

    public void StopAudioLayer(AudioLayer audioLayer)
    {
        GetAudioSourceController(audioLayer).Stop();
    }

    public void UnMuteMusic()
    {
        musicAudioSourceController.UnMute();
    }

    public void MuteMusic()
    {
        musicAudioSourceController.Mute();
    }

    public void MuteSFX()
    {
        sfxAudioSourceControllers.ForEach((AudioSourceController sourceController) => sourceController.Mute());
        registeredAudioSourceControllers.ForEach((AudioSourceController sourceController) => sourceController.Mute());
    }

    public void UnMuteSFX()
    {
        sfxAudioSourceControllers.ForEach((AudioSourceController sourceController) => sourceController.UnMute());
        registeredAudioSourceControllers.ForEach((AudioSourceController sourceController) => sourceController.UnMute());
    }

    public void UnMuteAll()
    {
        UnMuteMusic();
        UnMuteSFX();
    }

    public void MuteAll()
    {
        MuteMusic();
        MuteSFX();
    }

    public void Register(AudioSourceController audioSourceController)
    {
        if (!registeredAudioSourceControllers.Contains(audioSourceController) || !sfxAudioSourceControllers.Contains(audioSourceController))
        {
            registeredAudioSourceControllers.Add(audioSourceController);
        }
    }

    public void UnRegister(AudioSourceController audioSourceController)
    {
        if (registeredAudioSourceControllers.Contains(audioSourceController))
        {
            registeredAudioSourceControllers.Remove(audioSourceController);
        }
    }

    public AudioSourceController GetAudioSourceController(AudioLayer audioLayer)
    {
        // Music selects the music controller; any other layer indexes the effects list at its
        // numeric value minus one, so a value of 2 selects index 1, and a value past the end of
        // the list throws.
        return audioLayer == AudioLayer.Music ? musicAudioSourceController : sfxAudioSourceControllers[(int)audioLayer - 1];
    }

    private AudioSourceController DoPlayAudioClip(AudioClip audioClip, AudioLayer audioLayer, bool stopCurrentAudioClip)
    {
        if (audioClip == null)
        {
            return null;
        }

        AudioSourceController audioSourceController = GetAudioSourceController(audioLayer);

        if (stopCurrentAudioClip && audioSourceController.IsPlaying)
        {
            audioSourceController.Stop();
        }

        // A looping source already playing this same clip is left running, and the call returns
        // null, so repeating a request for looping music does not restart it, unless
        // stopCurrentAudioClip stopped the source just above.
        if (audioSourceController.IsLoop && audioSourceController.IsPlaying && audioClip == audioSourceController.Clip)
        {
            return null;
        }

        if (audioClip != null)
        {
            audioSourceController.SetClip(audioClip);
            audioSourceController.Play();
        }

        return audioSourceController;
    }
}
