// Stand-in for the Unity engine (UnityEngine): coroutines and what they can wait for, on simulated time.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
        internal virtual bool keepWaiting { get { return false; } }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    /// <summary>A running routine; it resumes in the frame loop's coroutine phase (or after FixedUpdate / at the end of the frame).</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal static readonly List<Coroutine> all = new List<Coroutine>();
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        readonly List<Coroutine> waiters = new List<Coroutine>();
        internal bool done;
        object wait;
        int frame;
        double until;

        internal Coroutine(IEnumerator routine)
        {
            stack.Push(routine);
            all.Add(this);
        }

        internal override bool keepWaiting { get { return !done; } }
        internal bool Runs(IEnumerator routine) { return stack.Contains(routine); }

        /// <summary>Resumes when it waits for this phase (0 after Update, 1 after FixedUpdate, 2 at the end of the frame) and the wait is over.</summary>
        internal void Tick(int phase)
        {
            if (done || phase != (wait is WaitForFixedUpdate ? 1 : wait is WaitForEndOfFrame ? 2 : 0)) return;
            if (phase == 0 && (Time.frameCount <= frame || (wait is WaitForSeconds ? Time.now < until - 1e-6 : wait is YieldInstruction y && y.keepWaiting))) return;
            Run();
        }

        internal void Run()
        {
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    done = true;
                    return;
                }
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count > 0) continue;
                    done = true;
                    foreach (Coroutine w in waiters) if (!w.done && w.wait == this) w.Run();
                    return;
                }
                if (top.Current is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                wait = top.Current;
                frame = Time.frameCount;
                (wait as Coroutine)?.waiters.Add(this);
                if (wait is WaitForSeconds s) until = Time.now + s.seconds;
                return;
            }
        }
    }
}
