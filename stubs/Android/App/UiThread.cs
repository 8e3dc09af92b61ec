// Stand-in for the phone's main (UI) thread: one queue with a SynchronizationContext that the host pumps.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Android.App
{
    /// <summary>
    /// The UI thread. Work posted here (RunOnUiThread, Handler.Post, async continuations of UI code)
    /// runs when the host pumps it: <see cref="Invoke"/> runs an action as the UI thread,
    /// <see cref="RunUntilIdle"/> runs queued work until nothing is left and no UI-started async work is pending.
    /// </summary>
    public static class UiThread
    {
        private sealed class UiContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback _Callback, object _State) => UiThread.Post(() => _Callback(_State));
            public override void Send(SendOrPostCallback _Callback, object _State) => UiThread.Invoke(() => _Callback(_State));
            public override void OperationStarted() => Interlocked.Increment(ref s_PendingOperations);
            public override void OperationCompleted() { Interlocked.Decrement(ref s_PendingOperations); Signal(); }
            public override SynchronizationContext CreateCopy() => this;
        }

        private static readonly object s_Lock = new object();
        private static readonly Queue<Action> s_Queue = new Queue<Action>();
        private static readonly SemaphoreSlim s_Signal = new SemaphoreSlim(0);
        private static readonly SynchronizationContext s_Context = new UiContext();
        private static readonly object s_RunLock = new object();
        private static int s_PendingOperations;
        private static Thread s_Owner;
        private static int s_Depth;

        /// <summary>The UI thread's SynchronizationContext.</summary>
        public static SynchronizationContext Context => s_Context;

        /// <summary>Exceptions thrown by posted work (the phone would crash; the host reports them).</summary>
        public static List<Exception> Errors { get; } = new List<Exception>();

        /// <summary>Whether the calling thread is running as the UI thread now.</summary>
        public static bool IsCurrent => s_Owner == Thread.CurrentThread;

        /// <summary>Number of async operations started on the UI thread and not finished yet.</summary>
        public static int PendingOperations => Volatile.Read(ref s_PendingOperations);

        /// <summary>Queues work for the UI thread.</summary>
        public static void Post(Action _Action)
        {
            lock (s_Lock) { s_Queue.Enqueue(_Action); }
            Signal();
        }

        private static void Signal() { if (s_Signal.CurrentCount == 0) s_Signal.Release(); }

        /// <summary>Runs the action now as the UI thread (inline when already on it).</summary>
        public static void Invoke(Action _Action)
        {
            if (IsCurrent) { _Action(); return; }
            Monitor.Enter(s_RunLock);
            var previous = SynchronizationContext.Current;
            try
            {
                s_Owner = Thread.CurrentThread;
                s_Depth++;
                SynchronizationContext.SetSynchronizationContext(s_Context);
                Idle.AsAppWork(_Action);
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
                if (--s_Depth == 0) s_Owner = null;
                Monitor.Exit(s_RunLock);
            }
        }

        /// <summary>Runs the queued work; returns false when none was queued.</summary>
        public static bool RunPending()
        {
            bool ran = false;
            Invoke(() =>
            {
                while (true)
                {
                    Action next;
                    lock (s_Lock)
                    {
                        if (s_Queue.Count == 0) break;
                        next = s_Queue.Dequeue();
                    }
                    ran = true;
                    try { next(); }
                    catch (Exception e) { Errors.Add(e); Console.Error.WriteLine("UI thread: " + e); }
                }
            });
            return ran;
        }

        /// <summary>
        /// Pumps the UI thread until its queue is empty, no async work started on it is pending and
        /// nothing new arrives for a short while; gives up after the timeout (default 30 s).
        /// </summary>
        public static void RunUntilIdle(TimeSpan? _Timeout = null)
        {
            var deadline = DateTime.UtcNow + (_Timeout ?? TimeSpan.FromSeconds(30));
            while (DateTime.UtcNow < deadline)
            {
                RunPending();
                var wait = PendingOperations > 0 ? deadline - DateTime.UtcNow : TimeSpan.FromMilliseconds(60);
                if (wait < TimeSpan.Zero) break;
                if (!s_Signal.Wait(wait))
                {
                    bool empty;
                    lock (s_Lock) { empty = s_Queue.Count == 0; }
                    if (empty && PendingOperations <= 0) break;
                }
            }
            RunPending();
        }

        /// <summary>Drops queued work and counters (a fresh phone).</summary>
        public static void Reset()
        {
            lock (s_Lock) { s_Queue.Clear(); }
            Interlocked.Exchange(ref s_PendingOperations, 0);
            Errors.Clear();
        }
    }
}
