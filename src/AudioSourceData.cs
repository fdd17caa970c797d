/*
 * Snapshot of an AudioSource's volume, play-on-awake and loop settings, taken when the object is
 * constructed.
 */
using UnityEngine;

[System.Serializable]
public class AudioSourceData
{
    public float volume;
    public bool playOnAwake;
    public bool loop;

    public AudioSourceData(AudioSource audioSource)
    {
        volume = audioSource.volume;
        playOnAwake = audioSource.playOnAwake;
        loop = audioSource.loop;
    }
}
