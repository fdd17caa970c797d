// Replacement for the RSG promise library (RSG): pending/resolved/rejected promises whose callbacks run as they settle.
using System;
using System.Collections.Generic;

namespace RSG
{
    public enum PromiseState { Pending, Resolved, Rejected }

    /// <summary>State, rejection and waiting callbacks shared by both kinds of promise.</summary>
    public abstract class PromiseBase
    {
        public PromiseState CurState { get; private set; }

        private Exception error;
        private List<Action> waiting = new List<Action>();

        public void Reject(Exception ex) => Settle(PromiseState.Rejected, ex);

        protected void Settle(PromiseState state, Exception ex)
        {
            if (CurState != PromiseState.Pending)
                throw new InvalidOperationException("Cannot settle a promise that is already " + CurState);
            CurState = state;
            error = ex;
            List<Action> callbacks = waiting;
            waiting = null;
            callbacks.ForEach(callback => callback());
        }

        /// <summary>Runs one of the callbacks once settled (at once if it already is).</summary>
        protected void Listen(Action onResolved, Action<Exception> onRejected)
        {
            Action callback = () => { if (CurState == PromiseState.Resolved) onResolved(); else onRejected(error); };
            if (CurState == PromiseState.Pending) waiting.Add(callback); else callback();
        }

        /// <summary>Returns next, settled by the callbacks; a callback that throws rejects it.</summary>
        protected R Chain<R>(R next, Action onResolved, Action<Exception> onRejected) where R : PromiseBase
        {
            Listen(() => Guard(next, onResolved), ex => Guard(next, () => onRejected(ex)));
            return next;
        }

        private static void Guard(PromiseBase next, Action action)
        {
            try { action(); }
            catch (Exception ex) { next.Reject(ex); }
        }

        /// <summary>Ends a chain: a rejection that reaches here is logged.</summary>
        protected void End() => Listen(() => { }, Promises.UnhandledRejection.Report);
    }

    public class Promise : PromiseBase
    {
        public void Resolve() => Settle(PromiseState.Resolved, null);

        public Promise Then(Action onResolved)
        {
            Promise next = new Promise();
            return Chain(next, () => { onResolved(); next.Resolve(); }, next.Reject);
        }

        public Promise<U> Then<U>(Func<Promise<U>> onResolved)
        {
            Promise<U> next = new Promise<U>();
            return Chain(next, () => onResolved().Then(next.Resolve).Catch(next.Reject), next.Reject);
        }

        /// <summary>Handles a rejection; the returned promise resolves after the handler so the chain goes on.</summary>
        public Promise Catch(Action<Exception> onRejected)
        {
            Promise next = new Promise();
            return Chain(next, next.Resolve, ex => { onRejected(ex); next.Resolve(); });
        }

        public void Done(Action onResolved) => Then(onResolved).End();

        public void Done() => End();
    }

    public class Promise<T> : PromiseBase
    {
        private T value;

        public void Resolve(T result)
        {
            if (CurState == PromiseState.Pending) value = result;
            Settle(PromiseState.Resolved, null);
        }

        /// <summary>Runs the action and passes the same value on.</summary>
        public Promise<T> Then(Action<T> onResolved)
        {
            Promise<T> next = new Promise<T>();
            return Chain(next, () => { onResolved(value); next.Resolve(value); }, next.Reject);
        }

        public Promise<U> Then<U>(Func<T, U> convert)
        {
            Promise<U> next = new Promise<U>();
            return Chain(next, () => next.Resolve(convert(value)), next.Reject);
        }

        public Promise<U> Then<U>(Func<T, Promise<U>> onResolved)
        {
            Promise<U> next = new Promise<U>();
            return Chain(next, () => onResolved(value).Then(next.Resolve).Catch(next.Reject), next.Reject);
        }

        /// <summary>Handles a rejection; the returned promise then resolves with the default value so the chain goes on.</summary>
        public Promise<T> Catch(Action<Exception> onRejected)
        {
            Promise<T> next = new Promise<T>();
            return Chain(next, () => next.Resolve(value), ex => { onRejected(ex); next.Resolve(default(T)); });
        }

        public void Done(Action<T> onResolved) => Then(onResolved).End();

        public void Done() => End();
    }
}

namespace RSG.Promises
{
    public static class UnhandledRejection
    {
        public static void Report(Exception ex) => UnityEngine.Debug.LogException(ex);
    }
}
