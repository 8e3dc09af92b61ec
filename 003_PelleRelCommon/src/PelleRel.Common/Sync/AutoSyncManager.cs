using System;
using BRARENEX.MobileBase;
using PelleRel.Common.Diagnostics;

namespace PelleRel.Common.Sync
{
    /// <summary>
    /// Runs the offline sync on the user's auto sync interval: every interval, while the user works offline,
    /// the pending jobs are sent to the server and the offline data is fetched again.
    /// </summary>
    public class AutoSyncManager
    {
        #region Fields

        private const string c_SessionId = "AutoSync";

        private static AutoSyncManager m_Instance;

        private readonly Scheduler m_Scheduler = new Scheduler();

        #endregion

        #region Properties

        /// <summary>
        /// The one auto sync manager of the app
        /// </summary>
        public static AutoSyncManager Instance
        {
            // The manager is created on first access. Every later access returns the same manager
            // and, with it, the same scheduler.
            get { return m_Instance ?? (m_Instance = new AutoSyncManager()); }
        }

        /// <summary>
        /// True while a sync started by the auto sync timer runs
        /// </summary>
        public bool IsAutoSync { get; private set; }

        /// <summary>
        /// True when no auto sync is scheduled yet or the scheduled one is due
        /// </summary>
        public bool IsTimeToSync
        {
            get
            {
                Scheduler.Session session = m_Scheduler.FindSession(c_SessionId);
                // No session means auto sync was never started or has been stopped, and that
                // counts as due. Otherwise it is due once NextInvokeAt has passed, in local time.
                return session == null || session.NextInvokeAt <= DateTime.Now;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Starts (or restarts) the auto sync timer
        /// </summary>
        /// <param name="_AutoSyncInterval">The interval in minutes</param>
        public void StartAutoSync(int _AutoSyncInterval)
        {
            Log.Debug($"{nameof(AutoSyncManager)} {nameof(StartAutoSync)} _AutoSyncInterval={_AutoSyncInterval}");
            // Destroying the session first means a restart replaces the earlier session under the
            // same id rather than adding a second one. For example, 15 runs OnAutoSync every 15
            // minutes.
            StopTimer();
            m_Scheduler.CreateSession(c_SessionId, TimeSpan.FromMinutes(_AutoSyncInterval), OnAutoSync).Start();
        }

        /// <summary>
        /// Stops the auto sync timer
        /// </summary>
        public void StopTimer()
        {
            Log.Debug($"{nameof(AutoSyncManager)} {nameof(StopTimer)}");
            m_Scheduler.DestroySession(c_SessionId);
        }

        private async void OnAutoSync(Scheduler.SessionInfo _SessionInfo)
        {
            Log.Debug($"{nameof(AutoSyncManager)} {nameof(OnAutoSync)} at {_SessionInfo.InvokedAt} next at {_SessionInfo.NextInvokeAt}");
            // The tick is skipped when the user is not logged in, when the app is online (auto
            // sync serves offline work only), or when another sync is busy. It is also skipped
            // when the previous auto sync is still running because it took longer than the
            // interval.
            if (!ApplicationState.IsAuthenticated || ApplicationState.IsOnline || SyncManager.Instance.IsSyncBusy || IsAutoSync)
            {
                return;
            }

            // This is async void, so nothing awaits it and every exception must be caught here.
            // The flag is reset in finally, so a failed run does not block later ticks.
            IsAutoSync = true;
            try
            {
                Log.Info($"Auto sync started at {DateTime.Now:F}");
                await SyncManager.Instance.GoOnlineSyncLimitedBySemaphore();
                // The fetch runs only after the push has finished without throwing. If the push
                // throws, the fetch is skipped for this tick.
                await SyncManager.Instance.BulkOfflineFetch();
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
            }
            finally
            {
                IsAutoSync = false;
            }
        }

        #endregion
    }
}
