// Stand-in for the phone being left alone: the host waits until the UI thread, the network and background work are quiet.
using System;
using System.Diagnostics.Tracing;
using System.Threading;

namespace Android.App
{
    /// <summary>
    /// Waits until the app has nothing left to do: the UI thread's queue is empty, no HTTP request is in flight and
    /// no work the app started (tasks, threads, timers and continuations flowing from the UI thread, the camera's
    /// detections) runs, for a short quiet spell. Work started by a tap (a sync, a login) thus finishes; work that
    /// waits for the user (an open dialog) and the host's own threads (a test runner, the server) do not count.
    /// </summary>
    public static class Idle
    {
        private sealed class HttpRequests : EventListener
        {
            protected override void OnEventSourceCreated(EventSource _Source)
            {
                if (_Source.Name == "System.Net.Http") EnableEvents(_Source, EventLevel.Informational);
            }

            protected override void OnEventWritten(EventWrittenEventArgs _Event)
            {
                if (_Event.EventName == "RequestStart") Interlocked.Increment(ref s_InFlight);
                else if (_Event.EventName == "RequestStop") Interlocked.Decrement(ref s_InFlight);
            }
        }

        private static readonly HttpRequests s_Listener = new HttpRequests();
        private static int s_InFlight;
        private static readonly object s_AppWorkMark = new object();
        private static readonly AsyncLocal<object> s_AppWork = new AsyncLocal<object>(OnAppWorkChanged);
        [ThreadStatic] private static bool t_InAppWork;
        private static int s_AppThreads;

        /// <summary>HTTP requests sent and not answered yet.</summary>
        public static int RequestsInFlight => Math.Max(0, Volatile.Read(ref s_InFlight));

        /// <summary>Counts the threads running the app's work: the execution context carries the mark into all the app starts.</summary>
        private static void OnAppWorkChanged(AsyncLocalValueChangedArgs<object> _Args)
        {
            bool inWork = _Args.CurrentValue != null;
            if (inWork == t_InAppWork) return;
            t_InAppWork = inWork;
            Interlocked.Add(ref s_AppThreads, inWork ? 1 : -1);
        }

        /// <summary>Runs <paramref name="_Action"/> as the app's work: what it starts counts as busy while it runs.</summary>
        public static void AsAppWork(Action _Action)
        {
            var context = ExecutionContext.Capture();
            if (s_AppWork.Value != null || context == null) { _Action(); return; }
            ExecutionContext.Run(context, _ =>
            {
                s_AppWork.Value = s_AppWorkMark;
                _Action();
            }, null);
        }

        /// <summary>Pumps the UI thread until the app is quiet for <paramref name="_Quiet"/> (default 150 ms); gives up after the timeout (default 60 s).</summary>
        public static bool Wait(TimeSpan? _Timeout = null, TimeSpan? _Quiet = null)
        {
            GC.KeepAlive(s_Listener);
            var deadline = DateTime.UtcNow + (_Timeout ?? TimeSpan.FromSeconds(60));
            var quiet = _Quiet ?? TimeSpan.FromMilliseconds(150);
            var quietSince = DateTime.UtcNow;
            while (DateTime.UtcNow < deadline)
            {
                bool ran = UiThread.RunPending();
                bool busy = ran || RequestsInFlight > 0 || Volatile.Read(ref s_AppThreads) > (t_InAppWork ? 1 : 0);
                if (busy) quietSince = DateTime.UtcNow;
                else if (DateTime.UtcNow - quietSince >= quiet) return true;
                Thread.Sleep(10);
            }
            UiThread.RunPending();
            return false;
        }
    }
}
