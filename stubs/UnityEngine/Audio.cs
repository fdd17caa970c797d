// Stand-in for the Unity engine (UnityEngine): audio sources and clips that hold their state; no sound is made.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        /// <summary>Seconds; a clip lasts one second unless the host says otherwise.</summary>
        public float length = 1f;
    }

    /// <summary>Plays on simulated time: a clip that does not loop stops playing when its length has passed.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool playOnAwake = true;

        private bool playing;
        private float startTime;

        public bool isPlaying
        {
            get { return playing && clip != null && (loop || (Time.time - startTime) * Mathf.Abs(pitch) < clip.length); }
        }

        public void Play()
        {
            playing = true;
            startTime = Time.time;
        }

        public void Stop() { playing = false; }
    }
}
