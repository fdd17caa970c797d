// Stand-in for the Unity engine (UnityEngine): the player's frame loop on simulated time, and Time.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>The frame loop the host drives: one Step is one frame.</summary>
    public static class EngineLoop
    {
        /// <summary>Raised once a frame after LateUpdate.</summary>
        public static event Action Frame = delegate { };
        /// <summary>Raised by Reset so stand-ins with static state can clear it.</summary>
        public static event Action Resetting = delegate { };

        static List<Action> next = new List<Action>();
        internal static readonly List<Tuple<Object, double>> destroys = new List<Tuple<Object, double>>();
        static double fixedTime;

        /// <summary>Runs the action at the start of the next Step.</summary>
        public static void NextFrame(Action a) { next.Add(a); }

        /// <summary>
        /// One frame: actions queued for it, scene loads, Start, Update, coroutines, FixedUpdate (each
        /// fixed step due), LateUpdate, Frame, end-of-frame coroutines, then the destroys due.
        /// </summary>
        public static void Step(float deltaTime)
        {
            Time.unscaledDeltaTime = deltaTime;
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.now += Time.deltaTime;
            Time.realtimeSinceStartup += deltaTime;
            Time.frameCount++;
            List<Action> actions = next;
            next = new List<Action>();
            foreach (Action a in actions) Safe(a);
            SceneManager.Tick();
            foreach (MonoBehaviour mb in MonoBehaviour.all.ToList())
                if (mb.live && !mb.started)
                {
                    mb.started = true;
                    mb.Call("Start");
                }
            Call("Update");
            Resume(0);
            float frameDelta = Time.deltaTime;
            for (fixedTime += frameDelta; fixedTime >= Time.fixedDeltaTime - 1e-6; fixedTime -= Time.fixedDeltaTime)
            {
                Time.deltaTime = Time.fixedDeltaTime;
                Call("FixedUpdate");
                Resume(1);
            }
            Time.deltaTime = frameDelta;
            Call("LateUpdate");
            Safe(Frame);
            Resume(2);
            foreach (var d in destroys.Where(d => d.Item2 <= Time.now + 1e-6).ToList())
            {
                destroys.Remove(d);
                Object.DestroyImmediate(d.Item1);
            }
            GameObject.all.RemoveAll(g => g.destroyed);
            MonoBehaviour.all.RemoveAll(m => m.destroyed);
            Coroutine.all.RemoveAll(c => c.done);
        }

        static void Call(string method)
        {
            foreach (MonoBehaviour mb in MonoBehaviour.all.ToList()) if (mb.live && mb.started) mb.Call(method);
        }

        static void Resume(int phase)
        {
            foreach (Coroutine c in Coroutine.all.ToList()) c.Tick(phase);
        }

        static void Safe(Action a)
        {
            foreach (Action h in a.GetInvocationList())
            {
                try
                {
                    h();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        /// <summary>For tests: destroys every object, clears scenes, queues and time, then raises Resetting.</summary>
        public static void Reset()
        {
            foreach (GameObject go in GameObject.all.ToList()) if (go.transform.parent_ == null) go.DestroyTree();
            GameObject.all.Clear();
            MonoBehaviour.all.Clear();
            Coroutine.all.Clear();
            GameObject.hold = 0;
            GameObject.waiting.Clear();
            next.Clear();
            destroys.Clear();
            SceneManager.Clear();
            Time.now = fixedTime = 0;
            Time.deltaTime = Time.unscaledDeltaTime = Time.realtimeSinceStartup = 0f;
            Time.frameCount = 0;
            Time.timeScale = 1f;
            Time.fixedDeltaTime = 0.02f;
            PlayerPrefs.values = null;
            foreach (Object asset in Resources.loaded.Values) asset.destroyed = true;
            Resources.loaded.Clear();
            Safe(Resetting);
        }
    }

    public static class Time
    {
        internal static double now;

        public static float time { get { return (float)now; } }
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }
    }
}
