// Stand-in for the phone being left alone: the host waits until the UI thread, the network and background work are quiet.
using System;
using System.Diagnostics.Tracing;
using System.Threading;

namespace Android.App
{
    /// <summary>
    /// Waits until the app has nothing left to do: the UI thread's queue is empty, no HTTP request is in flight and
    /// no thread-pool work runs or waits, for a short quiet spell. Work started by a tap (a sync, a login) thus finishes;
    /// work that waits for the user (an open dialog) does not count.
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
        private static int s_OtherWorkers = int.MaxValue;

        /// <summary>HTTP requests sent and not answered yet.</summary>
        public static int RequestsInFlight => Math.Max(0, Volatile.Read(ref s_InFlight));

        private static int BusyWorkers
        {
            get
            {
                ThreadPool.GetMaxThreads(out int max, out _);
                ThreadPool.GetAvailableThreads(out int available, out _);
                return max - available - (Thread.CurrentThread.IsThreadPoolThread ? 1 : 0) - s_HostWorkers;
            }
        }

        /// <summary>Pool threads the host itself holds (a test runner waiting for its test), counted when the phone is first waited for.</summary>
        private static readonly int s_HostWorkers = BusyWorkers;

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
                bool busy = ran || RequestsInFlight > 0 || BusyWorkers > 0 || ThreadPool.PendingWorkItemCount > 0;
                if (busy) quietSince = DateTime.UtcNow;
                else if (DateTime.UtcNow - quietSince >= quiet) return true;
                Thread.Sleep(10);
            }
            UiThread.RunPending();
            return false;
        }
    }
}
