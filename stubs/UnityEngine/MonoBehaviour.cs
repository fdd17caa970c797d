// Stand-in for the Unity engine (UnityEngine): MonoBehaviour — the life cycle (messages found by name, as
// Unity does) and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal static readonly List<MonoBehaviour> all = new List<MonoBehaviour>();
        static readonly Dictionary<Tuple<Type, string>, MethodInfo[]> methods = new Dictionary<Tuple<Type, string>, MethodInfo[]>();

        /// <summary>awoken: Awake ran; live: OnEnable ran with no OnDisable since; started: Start ran.</summary>
        [NoCopy] internal bool awoken, live, started;
        [NoCopy] List<Coroutine> routines = new List<Coroutine>();

        /// <summary>Brings the behaviour up to date with its object's active state and its enabled flag.</summary>
        internal void Sync()
        {
            if (destroyed || go.pending || go.IsPrefab) return;
            if (go.activeInHierarchy && !awoken)
            {
                awoken = true;
                Call("Awake");
                if (destroyed) return;
            }
            bool on = awoken && enabled && go.activeInHierarchy;
            if (on && !live)
            {
                live = true;
                Call("OnEnable");
            }
            else if (!on && live)
            {
                live = false;
                Call("OnDisable");
            }
            if (!go.activeInHierarchy) StopAllCoroutines();
        }

        /// <summary>OnDisable, and when destroyed also the end of its coroutines and OnDestroy.</summary>
        internal void Gone(bool destroy)
        {
            if (live)
            {
                live = false;
                Call("OnDisable");
            }
            if (!destroy) return;
            StopAllCoroutines();
            if (awoken) Call("OnDestroy");
            awoken = false;
        }

        /// <summary>
        /// Calls the named method if the class has one (public or not, also from a base class); with
        /// an argument, a one-parameter method that takes it is preferred. Exceptions are logged.
        /// </summary>
        internal void Call(string method, object arg = null, bool withArg = false)
        {
            var key = Tuple.Create(GetType(), method);
            if (!methods.TryGetValue(key, out MethodInfo[] found))
            {
                found = new MethodInfo[2];
                for (Type t = GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        int n = m.GetParameters().Length;
                        if (m.Name == method && n < 2 && found[n] == null) found[n] = m;
                    }
                methods[key] = found;
            }
            MethodInfo one = found[1];
            bool useArg = withArg && one != null && (arg == null ? !one.GetParameters()[0].ParameterType.IsValueType : one.GetParameters()[0].ParameterType.IsInstanceOfType(arg));
            MethodInfo call = useArg ? one : found[0];
            if (call == null) return;
            try
            {
                if (call.Invoke(this, useArg ? new[] { arg } : null) is IEnumerator routine) StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        /// <summary>Runs the routine at once up to its first yield; it goes on in later frames.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            routines.RemoveAll(c => c.done);
            var co = new Coroutine(routine);
            routines.Add(co);
            co.Run();
            return co;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine.done = true;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in routines) if (c.Runs(routine)) c.done = true;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in routines) c.done = true;
            routines.Clear();
        }
    }
}
