// Stand-in for the Unity engine (UnityEngine): renderers, particles, animators, curves, cameras and textures that hold state; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

    public class Renderer : Behaviour
    {
    }

    /// <summary>Plays on simulated time and stops playing when its duration has passed.</summary>
    public enum ParticleSystemStopAction { None, Disable }

    public class ParticleSystem : Component
    {
        public struct MainModule
        {
            private readonly ParticleSystem system;

            internal MainModule(ParticleSystem system) { this.system = system; }

            public float duration { get { return system.duration; } set { system.duration = value; } }

            public ParticleSystemStopAction stopAction { get { return system.stopAction; } set { system.stopAction = value; } }
        }

        private float duration = 5f;
        private ParticleSystemStopAction stopAction;
        private bool playing;
        private float startTime;

        public MainModule main { get { return new MainModule(this); } }

        public bool isPlaying { get { return playing && Time.time - startTime < duration; } }

        /// <summary>Seconds played so far.</summary>
        public float time { get { return playing ? Mathf.Min(Time.time - startTime, duration) : 0f; } }

        /// <summary>With the Disable stop action, the object is switched off once the system has played out.</summary>
        public void Play()
        {
            playing = true;
            startTime = Time.time;
            if (stopAction != ParticleSystemStopAction.Disable) return;
            Action check = null;
            check = () =>
            {
                if (this && Time.time - startTime < duration) return;
                EngineLoop.Frame -= check;
                if (this && playing) gameObject.SetActive(false);
            };
            EngineLoop.Frame += check;
        }

        public void Stop() { playing = false; }
    }

    /// <summary>Holds the state it was last told to play.</summary>
    public class Animator : Behaviour
    {
        public string playingState { get; private set; }

        public void Play(string stateName) { playingState = stateName; }
    }

    [Serializable]
    public struct Keyframe
    {
        public float time;
        public float value;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }
    }

    /// <summary>Keys kept in time order, evaluated along straight lines between them and held flat past both ends.</summary>
    [Serializable]
    public class AnimationCurve
    {
        [SerializeField] private List<Keyframe> m_Keys = new List<Keyframe>();

        public WrapMode postWrapMode;

        public AnimationCurve(params Keyframe[] keys)
        {
            foreach (Keyframe key in keys)
                AddKey(key);
        }

        public int AddKey(float time, float value) { return AddKey(new Keyframe(time, value)); }

        private int AddKey(Keyframe key)
        {
            if (m_Keys.Exists(k => k.time == key.time))
                return -1;
            int index = m_Keys.FindIndex(k => k.time > key.time);
            if (index < 0)
                index = m_Keys.Count;
            m_Keys.Insert(index, key);
            return index;
        }

        public int MoveKey(int index, Keyframe key)
        {
            m_Keys.RemoveAt(index);
            return AddKey(key);
        }

        public float Evaluate(float time)
        {
            if (m_Keys.Count == 0)
                return 0f;
            if (time <= m_Keys[0].time)
                return m_Keys[0].value;
            for (int i = 1; i < m_Keys.Count; i++)
            {
                Keyframe a = m_Keys[i - 1], b = m_Keys[i];
                if (time <= b.time)
                    return Mathf.LerpUnclamped(a.value, b.value, (time - a.time) / (b.time - a.time));
            }
            return m_Keys[m_Keys.Count - 1].value;
        }
    }

    /// <summary>Projects through its field of view onto a viewport of a fixed aspect; nothing is rendered.</summary>
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float farClipPlane = 1000f;
        public float aspect = 16f / 9f;

        /// <summary>x and y run 0..1 across the view; z is the depth in front of the camera.</summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float depth = p.z != 0f ? p.z : 1e-6f;
            float half = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector3(0.5f + p.x / (depth * half * aspect) * 0.5f, 0.5f + p.y / (depth * half) * 0.5f, p.z);
        }
    }

    public class Sprite : Object
    {
    }

    public class Texture : Object
    {
    }

    /// <summary>Holds the encoded image bytes it is given; they are not decoded.</summary>
    public class Texture2D : Texture
    {
        private byte[] data = new byte[0];

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) { }

        public bool LoadImage(byte[] data)
        {
            this.data = data;
            return data.Length > 0;
        }

        public byte[] EncodeToPNG() { return data; }

        public byte[] EncodeToJPG() { return data; }
    }
}
