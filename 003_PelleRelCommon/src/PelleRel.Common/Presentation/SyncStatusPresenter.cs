/*
 * Drives a sync status screen. It builds a menu of presentation fields: the sync log, an optional
 * network toggle, export, clear data, and an auto-sync interval field shown only while offline. It
 * routes clicks on those fields to sync, export and clear actions, and pushes progress and results
 * back through ISyncStatusView. A run starts from ButtonClick, which resets the shared state and
 * calls SyncManager. SyncManager then raises fetch events, and the handlers here count them in the
 * static ProcessCompleteCounter against TotalNumberOfOperations. When that count is exceeded, the
 * elapsed time is shown and, unless an auto-sync is running, the online/offline state is flipped
 * and persisted; Load must run first to subscribe the handlers, and UnSubscribeFetchEvents
 * detaches them.
 */
using GalmeVio.UI.Mobile;
using BRARENEX.MobileBase.Media;
using BRARENEX.MobileBase.PresentationFields;
using PelleRel.Common.CustomArgs;
using PelleRel.Common.Diagnostics;
using PelleRel.Common.LocalModel;
using PelleRel.Common.Settings;
using PelleRel.Common.Sync;
using PelleRel.Common.Utils;
using PelleRel.Common.Views;
using Newtonsoft.Json;
using Realms;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace PelleRel.Common.Presentation
{
    public class SyncStatusPresenter
    {
        /// <summary>
        /// View that receives every dialog, message, progress update and menu refresh; it is set
        /// once in the constructor.
        /// </summary>
        private readonly ISyncStatusView m_View;
        /// <summary>
        /// Fields keyed by their FieldId constant. The key checks on this dictionary are how the
        /// presenter knows whether the network toggle and the auto-sync field are currently shown,
        /// and Buttons is rebuilt from its values after every change.
        /// </summary>
        private Dictionary<string, FoundationPresentationField> m_ButtonsDictionary;
        /// <summary>
        /// Snapshot list handed to the view. It is replaced rather than edited, so index lookups
        /// such as Buttons.IndexOf refer to the latest rebuild.
        /// </summary>
        public List<FoundationPresentationField> Buttons { get; private set; }
        /// <summary>
        /// Start of the current run, set by InstanceFetchStarted and read by InstanceFetchComplete
        /// to compute the elapsed time shown to the user.
        /// </summary>
        public DateTime SyncStartTime { get; set; }
        /// <summary>
        /// Set when SyncManager reports a failed fetch and cleared by the next started fetch; if it
        /// is still set when the state is switched, the view is told to finish its progress bars.
        /// </summary>
        public bool IsSyncIncomplete { get; set; }

        /// <summary>
        /// Permission flags are read from ApplicationState or SyncManager on every access, so
        /// TotalNumberOfOperations reflects the user's rights at the moment it is evaluated.
        /// </summary>
        public bool IsAllowedAssets { get { return ApplicationState.UserSecurity.IsAllowedAssets; } }
        public bool IsAllowedProblems { get { return ApplicationState.UserSecurity.IsAllowedProblems; } }
        public bool IsAllowedWorkOrders { get { return ApplicationState.UserSecurity.IsAllowedWorkOrders; } }
        public bool IsAllowedStock { get { return SyncManager.Instance.IsStockAllowed(); } }
        public bool IsAllowedOffline { get { return ApplicationState.UserSecurity.IsAllowOffline; } }

        /// <summary>
        /// Queried from SyncManager on each read; it feeds the sync log caption and decides whether
        /// the export button starts enabled.
        /// </summary>
        public int OfflineTotalPendingSyncRecordCount
        {
            get
            {
                return SyncManager.Instance.GetTotalPendingSyncRecordCount();
            }
        }

        public int GetTotalPendingSyncRecordCountWithoutOfflineFiles
        {
            get
            {
                return SyncManager.Instance.GetTotalPendingSyncRecordCountWithoutOfflineFiles();
            }
        }
        public int OfflineFileCount
        {
            get
            {
                return SyncManager.Instance.GetOfflinePhotoPendingCount();
            }
        }

        /// <summary>
        /// Captions resolved through Labeller once per presenter; field initializers run before the
        /// constructor body, so these are ready when InitialiseButtons uses them.
        /// </summary>
        private readonly string PrefClearDataLabel = Labeller.Get(MainMenuLabels.PrefClearData);
        private readonly string PrefLiveLabel = Labeller.Get(MainMenuLabels.PrefLive);
        private readonly string PrefOfflineLabel = Labeller.Get(MainMenuLabels.PrefOffline);
        private readonly string PrefOfflineSyncLabel = Labeller.Get(MainMenuLabels.PrefOfflineSync);
        private readonly string PrefOnlineSyncLabel = Labeller.Get(MainMenuLabels.PrefOnlineSync);
        private readonly string PrefAutoSyncLabel = Labeller.Get(MainMenuLabels.PrefAutoSync);
        private readonly string PrefAutoSyncSummaryLabel = Labeller.Get(MainMenuLabels.PrefAutoSyncSummary);
        private readonly string VerbCancelLabel = Labeller.Get(MainMenuLabels.VerbCancel);
        private readonly string ViewSyncLogLabel = Labeller.Get(MainMenuLabels.ViewSyncLog);
        private readonly string GoOfflineLabel = Labeller.Get(MainMenuLabels.GoOffline);
        private readonly string GoOnlineLabel = Labeller.Get(MainMenuLabels.GoOnline);
        private string PleaseWaitForSyncLabel = Labeller.Get(MainMenuLabels.PleaseWaitForSyncLabel);

        /// <summary>
        /// Static, so shared by every presenter instance. It holds the pending record count
        /// captured by Load, which decides whether upload operations are added to
        /// TotalNumberOfOperations.
        /// </summary>
        public static int TotalPendingRecordCount;
        /// <summary>
        /// Static count of FetchComplete events in the current run. Reset, SetSyncFinished and
        /// ActionCancelAllTasks set it back to zero.
        /// </summary>
        private static int ProcessCompleteCounter;

        /// <summary>
        /// FieldId values used both as dictionary keys and to route clicks in ButtonClick.
        /// </summary>
        private const string c_ButtonSyncLog = "sync_log";
        private const string c_ButtonExportData = "export_data";
        private const string c_ButtonNetworkToggle = "network_toggle";
        private const string c_ButtonClearCache = "clear_cache";
        private const string c_AutoSync = "auto_sync";
        /// <summary>
        /// Public so the view can bind to it; a new instance is created each time
        /// InitializeAutoSyncField runs.
        /// </summary>
        public SimplePresentationField AutoSyncField;

        /// <summary>
        /// Builds the button set immediately but does not subscribe to sync events; Load does that.
        /// </summary>
        public SyncStatusPresenter(ISyncStatusView _View)
        {
            Log.Debug("SyncStatusPresenter - ctor");
            m_View = _View;
            InitialiseButtons();
        }

        /// <summary>
        /// Sets up the correct set of buttons for the current state.
        /// </summary>
        private void InitialiseButtons()
        {
            Log.Debug("SyncStatusPresenter InitialiseButtons");
            // Always a fresh dictionary, so the Add calls below cannot hit a duplicate key.
            m_ButtonsDictionary = new Dictionary<string, FoundationPresentationField>();
            m_ButtonsDictionary.Add(c_ButtonSyncLog, new MenuButtonPresentationField(c_ButtonSyncLog, "ic_file_document_box_check_outline_white_48dp", GetViewSyncLogButtonText(), "", true));
            // The network toggle exists only for users allowed offline; UpdateLiveStateAndNotify
            // checks for its key before touching it.
            if (IsAllowedOffline)
            {
                m_ButtonsDictionary.Add(c_ButtonNetworkToggle, new MenuButtonPresentationField(c_ButtonNetworkToggle, GetButtonIconName(), GetNetworkButtonText(), "", true));
            }

            MenuButtonPresentationField pushDataButton = new MenuButtonPresentationField(c_ButtonExportData, "database_export_black_48", GetExportDataButtonText(), "", true);
            // With no pending records there is nothing to export, so the button starts disabled;
            // this state is set only here, when the buttons are built.
            if (OfflineTotalPendingSyncRecordCount == 0)
            {
                pushDataButton.Enabled = false;
            }
            m_ButtonsDictionary.Add(c_ButtonExportData, pushDataButton);
            m_ButtonsDictionary.Add(c_ButtonClearCache, new MenuButtonPresentationField(c_ButtonClearCache, "database_remove_white_48", PrefClearDataLabel, "#96312c", true));
            // The interval field is offered only while offline; UpdateLiveStateAndNotify adds or
            // removes it on each switch.
            if (!ApplicationState.IsOnline)
            {
                InitializeAutoSyncField();
            }
            // Built last so the list includes the auto-sync field when it was added.
            Buttons = m_ButtonsDictionary.Values.ToList<FoundationPresentationField>();
        }

        /// <summary>
        /// Precondition: c_AutoSync must not already be in the dictionary, because Dictionary.Add
        /// throws ArgumentException on a duplicate key. The field starts with the current
        /// ApplicationState.AutoSyncInterval as text, and edits are routed to
        /// AutoSyncField_ValueChanged.
        /// </summary>
        public void InitializeAutoSyncField()
        {
            AutoSyncField = new SimplePresentationField(ApplicationState.AutoSyncInterval.ToString(), null);
            AutoSyncField.FieldId = c_AutoSync;
            AutoSyncField.FieldType = "FieldType_Number";
            AutoSyncField.Label = PrefAutoSyncLabel;
            // Enabled is taken from the state at creation time, so a field built while online
            // would be read-only.
            AutoSyncField.Enabled = !ApplicationState.IsOnline;
            AutoSyncField.DecimalPrecision = 0;
            AutoSyncField.ValueChanged += AutoSyncField_ValueChanged;
            m_ButtonsDictionary.Add(c_AutoSync, AutoSyncField);
        }

        /// <summary>
        /// Handlers are attached to the SyncManager singleton, and each call adds another
        /// subscription. Calling this twice without UnSubscribeFetchEvents makes every completion
        /// count twice toward ProcessCompleteCounter.
        /// </summary>
        public void SubscribeFetchEvents()
        {
            Log.Debug("SyncStatusPresenter SubscribeFetchEvents");
            SyncManager.Instance.FetchStarted += InstanceFetchStarted;
            SyncManager.Instance.FetchProgress += InstanceFetchProgress;
            SyncManager.Instance.FetchFailed += InstanceFetchFailed;
            SyncManager.Instance.FetchComplete += InstanceFetchComplete;
            SyncManager.Instance.ServerJobsErrorCount += Instance_ServerJobsErrorCount;
        }

        /// <summary>
        /// Detaches the same five handlers so that the singleton stops calling into this presenter
        /// and its view.
        /// </summary>
        public void UnSubscribeFetchEvents()
        {
            Log.Debug("SyncStatusPresenter UnSubscribeFetchEvents");
            SyncManager.Instance.FetchStarted -= InstanceFetchStarted;
            SyncManager.Instance.FetchProgress -= InstanceFetchProgress;
            SyncManager.Instance.FetchFailed -= InstanceFetchFailed;
            SyncManager.Instance.FetchComplete -= InstanceFetchComplete;
            SyncManager.Instance.ServerJobsErrorCount -= Instance_ServerJobsErrorCount;
        }
        /// <summary>
        /// Reports server-side create/update errors only when the count is positive; a count of
        /// zero shows nothing.
        /// </summary>
        private void Instance_ServerJobsErrorCount(object sender, int e)
        {
            if (e > 0)
            {
                m_View.ShowMessage($"There are {e} Create/Update errors on the server pending further action. Contact Support!");
            }
        }

        /// <summary>
        /// Captures the pending count before subscribing, so TotalNumberOfOperations already has it
        /// when the first completion arrives; then draws the status bar for the current state.
        /// </summary>
        public void Load()
        {
            Log.Debug("SyncStatusPresenter Load");
            TotalPendingRecordCount = SyncManager.Instance.GetTotalPendingSyncRecordCount();
            SubscribeFetchEvents();
            m_View.UpdateTopStatusBar(ApplicationState.IsOnline);
        }

        /// <summary>
        /// Flips the online/offline state and brings everything that depends on it into line:
        /// ApplicationState, AppSettings, the stored User record, captions and icon, the auto-sync
        /// field and timer, and the view. It is called from InstanceFetchComplete after a
        /// non-auto-sync run, so the toggle actions themselves never change the state.
        /// </summary>
        private void UpdateLiveStateAndNotify()
        {
            Log.Debug("SyncStatusPresenter UpdateLiveStateAndNotify");
            // The variable holds the new value of IsOnline. Example: if the app was online before
            // the run, useLiveConnection becomes false and the app is now offline.
            bool useLiveConnection = !ApplicationState.IsOnline;
            ApplicationState.IsOnline = useLiveConnection;
            AppSettings.Instance.UseLiveConnection = useLiveConnection;

            // The sync log caption embeds the pending count, which changes after an upload, so it
            // is rebuilt on every switch.
            MenuButtonPresentationField viewSyncLogButton = (MenuButtonPresentationField)m_ButtonsDictionary[c_ButtonSyncLog];
            viewSyncLogButton.Caption = GetViewSyncLogButtonText();

            // Users without offline rights have no toggle, and their User record is not updated
            // here.
            if (m_ButtonsDictionary.ContainsKey(c_ButtonNetworkToggle))
            {
                Realm realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
                // A missing User is only logged; ApplicationState and AppSettings have already
                // been switched above.
                User user = realm.Find<User>(ApplicationState.UserID);
                if (user != null)
                {
                    // Realm changes must be made inside a write transaction; Commit persists the
                    // new IsOnline flag.
                    using (var realmTrans = realm.BeginWrite())
                    {
                        user.IsOnline = useLiveConnection;
                        realm.Add(user, update: true);
                        realmTrans.Commit();
                    }
                }
                else
                {
                    Log.Error($"Unable to update Online status of user {ApplicationState.UserID}");
                }

                MenuButtonPresentationField goOnlineButton = (MenuButtonPresentationField)m_ButtonsDictionary[c_ButtonNetworkToggle];
                goOnlineButton.Caption = GetNetworkButtonText();
                goOnlineButton.IconResourceName = GetButtonIconName();
            }
            // The interval field is toggled along with the state: if it is shown it is removed,
            // otherwise a new one is created. The ContainsKey check keeps Add from throwing on a
            // duplicate key.
            if (m_ButtonsDictionary.ContainsKey(c_AutoSync))
                m_ButtonsDictionary.Remove(c_AutoSync);
            else
                InitializeAutoSyncField();
            // Rebuilt after the add or remove so the view receives the current set.
            Buttons = m_ButtonsDictionary.Values.ToList<FoundationPresentationField>();
            m_View.UpdateTopStatusBar(useLiveConnection);
            m_View.UpdateProgressDialogButton("Done");
            m_View.UpdateMenu(Buttons);

            // A fetch failure seen during the run is passed to the view after the menu has been
            // updated.
            if (IsSyncIncomplete)
            {
                m_View.NotifyProgressBarsSyncFinished();
            }
            // Uses the stored interval. After switching online this stops the timer; after
            // switching offline it starts the timer if the interval is positive.
            ActionStartOrUpdateAutoSync(ApplicationState.AutoSyncInterval);
        }


        /// <summary>
        /// Validates the typed interval, stores it in AppSettings, ApplicationState and the User
        /// record, then restarts or stops the auto-sync timer.
        /// </summary>
        private void AutoSyncField_ValueChanged(object _Sender, EventArgs _E)
        {
            Log.Debug("SyncStatusPresenter AutoSyncField_ValueChanged");
            SimplePresentationField autoSync = (SimplePresentationField)_Sender;
            // A failed parse leaves 0, which passes the check below and turns auto-sync off.
            // Example: typing "abc" stores 0 and stops the timer.
            int.TryParse(autoSync.DisplayValue, out int newSyncInterval);
            // Rejects negatives and positive values below AppSettings.c_MinimumAutoSyncInterval; 0
            // is accepted as the off setting.
            if (newSyncInterval < 0 || (newSyncInterval > 0 && newSyncInterval < AppSettings.c_MinimumAutoSyncInterval))
            {
                m_View.NotifyShowDialogAsync("Requirement", $"Minimum supported interval is 3 mins. Please enter a valid interval", "OK", "");
                // The display reverts to the last accepted interval, and the view redraws only
                // that row, located by its index in Buttons.
                autoSync.DisplayValue = ApplicationState.AutoSyncInterval.ToString();
                m_View.NotifyIndexOfDataSetChanged(Buttons.IndexOf(autoSync));
                return;
            }
            AppSettings.Instance.AutoSyncInterval = newSyncInterval;
            ApplicationState.AutoSyncInterval = newSyncInterval;
            autoSync.DisplayValue = newSyncInterval.ToString();
            m_View.NotifyIndexOfDataSetChanged(Buttons.IndexOf(autoSync));
            ActionChangeUserAutoSyncInterval(newSyncInterval);
            ActionStartOrUpdateAutoSync(newSyncInterval);
        }

        /// <summary>
        /// Reads the finished flag kept on SyncManager, which SetSyncFinished writes.
        /// </summary>
        public bool HasSyncFinished()
        {
            Log.Debug("SyncStatusPresenter HasSyncFinished");
            return SyncManager.Instance.IsSyncFinished;
        }

        public void SetSyncCancelled(bool _IsSyncCancelRequested)
        {
            Log.Debug($"{nameof(SyncStatusPresenter)} {nameof(SetSyncCancelled)} IsSyncCancelRequested - {_IsSyncCancelRequested}");
            SyncManager.Instance.IsSyncCancelRequested = _IsSyncCancelRequested;
        }

        /// <summary>
        /// Clears the counter and the cancel flag before recording the finished state, so the next
        /// run starts from zero.
        /// </summary>
        public void SetSyncFinished(bool _IsSyncFinished)
        {
            Log.Debug($"{nameof(SyncStatusPresenter)} {nameof(SetSyncFinished)} IsSyncFinished - {_IsSyncFinished}");
            ResetProcessCompleteCounter();
            SetSyncCancelled(false);
            SyncManager.Instance.IsSyncFinished = _IsSyncFinished;
        }

        /// <summary>
        /// Asks for confirmation first; a false result means the user declined and nothing was
        /// deleted. Exceptions are logged and rethrown so that ButtonClick can show them.
        /// </summary>
        public async Task<bool> ActionClearDataAsync()
        {
            Log.Debug("SyncStatusPresenter ActionClearDataAsync");
            Log.Info("Action clear data.");
            try
            {
                bool result = await m_View.NotifyShowDialogAsync("Confirm delete", "Are you sure you want to delete all data?", "Delete All", "Cancel");
                if (!result)
                {
                    return false;
                }
                SettingsPresenter.ClearData();
                m_View.ShowMessage("Data has been successfully cleared");
                return true;
            }
            catch (Exception e)
            {
                Log.Exception(e);
                throw;
            }
        }

        /// <summary>
        /// Prepares a new run: zeroes the completion counter, clears any earlier cancel request,
        /// gives the web API a new cancellation token source and blanks the progress bars. It runs
        /// before the sync calls so that counts and cancellation from a previous run do not carry
        /// over.
        /// </summary>
        private void Reset()
        {
            Log.Debug("SyncStatusPresenter Reset");
            ResetProcessCompleteCounter();
            SyncManager.Instance.IsSyncCancelRequested = false;
            GarveviaWebApi.Instance.InitCancellationTokenSource();
            m_View.ResetProgressBars();
        }

        /// <summary>
        /// Runs the offline fetch while online, and returns false without showing anything if
        /// SyncManager is already busy. The switch to offline is applied later by
        /// InstanceFetchComplete, not here.
        /// </summary>
        public async Task<bool> ActionGoOfflineAsync()
        {
            Log.Debug("SyncStatusPresenter ActionGoOnlineAsync");
            Reset();
            try
            {
                if (!SyncManager.Instance.IsSyncBusy)
                {
                    m_View.ShowProgressDialog(ApplicationState.IsOnline, PrefOfflineSyncLabel, VerbCancelLabel);
                    await SyncManager.Instance.BulkOfflineFetch();
                    return true;
                }
                return false;
            }
            catch (Exception e)
            {
                m_View.DismissProgressDialog();
                Log.Exception(e);
                // Shows the inner exception's message when there is one, otherwise the outer
                // message.
                m_View.ShowMessage(e.InnerException?.Message ?? e.Message);
                return false;
            }
        }

        /// <summary>
        /// Uploads pending offline work through GoOnlineSyncLimitedBySemaphore, then fetches again.
        /// The two awaits run in sequence, so an exception in the upload skips the fetch.
        /// </summary>
        private async Task ActionGoOnlineAsync()
        {
            Log.Debug("SyncStatusPresenter ActionGoOnlineAsync");
            Reset();
            try
            {
                m_View.ShowProgressDialog(ApplicationState.IsOnline, PrefOnlineSyncLabel, VerbCancelLabel);
                await SyncManager.Instance.GoOnlineSyncLimitedBySemaphore();
                await SyncManager.Instance.BulkOfflineFetch();
            }
            catch (Exception e)
            {
                m_View.DismissProgressDialog();
                Log.Exception(e);
                m_View.ShowMessage(e.InnerException?.Message ?? e.Message);
            }
        }

        /// <summary>
        /// Being async void, this method returns exceptions to no caller. The clear and export
        /// branches catch and show their own, and the toggle actions catch inside their try blocks.
        /// Unrecognised field ids, including the auto-sync field, fall through without action.
        /// </summary>
        public async void ButtonClick(MenuButtonPresentationField _Button)
        {
            string fieldId = _Button.FieldId;
            switch (fieldId)
            {
                case c_ButtonSyncLog:
                    m_View.NavigateToSyncLog();
                    break;
                case c_ButtonNetworkToggle:
                    m_View.ResetProgressBars();
                    // The direction is chosen from the current state: online runs the offline
                    // fetch, offline runs upload plus fetch.
                    if (ApplicationState.IsOnline)
                    {
                        await ActionGoOfflineAsync();
                    }
                    else
                    {
                        await ActionGoOnlineAsync();
                    }
                    break;
                case c_ButtonClearCache:
                    try
                    {
                        bool dataCleared = await ActionClearDataAsync();
                        // A declined confirmation is reported as no change.
                        if (!dataCleared)
                        {
                            m_View.ShowMessage("No Changes Made!");
                        }
                    }
                    catch (Exception e)
                    {
                        m_View.ShowMessage(e.InnerException?.Message ?? e.Message);
                    }
                    break;
                case c_ButtonExportData:
                    try
                    {
                        await ActionExportData();
                    }
                    catch (Exception e)
                    {
                        Log.Exception(e);
                        m_View.ShowMessage(e.InnerException?.Message ?? e.Message);
                    }
                    break;
            }
        }

        /// <summary>
        /// Packs the sync log and the files it references into a zip under the app cache path,
        /// gives it the export extension and passes it to MediaHelper.ShareFile.
        /// </summary>
        private async Task ActionExportData()
        {
            Log.Debug($"{nameof(SyncStatusPresenter)} {nameof(ActionExportData)}");
            // Both names use UserID and DateTime.Now.Ticks; Ticks is read separately for each, so
            // the two numbers can differ.
            var fileName = $"Export_{ApplicationState.UserID}_{DateTime.Now.Ticks}{DisconnectedPresenter.c_PelleRelXFileExtension}";
            string exportDirectory = $"{MediaHelper.GetAppCachePath()}Exported_{ApplicationState.UserID}_{DateTime.Now.Ticks}{Path.AltDirectorySeparatorChar}";
            if (!Directory.Exists(exportDirectory))
            {
                Directory.CreateDirectory(exportDirectory);
            }
            // The directory is emptied of files and subfolders, so the zip contains only what this
            // export writes.
            DirectoryInfo exportDirectoryInfo = new DirectoryInfo(exportDirectory);
            foreach (FileInfo file in exportDirectoryInfo.GetFiles())
            {
                file.Delete();
            }
            foreach (DirectoryInfo subDirectory in exportDirectoryInfo.GetDirectories())
            {
                subDirectory.Delete(true);
            }
            // Copied attachments are collected in a subfolder of the export directory.
            var exportFilesDirectory = $"{exportDirectory} Files{Path.AltDirectorySeparatorChar}";
            if (!Directory.Exists(exportFilesDirectory))
            {
                Directory.CreateDirectory(exportFilesDirectory);
            }
            // File.AppendText creates the file if it does not exist. The length check then writes
            // the JSON only when the file is empty, so existing content is never appended to.
            string logFile = Path.Combine(exportDirectory, $" EntityUpdates_{DateTime.Now.Ticks}.txt");
            var exportPath = MediaHelper.GetAppCachePath() + fileName;
            string syncLogJson = SyncManager.Instance.GetSyncLogListServerTypeJson();
            
            using (StreamWriter sw = File.AppendText(logFile))
            {
                if (new FileInfo(logFile).Length == 0)
                {
                    await sw.WriteAsync(syncLogJson);
                }
            }
            // The same JSON is parsed back into UiEntityUpdate entries to find the attachments
            // they reference.
            List<UiEntityUpdate> errorLoggedEntityUpdates = JsonConvert.DeserializeObject<List<UiEntityUpdate>>(syncLogJson);

            foreach (UiEntityUpdate entityUpdate in errorLoggedEntityUpdates)
            {
                // TryGetValue leaves null when a key is missing, and entries without a FilePath
                // are skipped below.
                entityUpdate.Items.TryGetValue("FileName", out string fileNameWithExtension);
                entityUpdate.Items.TryGetValue("FilePath", out string filePath);
                // File.Copy without overwrite throws when the destination already exists. Any copy
                // failure is written to the console, and the loop moves on to the next entry.
                try
                {
                    if (!String.IsNullOrEmpty(filePath))
                    {
                        File.Copy(filePath, exportFilesDirectory + fileNameWithExtension);
                    }
                }
                catch (Exception e)
                {
                    System.Console.WriteLine(e);
                }
            }

            // A zip left at the same path is deleted before CreateZip writes the new one.
            if (File.Exists(exportPath))
            {
                File.Delete(exportPath);
            }
            MediaHelper.CreateZip(exportPath, exportDirectory, AppSettings.CompressionLevel, "EXPORT_ZIP_PASSWORD_PLACEHOLDER");
            MediaHelper.ChangeFileExtension(exportPath, DisconnectedPresenter.c_PelleRelXFileExtension);
            await MediaHelper.ShareFile(exportPath, "*/*");
        }

        /// <summary>
        /// Sets the cancel flag first so that InstanceFetchComplete ignores completions still
        /// arriving. Then it cancels SyncManager's semaphore-controlled tasks and zeroes the
        /// counter.
        /// </summary>
        public void ActionCancelAllTasks()
        {
            Log.Debug($"{nameof(SyncStatusPresenter)} {nameof(ActionCancelAllTasks)} at {DateTime.Now}");
            SyncManager.Instance.IsSyncCancelRequested = true;
            SyncManager.Instance.CancelAllTasksControlledBySemaphore();
            ResetProcessCompleteCounter();
        }

        public void ResetProcessCompleteCounter()
        {
            Log.Debug("SyncStatusPresenter ResetProcessCompleteCounter");
            ProcessCompleteCounter = 0;
        }

        /// <summary>
        /// A DateTimeOffset whose year is 1 is the default value, so any other year means an
        /// earlier offline sync recorded a deleted-entities date.
        /// </summary>
        public bool HasSyncedOfflineDataBefore()
        {
            Log.Debug("SyncStatusPresenter HasSyncedOfflineDataBefore");
            DateTimeOffset secondSyncPredicate = SyncManager.Instance.GetLastDeletedEntitiesOfflineSyncDate();
            bool isReturningOfflineUser = secondSyncPredicate.Year != 1;
            return isReturningOfflineUser;
        }

        /// <summary>
        /// Joins the non-zero day, hour, minute and second parts with commas, pluralising each
        /// unless it is exactly 1. Example: 1 day, 2 hours, 0 minutes and 5 seconds gives "1 day, 2
        /// hours, 5 seconds", with the zero minute part left out.
        /// </summary>
        public string TimeSpanToString(TimeSpan _TimeSpan)
        {
            Log.Debug("SyncStatusPresenter TimeSpanToString");
            string timeSpanString = $@"{(_TimeSpan.Duration().Days > 0 ? string.Format("{0:0} day{1}, ", _TimeSpan.Days, _TimeSpan.Days == 1 ? string.Empty : "s") : string.Empty)}{(_TimeSpan.Duration().Hours > 0 ? string.Format("{0:0} hour{1}, ", _TimeSpan.Hours, _TimeSpan.Hours == 1 ? string.Empty : "s") : string.Empty)}{(_TimeSpan.Duration().Minutes > 0 ? string.Format("{0:0} minute{1}, ", _TimeSpan.Minutes, _TimeSpan.Minutes == 1 ? string.Empty : "s") : string.Empty)}{(_TimeSpan.Duration().Seconds > 0 ? string.Format("{0:0} second{1}", _TimeSpan.Seconds, _TimeSpan.Seconds == 1 ? string.Empty : "s") : string.Empty)}";

            // When seconds are zero, the last part ends in ", " and is trimmed here: exactly 2
            // hours gives "2 hours".
            if (timeSpanString.EndsWith(", ")) timeSpanString = timeSpanString.Substring(0, timeSpanString.Length - 2);

            // A span under one second produces no parts and is shown as "0 seconds".
            if (string.IsNullOrEmpty(timeSpanString)) timeSpanString = "0 seconds";
            Log.Debug("SyncStatusPresenter TimeSpanToString timeSpanString = " + timeSpanString);
            return timeSpanString;
        }

        /// <summary>
        /// Updates the value of the current UserSyncInterval in the local database.
        /// </summary>
        /// <param name="_SyncInterval">The value inputted by the user.</param>
        private void ActionChangeUserAutoSyncInterval(int _SyncInterval)
        {
            // Writes to ApplicationState as well as to the User record in Realm, inside a write
            // transaction committed at the end.
            Log.Debug($"{nameof(SyncStatusPresenter)} {nameof(ActionChangeUserAutoSyncInterval)} {nameof(_SyncInterval)}={_SyncInterval}");
            ApplicationState.AutoSyncInterval = _SyncInterval;

            Realm realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
            User user = realm.Find<User>(ApplicationState.UserID);
            using (var realmTrans = realm.BeginWrite())
            {
                user.AutoSyncInterval = _SyncInterval;
                realm.Add(user, true);
                realmTrans.Commit();
            }
        }

        /// <summary>
        /// Decides whether and how to run the timer. When online or with a non-positive interval it
        /// stops the timer; with 3 or more it starts it with that value; with 1 or 2 it starts it
        /// at 3. Example: offline with 2 calls StartAutoSync(3).
        /// </summary>
        private void ActionStartOrUpdateAutoSync(int _AutoSyncInterval)
        {
            Log.Debug($"{nameof(SyncStatusPresenter)} {nameof(ActionStartOrUpdateAutoSync)} {nameof(_AutoSyncInterval)}={_AutoSyncInterval}");
            if (ApplicationState.IsOnline || _AutoSyncInterval <= 0)
            {
                AutoSyncManager.Instance.StopTimer();
                return;
            }

            if (_AutoSyncInterval >= 3)
            {
                AutoSyncManager.Instance.StartAutoSync(_AutoSyncInterval);
                return;
            }
            //HardCoding the 3 mins in an effort to not change the shared AppSetting.c_MinimumAutoSyncInterval 
            if (_AutoSyncInterval > 0 && _AutoSyncInterval < 3)
            {
                AutoSyncManager.Instance.StartAutoSync(3);
            }
        }

        #region EventHandlers

        /// <summary>
        /// Counts completions until ProcessCompleteCounter exceeds TotalNumberOfOperations, and
        /// finishes the run on the next one. Example: with 5 operations, the first 6 completions
        /// raise the counter from 0 to 6, and the 7th reports the time taken and finishes. While a
        /// cancel is requested, completions are only logged and not counted.
        /// </summary>
        private void InstanceFetchComplete(object _Sender, SyncEventArgs _EventArgs)
        {
            if (SyncManager.Instance.IsSyncCancelRequested)
            {
                Log.Debug($"{nameof(SyncStatusPresenter)} {nameof(InstanceFetchComplete)} IsSyncCancelRequested={SyncManager.Instance.IsSyncCancelRequested}");
            }
            else if (ProcessCompleteCounter <= TotalNumberOfOperations)
            {
                ProcessCompleteCounter++;
            }
            else
            {
                Log.Debug("SyncStatusPresenter InstanceFetchComplete");
                Log.Info("Fetch Finished at " + DateTime.Now.ToString("G"));

                TimeSpan timeSpan = DateTime.Now.Subtract(SyncStartTime);
                m_View.RefreshSyncTimeTaken($"Total time taken : {TimeSpanToString(timeSpan)}");

                Log.Info($"Total time taken : {TimeSpanToString(timeSpan)}");

                // Auto-sync runs keep the current state; only a manual run triggers the
                // online/offline switch.
                if (!AutoSyncManager.Instance.IsAutoSync)
                {
                    UpdateLiveStateAndNotify();
                }
                // Marks SyncManager finished and zeroes the counter for the next run.
                SetSyncFinished(true);
            }

        }

        /// <summary>
        /// Events with no arguments or no page summary are ignored. Otherwise the entity, message
        /// and page counts go to that entity's progress bar.
        /// </summary>
        private void InstanceFetchProgress(object _Sender, SyncEventArgs _EventArgs)
        {
            if (_EventArgs?.GetPageSummary() != null)
            {
                string progressMessage = _EventArgs.GetMessage();
                SyncEntityTypes entity = _EventArgs.GetEntity();
                PageSummary pageSummary = _EventArgs.GetPageSummary();
                int currentGroupPage = pageSummary.CurrentPage;
                int totalGroupPages = pageSummary.TotalPages;
                Log.Debug($"Sync progress - entity={entity.ToString()}, currentGroupPage={currentGroupPage}, totalGroupPages={totalGroupPages}");
                m_View.UpdateProgressBar(progressMessage, entity, totalGroupPages, currentGroupPage);
            }
        }

        private void InstanceFetchFailed(object sender, SyncEventArgs _EventArgs)
        {
            Log.Debug("SyncStatusPresenter InstanceFetchFailed");
            IsSyncIncomplete = true;
        }

        /// <summary>
        /// An upload always restarts the clock, while an offline fetch sets it only if it still
        /// holds the default (year 1), so a fetch that follows an upload keeps the upload's start
        /// time. Each started fetch clears IsSyncIncomplete.
        /// </summary>
        private void InstanceFetchStarted(object sender, SyncEventArgs _EventArgs)
        {
            m_View.RefreshSyncTimeTaken(Labeller.Get(MainMenuLabels.PleaseWaitForSyncLabel));
            if (_EventArgs.GetEntity() == SyncEntityTypes.upload)
            {
                SyncStartTime = DateTime.Now;
            }
            if (_EventArgs.GetEntity() == SyncEntityTypes.offlinefetch)
            {
                if (SyncStartTime.Year == 1)
                {
                    SyncStartTime = DateTime.Now;
                }
            }
            IsSyncIncomplete = false;
            Log.Debug("Fetch Started at " + SyncStartTime.ToString("G"));
        }

        #endregion

        /// <summary>
        /// Expected number of completion events for a run. It adds SyncManager's operation count
        /// for each area the user may access, plus the upload operations only when offline with
        /// pending records captured by Load. Example: with only assets and work orders allowed, the
        /// result is c_AssetOperations + c_WorkOrderOperations.
        /// </summary>
        private int TotalNumberOfOperations
        {
            get
            {
                var totalOperations = 0;
                if (IsAllowedAssets) totalOperations += SyncManager.Instance.c_AssetOperations;
                if (IsAllowedProblems) totalOperations += SyncManager.Instance.c_ProblemOperations;
                if (IsAllowedWorkOrders) totalOperations += SyncManager.Instance.c_WorkOrderOperations;
                if (IsAllowedStock) totalOperations += SyncManager.Instance.c_StockOperations;
                if (!ApplicationState.IsOnline && TotalPendingRecordCount > 0) totalOperations += SyncManager.Instance.c_UploadOperations;
                return totalOperations;
            }
        }

        /// <summary>
        /// A non-positive interval shows the summary label; an interval of 5 gives "5 Min(s)".
        /// </summary>
        public string GetAutoSyncSummary(int _AutoSyncInterval)
        {
            return _AutoSyncInterval <= 0
               ? PrefAutoSyncSummaryLabel
               : $"{_AutoSyncInterval} Min(s)";
        }

        /// <summary>
        /// Example: 4 pending records gives the sync log label followed by " (4)".
        /// </summary>
        public string GetViewSyncLogButtonText()
        {
            return $"{ViewSyncLogLabel} ({OfflineTotalPendingSyncRecordCount})";
        }

        public string GetSyncStatusText()
        {
            return !ApplicationState.IsOnline ? PrefOfflineLabel : PrefLiveLabel;
        }

        /// <summary>
        /// This icon and the caption from GetNetworkButtonText describe the action the button will
        /// take: while offline it offers going online, and while online it offers going offline.
        /// </summary>
        public string GetButtonIconName()
        {

            return !ApplicationState.IsOnline ? "access_point_network_white_48" : "access_point_network_off_white_48";
        }

        public string GetNetworkButtonText()
        {
            return !ApplicationState.IsOnline ? GoOnlineLabel : GoOfflineLabel;
        }

        private string GetExportDataButtonText()
        {
            return Labeller.Get(MainMenuLabels.ExportData);
        }
    }
}
