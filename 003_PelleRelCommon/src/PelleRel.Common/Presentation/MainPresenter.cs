/*
 * Builds and drives the main menu: Load checks authentication, subscribes to the sync manager's
 * fetch events, composes the welcome text, fills Buttons with one entry per feature the user's
 * security flags allow, and asks the view to redraw. It then starts login and auto sync and sets
 * the data-tree flags. Button clicks are refused until core data and the four folder-and-leaf
 * fetches report complete, and after that the button's FieldId picks a navigation. Sync events
 * feed ActionUpdateSyncBarStatus, which picks the status bar text and icon from the busy, online
 * and interval state. Logout resets the shared application and sync state before returning to
 * login.
 */
using System;
using System.Collections.Generic;

using Xamarin.Essentials;

using BRARENEX.MobileBase;
using BRARENEX.MobileBase.PresentationFields;

using GalmeVio;

using PelleRel.Common.CustomArgs;
using PelleRel.Common.Diagnostics;
using PelleRel.Common.LocalModel;
using PelleRel.Common.Settings;
using PelleRel.Common.Sync;
using PelleRel.Common.Views;
using Realms;

namespace PelleRel.Common.Presentation
{
    /// <summary>
    /// Provides presentation logic for the <see cref="IMainView"/>
    /// </summary>
    public class MainPresenter
    {
        /// <summary>
        /// Menu button ids: each one is stored as a FieldId when Load creates the button and
        /// matched again in the ButtonClick switch, so both places must use the same constant.
        /// </summary>
        private const string c_ButtonAssets = "assets";
        private const string c_ButtonIssueReturn = "issue_return";
        private const string c_ButtonAudit = "audit";
        private const string c_ButtonMaintenance = "maintenance";
        private const string c_ButtonUnits = "units";
        private const string c_ButtonHelpDesk = "helpdesk";
        private const string c_ButtonStockManagement = "stocktransfermanagement";
        private const string c_ButtonStockTransfer = "stocktransfer";

        /// <summary>
        /// Icon names passed to the view, the first four by ActionUpdateSyncBarStatus and the rest
        /// as menu button icons.
        /// </summary>
        public const string c_SyncWhite = "sync_circle_white_48";
        public const string c_ProgressCheckWhite = "progress_check_white_48";
        public const string c_ProgressClockWhite = "progress_clock_white_48";
        public const string c_ProgressCloseWhite = "progress_close_white_48";
        public const string c_SpeedometerBlack = "speedometer_black_48";
        public const string c_RhombusWhite = "ic_help_rhombus_outline_white_48dp";
        public const string c_ToolsWhite = "ic_tools_white_48dp";
        public const string c_ClipboardArrowRightWhite = "clipboard_arrow_right_white_48";
        public const string c_ClipboardWhite = "clipboard_white_48";

        private readonly IMainView m_View;

        public bool IsLocationsComplete
        {
            get { return SyncManager.Instance.IsLocationsComplete; }
        }

        public bool IsPeopleComplete
        {
            get { return SyncManager.Instance.IsPeopleComplete; }
        }

        public bool IsCostCentresComplete
        {
            get { return SyncManager.Instance.IsCostCentresComplete; }
        }

        public bool IsProductsComplete
        {
            get { return SyncManager.Instance.IsProductsComplete; }
        }

        public bool IsAllFolderAndLeavesComplete
        {
            get
            {
                // True only when all four fetch flags are set; ButtonClick uses it to hold back
                // navigation while any fetch is still running.
                return SyncManager.Instance.IsLocationsComplete && SyncManager.Instance.IsPeopleComplete &&
                    SyncManager.Instance.IsCostCentresComplete && SyncManager.Instance.IsProductsComplete;
            }
        }

        /// <summary>
        /// Rebuilt from scratch by each authenticated Load, so its order follows the checks in
        /// Load.
        /// </summary>
        public List<FoundationPresentationField> Buttons { get;  }
        /// <summary>
        /// Set by Load, and stays empty until Load runs with an authenticated user.
        /// </summary>
        public string WelcomeMessage = string.Empty;

        /// <summary>
        /// Initializes a new instance of the MainPresenter class.
        /// </summary>
        /// <param name="_View">Presentation interface for displaying the view</param>
        public MainPresenter(IMainView _View)
        {
            Log.Debug("MainPresenter - ctor");
            m_View = _View;
            Buttons = new List<FoundationPresentationField>();
            // Labels are reinitialised only on the first launch of the current build, not on every
            // start.
            if (VersionTracking.IsFirstLaunchForCurrentBuild)
            {
                SettingsPresenter.ActionReinitializeLabels();
            }
        }

        /// <summary>
        /// Each call adds one more handler per event, because C# events accept duplicates. Load
        /// calls this on every authenticated run, so pair it with UnSubscribeFetchEvents or the
        /// handlers fire once per subscription.
        /// </summary>
        public void SubscribeFetchEvents()
        {
            Log.Debug("MainPresenter " + "SubscribeFetchEvents");
            SyncManager.Instance.FetchStarted += InstanceFetchStarted;
            SyncManager.Instance.FetchFailed += InstanceFetchFailed;
            SyncManager.Instance.FetchComplete += InstanceFetchComplete;
            SyncManager.Instance.FetchProgress += InstanceFetchProgress;
            SyncManager.Instance.ServerJobsErrorCount += Instance_ServerJobsErrorCount;
        }

        public void UnSubscribeFetchEvents()
        {
            Log.Debug("MainPresenter " + "UnSubscribeFetchEvents");
            SyncManager.Instance.FetchStarted -= InstanceFetchStarted;
            SyncManager.Instance.FetchFailed -= InstanceFetchFailed;
            SyncManager.Instance.FetchComplete -= InstanceFetchComplete;
            SyncManager.Instance.FetchProgress -= InstanceFetchProgress;
            SyncManager.Instance.ServerJobsErrorCount -= Instance_ServerJobsErrorCount;
        }

        private void Instance_ServerJobsErrorCount(object sender, int e)
        {
            // Only a positive count is shown; zero or a negative value raises no message.
            if(e > 0)
            {
                m_View.ShowSnackBar($"There are {e} Create/Update errors on the server pending further action. Contact Support!");
            }
        }

        public void Load()
        {
            Log.Debug("MainPresenter " + "Load");
            if (ApplicationState.IsAuthenticated)
            {
                // Events are subscribed before the security check below, so they stay attached
                // even when a missing security object sends the user back to login.
                SubscribeFetchEvents();
               
                // A null username gives "Welcome to PelleRel."; any other name gives "Welcome, "
                // followed by that name.
                WelcomeMessage = "Welcome" + (ApplicationState.Username == null ? " to PelleRel." : ", " + ApplicationState.Username);

                // Without a security object no permission can be checked, so the menu is not built
                // and the user goes back to login.
                if (ApplicationState.UserSecurity == null)
                {
                    m_View.NavigateToLogin();
                    return;
                }

                // Cleared first so that repeated Load calls do not duplicate buttons.
                Buttons.Clear();
                if (ApplicationState.UserSecurity.IsAllowedAssets && ApplicationState.UserSecurity.IsAllowPelleRelAssetsTab)
                {
                    Buttons.Add(new MenuButtonPresentationField(c_ButtonAssets, "ic_cube_outline_white_48dp", Labeller.Get<MainMenuLabels>(MainMenuLabels.MainMenuTitle_PelleRelAssets), "", true));
                }
                // The audit button and the units button below need the same two flags: assets
                // access plus asset update rights.
                if (ApplicationState.UserSecurity.IsAllowedAssets && ApplicationState.UserSecurity.IsAllowedUpdateAssets)
                {
                    Buttons.Add(new MenuButtonPresentationField(
                        c_ButtonAudit,
                        "ic_file_document_box_check_outline_white_48dp",
                        Labeller.Get<MainMenuLabels>(MainMenuLabels.MainMenuTitle_AuditRounds),
                        string.Empty,
                        true));
                }
                if (ApplicationState.UserSecurity.IsAllowedWorkOrders)
                {
                    Buttons.Add(new MenuButtonPresentationField(c_ButtonMaintenance,
                        c_ToolsWhite,
                        Labeller.Get<MainMenuLabels>(MainMenuLabels.MainMenuTitle_Maintenance),
                        string.Empty,
                        true));
                }

                if (ApplicationState.UserSecurity.IsAllowedAssets && ApplicationState.UserSecurity.IsAllowedUpdateAssets)
                {
                    // Units also depends on the server build number: from 919 upward the button is
                    // added, and below that it is left out with only a log line.
                    if (AppSettings.Instance.ServerBuildNumber >= 919)
                    {
                        Buttons.Add(new MenuButtonPresentationField(
                            c_ButtonUnits,
                            c_SpeedometerBlack,
                            Labeller.Get<MainMenuLabels>(MainMenuLabels.MainMenuTitle_Units),
                            string.Empty,
                            true));
                    }
                    else
                    {
                        Log.Debug($"Asset Units is not available in {ApplicationState.SoftwareProductVersion}.{AppSettings.Instance.ServerBuildNumber} " +
                            $"so we do not show the Asset Units button on the main menu");
                    }
                }
                if (ApplicationState.UserSecurity.IsAllowedProblems)
                {
                    Buttons.Add(new MenuButtonPresentationField(c_ButtonHelpDesk,
                        c_RhombusWhite,
                        Labeller.Get<MainMenuLabels>(MainMenuLabels.MainMenuTitle_HelpDeskJobs),
                        string.Empty,
                        true));
                }

                // The two stock buttons are added or left out together, and the decision comes
                // from the sync manager, not from a security flag read here.
                if (SyncManager.Instance.IsStockAllowed())
                {
                    Buttons.Add(new MenuButtonPresentationField(c_ButtonStockManagement,
                        c_ClipboardWhite,
                        Labeller.Get<MainMenuLabels>(MainMenuLabels.MainMenuTitle_StockManagement),
                        string.Empty,
                        true));
                    Buttons.Add(new MenuButtonPresentationField(c_ButtonStockTransfer,
                        c_ClipboardArrowRightWhite,
                        Labeller.Get<MainMenuLabels>(MainMenuLabels.MainMenuTitle_StockTransfer),
                        string.Empty,
                        true));
                }
                else
                {
                    Log.Debug($"Stock Management and Transfer is not available in {ApplicationState.SoftwareProductVersion}.{AppSettings.Instance.ServerBuildNumber} " +
                            $"so we do not show the Stock Transfer and Management button on the main menu");
                }

                
                // The view redraws only after the list is complete, so it sees the final set of
                // buttons.
                m_View.UpdateMenu();

                // Login sync is attempted before auto sync, and each checks IsSyncBusy itself
                // before starting anything.
                ActionLoginSync();
                ActionAutoSync();

                // Tree flags are reset to their defaults, then forced on when offline.
                SyncManager.Instance.SetDefaultTreeFlags();
                if (!ApplicationState.IsOnline)
                {
                    SyncManager.Instance.SetTreeFlags(true);
                }
            }
            else
            {
                // Unauthenticated users get no subscriptions or buttons; they go straight to
                // login.
                m_View.NavigateToLogin();
            }
        }

        public void ButtonClick(MenuButtonPresentationField _Button)
        {
            Log.Debug("MainPresenter " + "ButtonClick " + _Button.Caption);
            // Two gates apply in order, core data first and then the four folder-and-leaf flags.
            // Each has its own wait message and blocks every button.
            if (!SyncManager.Instance.IsCoreDataFetched)
            {
                m_View.ShowSnackBar("Initialising core data. Please wait!");
            }
            else if (!IsAllFolderAndLeavesComplete)
            {
                m_View.ShowSnackBar("Still fetching data. Please wait!");
            }
            else
            {
                switch(_Button.FieldId)
                {
                    case c_ButtonAssets:
                        m_View.NavigateToList(G.Entities.Asset.ToString());
                        break;
                    case c_ButtonIssueReturn:
                        break;
                    case c_ButtonAudit:
                        Realm _Realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
                        // A stored AuditProperties record keyed by the current user id decides the
                        // route: if it exists the user goes to the audit, and if not the user must
                        // set up the properties first.
                        bool _CheckAuditProperties = _Realm.Find<AuditProperties>(ApplicationState.UserID) != null;
                        if (_CheckAuditProperties)
                        {
                            m_View.NavigateToAudit();
                        }
                        else
                        {
                            m_View.NavigateToAuditProperties();
                        }
                        break;
                    case c_ButtonMaintenance:
                        m_View.NavigateToList(G.Entities.WorkOrder.ToString());
                        break;
                    case c_ButtonUnits:
                        m_View.NavigateToAssetUnits();
                        break;
                    case c_ButtonHelpDesk:
                        m_View.NavigateToList(G.Entities.Problem.ToString());
                        break;
                    case c_ButtonStockManagement:
                        m_View.NavigateToStockManagement();
                        break;
                    case c_ButtonStockTransfer:
                        m_View.NavigateToStockTransfer();
                        break;
                }
            }
        }

        public void ActionSettingsOptionSelected()
        {
            Log.Debug("MainPresenter " + "ActionSettingsOptionSelected");
            m_View.NavigateToSettings();
        }

        /// <summary>
        /// Declared async void so it can await the dialog; callers cannot await it or catch its
        /// exceptions.
        /// </summary>
        public async void ActionLogoutOptionSelected()
        {
            Log.Debug($"{nameof(MainPresenter)} {nameof(ActionLogoutOptionSelected)} at {DateTime.Now}");
            // Only a busy sync brings up the confirmation. Answering No returns, leaving the user
            // logged in and the sync running.
            if (SyncManager.Instance.IsSyncBusy)
            {
                bool yesno = await m_View.NotifyShowDialogAsync("Warning", "Sync in Progress. Would you like to cancel and logout?", "Yes", "No");
                if (yesno)
                {
                    ActionCancelAllTasks();
                }
                else
                {
                    return;
                }
            }
            ActionLogout();
        }

        public void ActionLogout()
        {
            Log.Debug($"{nameof(MainPresenter)} {nameof(ActionLogout)} at {DateTime.Now}");
            // Resets shared state for the next session: not authenticated, online assumed, tree
            // flags off, and the busy flag cleared so a later Load can start a login sync.
            ApplicationState.IsAuthenticated = false;
            ApplicationState.IsOnline = true;
            SyncManager.Instance.SetTreeFlags(false);
            SyncManager.Instance.IsSyncBusy = false;
            m_View.NavigateToLogin();
        }

        public void ActionCancelAllTasks()
        {
            Log.Debug($"{nameof(MainPresenter)} {nameof(ActionCancelAllTasks)} at {DateTime.Now}");
            // The cancel flag is set first, then the tasks under the sync manager's semaphore are
            // cancelled. ActionRetryLoginSync and ActionLoginSync clear the flag again.
            SyncManager.Instance.IsSyncCancelRequested = true;
            SyncManager.Instance.CancelAllTasksControlledBySemaphore();
        }

        public void ActionRetryLoginSync()
        {
            Log.Debug($"{nameof(MainPresenter)} {nameof(ActionRetryLoginSync)} at {DateTime.Now}");
            // Cleared even when the login sync conditions below fail, so the cancel request does
            // not carry over.
            SyncManager.Instance.IsSyncCancelRequested = false;
            ActionLoginSync();
        }

        public void ActionAutoSync()
        {
            Log.Debug($"{nameof(MainPresenter)} {nameof(ActionAutoSync)} at {DateTime.Now}");
            try
            {
                // Starts only when auto sync is enabled, nothing is syncing and the auto sync
                // manager reports it is time; the configured interval is passed through.
                if (AppSettings.IsAutoSync && !SyncManager.Instance.IsSyncBusy && AutoSyncManager.Instance.IsTimeToSync)
                {
                    AutoSyncManager.Instance.StartAutoSync(AppSettings.Instance.AutoSyncInterval);
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and shown as a snack bar instead of propagating into Load.
                Log.Exception(ex);
                m_View.ShowSnackBar("Auto sync failed!");
            }
        }

        public void ActionLoginSync()
        {
            Log.Debug($"{nameof(MainPresenter)} {nameof(ActionLoginSync)} at {DateTime.Now}");
            // All four conditions must hold; offline, unauthenticated, already syncing or login
            // sync switched off means nothing happens.
            if (!SyncManager.Instance.IsSyncBusy && ApplicationState.IsAuthenticated && ApplicationState.IsOnline && SyncManager.Instance.IsLoginSync)
            {
                SyncManager.Instance.IsSyncCancelRequested = false;
                SyncManager.Instance.BulkLoginFetch();
            }
        }

        public void ActionVibrate()
        {
            Log.Debug("MainPresenter " + "ActionVibrate");
            Vibration.Vibrate(150);
        }

        private void InstanceFetchFailed(object sender, SyncEventArgs e)
        {
            Log.Debug("MainPresenter " + "InstanceFetchFailed " + e.GetMessage());
            string _Message = e.GetMessage();
            ActionUpdateSyncBarStatus(_Message);
            // A message containing "cancelled" in any letter case is replaced by the underlying
            // exception's message.
            m_View.ShowSnackBar(_Message.ToLower().Contains("cancelled") ? e.GetException().Message : _Message);
        }

        private void InstanceFetchStarted(object sender, SyncEventArgs e)
        {
            Log.Debug("MainPresenter " + "InstanceFetchStarted " + e.GetMessage());
            string _Message = e.GetMessage();
            ActionUpdateSyncBarStatus(_Message);
        }

        private void InstanceFetchComplete(object sender, SyncEventArgs e)
        {
            Log.Debug("MainPresenter " + "InstanceFetchComplete " + e.GetMessage());
            string _Message = e.GetMessage();
            // Completion refreshes the bar only for the offline and login bulk fetches; other
            // entity completions are ignored here.
            if (e.GetEntity() == SyncEntityTypes.offlinefetch || e.GetEntity() == SyncEntityTypes.loginfetch)
            {
                ActionUpdateSyncBarStatus(_Message);
            }
        }

        private void InstanceFetchProgress(object sender, SyncEventArgs e)
        {
            Log.Debug("MainPresenter " + "InstanceFetchProgress " + e.GetMessage());
            string _Message = e.GetMessage();
            // Progress refreshes the bar only for the folders-and-leaves fetch.
            if (e.GetEntity() == SyncEntityTypes.foldersandleaves)
            {
                ActionUpdateSyncBarStatus(_Message);
            }
        }

        public void ActionUpdateSyncBarStatus(string _Message = "")
        {
            // Nothing is drawn for a logged-out user, even if sync events still arrive.
            if (!ApplicationState.IsAuthenticated)
            {
                return;
            }

            // Both the last-sync text and the next wake-up time come from the last offline sync
            // date of deleted entities, converted to local time. For example, a last sync at 09:40
            // with a 30-minute interval gives a next sync of "10:10 AM".
            DateTimeOffset _LastSyncDateTime = SyncManager.Instance.GetLastDeletedEntitiesOfflineSyncDate().ToLocalTime();
            string _NextWakeUpTime = _LastSyncDateTime.AddMinutes(AppSettings.Instance.AutoSyncInterval).ToString("hh:mm tt");
            string _LastSyncDate = _LastSyncDateTime.ToString("d MMM yyyy hh:mm tt");
            int SyncingRecordCount = SyncManager.Instance.GetTotalPendingSyncRecordCount();

            // Branches are checked in order. Busy shows the passed message with the sync icon, and
            // online shows up to date. Offline with a positive interval shows a failure plus the
            // next sync time, and offline otherwise shows not connected plus the last sync time.
            // _Message appears only in the busy case.
            if (SyncManager.Instance.IsSyncBusy)
            {
                m_View.NotifyUpdateProgressBar(Labeller.Get<MainMenuLabels>(MainMenuLabels.SyncFrame_Syncing), _Message, string.Empty, c_SyncWhite);
            }
            else if(ApplicationState.IsOnline)
            {
                m_View.NotifyUpdateProgressBar(Labeller.Get<MainMenuLabels>(MainMenuLabels.SyncFrame_LastSyncSuccess), Labeller.Get<MainMenuLabels>(MainMenuLabels.SyncFrame_UpToDate), string.Empty, c_ProgressCheckWhite);
            }
            else if (AppSettings.Instance.AutoSyncInterval > 0)
            {
                if (!SyncManager.Instance.IsSyncBusy)
                {
                    m_View.NotifyUpdateProgressBar(Labeller.Get<MainMenuLabels>(MainMenuLabels.SyncFrame_LastSyncFailed), 
                        Labeller.Get<MainMenuLabels>(MainMenuLabels.SyncFrame_LastSyncFail), 
                        string.Format(Labeller.Get<MainMenuLabels>(MainMenuLabels.SyncFrame_NextSync), _NextWakeUpTime),
                        c_ProgressClockWhite);
                }
            }
            else if(!ApplicationState.IsOnline && !SyncManager.Instance.IsSyncBusy)
            {
                m_View.NotifyUpdateProgressBar(Labeller.Get<MainMenuLabels>(MainMenuLabels.SyncFrame_NotConnected), 
                    Labeller.Get<MainMenuLabels>(MainMenuLabels.SyncFrame_Offline), 
                    string.Format(Labeller.Get<MainMenuLabels>(MainMenuLabels.SyncFrame_LastSync), _LastSyncDate), 
                    c_ProgressCloseWhite);
            }
        }

        public void ActionShowBackPressedMessage()
        {
            Log.Debug("MainPresenter " + "ActionShowBackPressedMessage");
            m_View.ShowSnackBar(Labeller.Get<MainMenuLabels>(MainMenuLabels.MainViewText_ExitingApplication));
        } 

        public void ActionNavigateToSyncStatus()
        {
            Log.Debug("MainPresenter " + "ActionNavigateToSyncStatus");
            m_View.NavigateToSyncStatus();
        }
    }
}
