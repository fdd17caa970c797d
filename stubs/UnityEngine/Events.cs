// Stand-in for the Unity engine (UnityEngine.Events): actions and events with runtime listeners.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>Listeners run in the order added; one listener's exception is logged and the others still run.
    /// Like Unity's runtime listeners, they are not copied with the object.</summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized, NoCopy] private List<Delegate> listeners;

        private List<Delegate> Listeners { get { return listeners ?? (listeners = new List<Delegate>()); } }

        protected void Add(Delegate listener) { Listeners.Add(listener); }
        /// <summary>
        /// Removes only the first equal delegate, while Unity removes every runtime listener with
        /// the same target and method.
        /// </summary>
        protected void Remove(Delegate listener) { Listeners.Remove(listener); }
        public void RemoveAllListeners() { Listeners.Clear(); }

        protected void InvokeAll(Action<Delegate> call)
        {
            foreach (Delegate listener in Listeners.ToArray())
            {
                try
                {
                    call(listener);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }
        public void RemoveListener(UnityAction call) { Remove(call); }
        public void Invoke() { InvokeAll(listener => ((UnityAction)listener)()); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }
        public void RemoveListener(UnityAction<T0> call) { Remove(call); }
        public void Invoke(T0 arg0) { InvokeAll(listener => ((UnityAction<T0>)listener)(arg0)); }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) { Add(call); }
        public void RemoveListener(UnityAction<T0, T1> call) { Remove(call); }
        public void Invoke(T0 arg0, T1 arg1) { InvokeAll(listener => ((UnityAction<T0, T1>)listener)(arg0, arg1)); }
    }
}
