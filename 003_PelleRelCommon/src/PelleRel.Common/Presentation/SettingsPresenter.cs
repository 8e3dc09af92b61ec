/*
 * Backs a settings screen that reports to an ISettingsView. It maps camera-quality and RFID-reader
 * display labels to stored setting keys and list positions, wipes local data or logs after the
 * user confirms, and shares diagnostics. Changing the server stores the new host, discards the
 * cached API client and probes the server through IsServerValid and TestConnection. That probe may
 * ask the user to accept a certificate. A probe that passes leads to a confirmed data wipe, and
 * any failure or refusal restores the previous host. ClearData resets the Realm database, secure
 * storage (keeping the certificate key and state), application state and several settings, then
 * rebuilds the label tables.
 */
namespace PelleRel.Common.Presentation
{
    #region - USING -

    using Exceptions;
    using BRARENEX.MobileBase.Media;
    using LocalModel;
    using Settings;
    using Sync;
    using System;
    using System.Threading.Tasks;
    using Diagnostics;
    using Realms;
    using System.Collections.Generic;
    using System.Linq;
    using System.IO;
    using GalmeVio.UI.Mobile;
    using Xamarin.Essentials;
    using Views;
    using System.Net;

    #endregion

    public class SettingsPresenter
    {
        /// <summary>
        /// The only instance state besides IsDialogCheckboxChecked; every dialog, message and
        /// progress notification goes through this view.
        /// </summary>
        private readonly ISettingsView m_View;

        #region - FIELDS -
        /// <summary>
        /// The negative text also serves as the cancel button of both delete confirmations.
        /// </summary>
        public const string c_CertificationPositiveButtonText = "Proceed";
        public const string c_CertificationNegativeButtonText = "Cancel";
        public const string c_CertificationPromptTitle = "Untrusted connection";
        /// <summary>
        /// Read by ActionShareLog to decide whether the database is zipped with the log;
        /// ActionSendDiagnosticsAsync sets it back to false in its finally block whatever the
        /// outcome.
        /// </summary>
        public bool IsDialogCheckboxChecked { get; set; }
        /// <summary>
        /// True exactly while no user is authenticated, so ActionClearApplicationState makes it
        /// true again.
        /// </summary>
        public bool AddServerUrl {
            get {
                return !ApplicationState.IsAuthenticated;
            }
        }
        #endregion

        #region - CONSTRUCTORS -

        public SettingsPresenter(ISettingsView _View)
        {
            Log.Debug($"SettingsPresenter - ctor");
            m_View = _View;
        }

        #endregion

        #region - METHODS -

        /// <summary>
        /// A non-null, non-empty list of API descriptions is enough to mark the target as a server;
        /// no exception handling here, so network or certificate errors reach IsServerValid.
        /// Example: descriptions ["a", "GET api/HcSoftwareVersion"] give IsPellerelServer and
        /// IsPellerelXPostRelease1 true and HcVersion "GET api/HcSoftwareVersion"; a null or empty
        /// list returns a result with every flag false.
        /// </summary>
        private async Task<TestConnectResult> TestConnection()
        {
            Log.Debug($"SettingsPresenter TestConnection");

            var result = new TestConnectResult();
            //test smiCat Server is reachable
            var apiDescriptions = await GarveviaApi.Instance.GetTestConnection();
            if (apiDescriptions != null && apiDescriptions.Any())
            {
                result.IsPellerelServer = true;
                
                //next check is this is an sPelleRel Server post 
                string versionApiName = "HcSoftwareVersion".ToLower();
                //the server version

                foreach (var apiDescription in apiDescriptions)
                {
                    string lowerApiDescription = apiDescription.ToLower();
                    if (lowerApiDescription.Contains(versionApiName))
                    {
                        result.IsPellerelXPostRelease1 = true;
                        // Keeps the description in its original case, not the lowered copy.
                        result.HcVersion = apiDescription;
                        // The first matching description wins; later matches are ignored.
                        break;
                    }
                }                
            }
            return result;

        }

        /// <summary>
        /// Three outcomes: a normal TestConnection result; a certificate error, which prompts the
        /// user; or any other error, which a second probe classifies. A null return is treated by
        /// ActionServerUrlChanged as "not a valid server".
        /// </summary>
        private async Task<TestConnectResult> IsServerValid()
        {
            Log.Debug($"SettingsPresenter IsServerValid");
            TestConnectResult result = null;

            try
            {
                result = await TestConnection();
                return result;
            }
            catch (PellerelXSSLCertificateException exc)
            {
                Log.Debug($"SettingsPresenter PellerelXSSLCertificateException " + exc.Message);                      
                Log.Exception(exc);

                // The progress dialog is dismissed before the modal prompt; ActionServerUrlChanged
                // dismisses it again on each of its later paths.
                await m_View.NotifyDismissProgressDialog();
                bool isAccepted = await m_View.NotifyShowDialogAsync(c_CertificationPromptTitle, GarveviaApi.ServerCertificateError,
                    c_CertificationPositiveButtonText, c_CertificationNegativeButtonText, false, string.Empty);

                if (isAccepted)
                {
                    // Errors from this retry are not caught in this method, so they reach the
                    // catch in ActionServerUrlChanged, which restores the previous host.
                    return await CertificateAccepted();
                }
                else
                {
                    // result is still null here because TestConnection threw before assigning it,
                    // so a rejection returns null.
                    CertificateRejected();
                    return result;
                }
            }
            catch (Exception exc)           
            {              
                Log.Debug($"SettingsPresenter Exception " + exc.Message);    
                Log.Exception(exc);

                Log.Debug($"SettingsPresenter Exception  Fix URL error message for old versions of PelleRel Server");

                //check pellerel server is reachable else The resource cannot be found
                try
                {
                    // If this call succeeds, no flag is set and result stays null, so the caller
                    // shows the invalid-server message.
                    await GarveviaWebApi.Instance.GetHcVersion();
                    //does not error on old pellerel so
                    //the url responds < 17.2.39 - so it is either :
                    // pellerel server thatneeds upgrading or invalid url
                }
                catch (GarveviaWebApiException exp)
                {
                    Log.Debug($"SettingsPresenter GarveviaWebApiException " + exp.Message);
                    Log.Debug($"SettingsPresenter GarveviaWebApiException did we get a  404 Not Found or a 401 Unauthorized");
                    // A 401 means the version endpoint exists but refused the request. A result
                    // flagged as an upgrade-needing server is then built, since result is null
                    // after the failed TestConnection, and the caller maps it to the upgrade
                    // message.
                    if (exp.HttpStatusCode == HttpStatusCode.Unauthorized) //401
                    {
                        Log.Debug($"{nameof(SettingsPresenter)} {"GarveviaWebApiException"} {exp.HttpStatusCode}");
                        Log.Debug($"SettingsPresenter GarveviaWebApiException found something - then maybe this is a valid Pellerel Server - but too old to work with Pellerel X");
                        if (result == null)
                            result = new TestConnectResult { IsPellerelServer = true };
                        result.IsPellerelServerUpgradeRequired = true;
                    }
                    else if (exp.HttpStatusCode == HttpStatusCode.NotFound)//404
                    {//could be wrong url or not a valid pellerel
                        Log.Debug($"{nameof(SettingsPresenter)} {"GarveviaWebApiException"} {exp.HttpStatusCode}");
                        Log.Debug($"SettingsPresenter GarveviaWebApiException the server does not even have version end-point ie its not a valid pellerel server");
                    }
                }
                catch (Exception ex)
                {
                    // Any other failure of the fallback probe is only logged; result stays null.
                    Log.Debug($"SettingsPresenter GetHcVersion Exception " + ex.Message);
                }

                return result;
            }
        }

        /// <summary>
        /// Stores the acceptance in SecureSettings before retrying the probe. ClearData backs up
        /// and restores this state, so an accepted certificate survives a data wipe.
        /// </summary>
        public async Task<TestConnectResult> CertificateAccepted()
        {
            Log.Debug($"SettingsPresenter CerticateAccepted");

            SecureSettings.Instance.ServerCertificateState = "UserAccepted";
            var result = await TestConnection();
            return result;
        }

        public void CertificateRejected()
        {
            Log.Debug($"SettingsPresenter CerticateRejected");
        }


        /// <summary>
        /// Display order must match ActionGetCameraQualityItemPosition: Low 0, Medium 1, High 2.
        /// </summary>
        public List<string> ActionGetCameraQualityList()
        {
            Log.Debug($"{nameof(SettingsPresenter)} {nameof(ActionGetCameraQualityList)}");
            return new List<string>()
            {
               "Low",
               "Medium",
               "High"
            };
        }

        /// <summary>
        /// Unknown labels, null included (a null string reaches the default branch of a switch),
        /// are stored as the medium key.
        /// </summary>
        public void ActionCameraQualityChanged(string _Quality)
        {
            Log.Debug($"{nameof(SettingsPresenter)} {nameof(ActionCameraQualityChanged)} {_Quality}");
            switch (_Quality)
            {
                case "Low":
                    AppSettings.Instance.CameraQuality = "quality_low";
                    break;
                case "Medium":
                    AppSettings.Instance.CameraQuality = "quality_medium";
                    break;
                case "High":
                    AppSettings.Instance.CameraQuality = "quality_high";
                    break;
                default:
                    AppSettings.Instance.CameraQuality = "quality_medium";
                    break;
            }
        }

        /// <summary>
        /// Inverse of ActionCameraQualityChanged; unknown keys give "Medium", matching the default
        /// there.
        /// </summary>
        public static string ActionGetQualityLabel(string _Key)
        {
            Log.Debug($"{nameof(SettingsPresenter)} {nameof(ActionGetQualityLabel)} {_Key}");
            switch (_Key)
            {
                case "quality_low":
                    return "Low";
                case "quality_medium":
                    return "Medium";
                case "quality_high":
                    return "High";
                default:
                    return "Medium";
            }
        }

        /// <summary>
        /// Index into ActionGetCameraQualityList; unknown keys give 1, the "Medium" entry, so all
        /// three quality defaults agree.
        /// </summary>
        public int ActionGetCameraQualityItemPosition(string _Key)
        {
            Log.Debug($"{nameof(SettingsPresenter)} {nameof(ActionGetCameraQualityItemPosition)} {_Key}");
            switch (_Key)
            {
                case "quality_low":
                    return 0;
                case "quality_medium":
                    return 1;
                case "quality_high":
                    return 2;
                default:
                    return 1;
            }
        }

        /// <summary>
        /// Display order must match ActionGetRFIDReaderItemPosition: "None" 0, then the two reader
        /// labels at 1 and 2.
        /// </summary>
        public List<string> ActionGetRFIDReaderList()
        {
            Log.Debug($"{nameof(SettingsPresenter)} {nameof(ActionGetRFIDReaderList)}");
            return new List<string>()
            {
               "None",
               "Zebra RFID",
               "Nordic RFID"
            };
        }

        /// <summary>
        /// Unknown keys give "None".
        /// </summary>
        public static string ActionGetRFIDReaderLabel(string _Key)
        {
            Log.Debug($"{nameof(SettingsPresenter)} {nameof(ActionGetRFIDReaderLabel)} {_Key}");
            switch (_Key)
            {
                case "rfidListener_none":
                    return "None";
                case "rfidListener_zebra":
                    return "Zebra RFID";
                case "rfidListener_nordic":
                    return "Nordic RFID";
                default:
                    return "None";
            }
        }

        /// <summary>
        /// Unknown labels, null included, are stored as the none key, so no reader is selected.
        /// </summary>
        public void ActionRFIDReaderChanged(string _Reader)
        {
            Log.Debug($"{nameof(SettingsPresenter)} {nameof(ActionRFIDReaderChanged)} {_Reader}");
            switch (_Reader)
            {
                case "None":
                    AppSettings.Instance.RfidListener = "rfidListener_none";
                    break;
                case "Zebra RFID":
                    AppSettings.Instance.RfidListener = "rfidListener_zebra";
                    break;
                case "Nordic RFID":
                    AppSettings.Instance.RfidListener = "rfidListener_nordic";
                    break;
                default:
                    AppSettings.Instance.RfidListener = "rfidListener_none";
                    break;
            }
        }

        /// <summary>
        /// Unknown keys give 0, the "None" entry, matching the defaults of the other two reader
        /// methods.
        /// </summary>
        public int ActionGetRFIDReaderItemPosition(string _Key)
        {
            Log.Debug($"{nameof(SettingsPresenter)} {nameof(ActionGetRFIDReaderItemPosition)} {_Key}");
            switch (_Key)
            {
                case "rfidListener_none":
                    return 0;
                case "rfidListener_zebra":
                    return 1;
                case "rfidListener_nordic":
                    return 2;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// IsOnline is set to true, not false, so after a reset the offline check in
        /// ActionServerUrlChanged does not block a server change.
        /// </summary>
        public static void ActionClearApplicationState()
        {
            Log.Debug($"{nameof(SettingsPresenter)} {nameof(ActionClearApplicationState)}");
            ApplicationState.IsAuthenticated = false;
            ApplicationState.IsOnline = true;
            ApplicationState.Token = string.Empty;
            ApplicationState.UserID = string.Empty;
            ApplicationState.UserCode = string.Empty;
            ApplicationState.Username = string.Empty;
            ApplicationState.UserSecurity = null;
            ApplicationState.AutoSyncInterval = 0;
        }

        /// <summary>
        /// The order of steps matters. The database wipe empties the label and config tables, so
        /// ActionReinitializeLabels runs last to refill them. Certificate values are read before
        /// SecureStorage is wiped and written back afterwards, so a previously accepted certificate
        /// is not asked about again.
        /// </summary>
        public static void ClearData()
        {
            Log.Debug($"{nameof(SettingsPresenter)} {nameof(ClearData)}");
            Log.Debug("Clearing Realm Database");

            var db = Realm.GetInstance(Configuration.GetRealmConfiguration());
            // Realm removals must happen inside a write transaction; disposing the transaction
            // without Commit would roll the removal back.
            using (var trans = db.BeginWrite())
            {
                db.RemoveAll();
                trans.Commit();
            }

            Log.Debug($"{nameof(SettingsPresenter)} {nameof(ClearData)} Backup certificates and state");
            var cert = SecureSettings.Instance.ServerCertificatePublicKey;
            var certState = SecureSettings.Instance.ServerCertificateState;

            Log.Debug($"{nameof(SettingsPresenter)} {nameof(ClearData)} Clearing Secured Storage");
            // Removes every secure-storage entry of the app, not only the certificate pair saved
            // above.
            SecureStorage.RemoveAll();

            Log.Debug($"{nameof(SettingsPresenter)} {nameof(ClearData)} Restore certificates and state");
            SecureSettings.Instance.ServerCertificatePublicKey = cert;
            SecureSettings.Instance.ServerCertificateState = certState;

            Log.Debug($"{nameof(SettingsPresenter)} {nameof(ClearData)} Clearing Application State");
            ActionClearApplicationState();

            Log.Debug($"{nameof(SettingsPresenter)} {nameof(ClearData)} Clear Property Fields");
            PropertyPresentationFields.ClearFields();

            Log.Debug($"{nameof(SettingsPresenter)} {nameof(ClearData)} Set UseLive back to default");
            AppSettings.Instance.UseLiveConnection = AppSettings.c_DefaultSettingUseLiveConnection;

            Log.Debug($"{nameof(SettingsPresenter)} {nameof(ClearData)} Set Asset Capture to default");
            AppSettings.Instance.AssetCapture = AppSettings.c_DefaultSettingAssetCapture;

            Log.Debug($"{nameof(SettingsPresenter)} {nameof(ClearData)} Set AutoSyncInterval back to default");
            AppSettings.Instance.AutoSyncInterval = AppSettings.c_DefaultSettingAutoSyncInterval;

            Log.Debug($"{nameof(SettingsPresenter)} {nameof(ClearData)} Set Timeout back to default");
            AppSettings.Instance.Timeout = AppSettings.c_DefaultConnectionTimeout;

            Log.Debug($"{nameof(SettingsPresenter)} {nameof(ClearData)} Set Disconnected mode back to default");
            AppSettings.Instance.IsDisconnectedSync = AppSettings.c_DefaultSettingDisconnectedSync;

            Log.Debug($"{nameof(SettingsPresenter)} {nameof(ClearData)} ReInitialise the Labels");
            ActionReinitializeLabels();

            Log.Info($"\n\n\n\n\n ===================Database cleared=================== \n\n\n\n\n");
        }

        /// <summary>
        /// Returns false with nothing changed when the user cancels. Errors are logged and
        /// rethrown, so inside ActionServerUrlChanged they land in its catch and the previous host
        /// is restored.
        /// </summary>
        public async Task<bool> ActionClearDataAsync()
        {
            Log.Debug($"{nameof(SettingsPresenter)} {nameof(ActionClearDataAsync)}");
            try
            {
                var isAccepted = await m_View.NotifyShowDialogAsync("Confirm delete", "Are you sure you want to delete all data?",
                    "Delete All", c_CertificationNegativeButtonText, false, string.Empty);

                if (!isAccepted)
                    return false;

                ClearData();
                m_View.NotifyShowMessage("Data has been successfully cleared");
                return true;
            }
            catch (Exception exc)
            {
                Log.Exception(exc);
                throw;
            }
        }

        /// <summary>
        /// Same confirm-then-act pattern as ActionClearDataAsync. The marker is logged after
        /// clearing, so the new log starts with it.
        /// </summary>
        public async Task<bool> ActionClearLogDataAsync()
        {
            Log.Debug($"{nameof(SettingsPresenter)} {nameof(ActionClearLogDataAsync)}");
            try
            {
                var isAccepted = await m_View.NotifyShowDialogAsync("Confirm delete", "Are you sure you want to delete logs?", 
                    "Delete Logs", c_CertificationNegativeButtonText, false, string.Empty);

                if (!isAccepted)
                    return false;

                Log.ClearAllLogs();
                Log.Info($"\n\n ===================Logs cleared=================== \n\n");
                m_View.NotifyShowMessage("Logs have been successfully cleared");
                return true;
            }
            catch (Exception exc)
            {
                Log.Exception(exc);
                throw;
            }
        }

        public static void ActionReinitializeLabels()
        {
            Log.Debug($"{nameof(SettingsPresenter)} {nameof(ActionReinitializeLabels)}");
            var db = Realm.GetInstance(Configuration.GetRealmConfiguration());
            MainMenuLabels.InitialiseTable(db);
            AssetFieldConfig.InitialiseTable(db);
            ProblemFieldConfig.InitialiseTable(db);
            WorkOrderFieldConfig.InitialiseTable(db);
            AssetTypeFieldConfig.InitialiseTable(db);
            LocationsFieldConfig.InitialiseTable(db);
            PeopleFieldConfig.InitialiseTable(db);
            ProductsFieldConfig.InitialiseTable(db);
            CostCentreFieldConfig.InitialiseTable(db);
            SupplierFieldConfig.InitialiseTable(db);
            ProblemTypesFieldConfig.InitialiseTable(db);
            StockTransferFieldConfig.InitialiseTable(db);
            StockManagementFieldConfig.InitialiseTable(db);
            StockTransferEntityType.InitialiseTable(db);
            StockManagementPropertiesFieldConfig.InitialiseTable(db);
            StockCaptureFieldConfig.InitialiseTable(db);
        }

        /// <summary>
        /// Shows a confirmation with a checkbox; the checkbox result is expected in
        /// IsDialogCheckboxChecked, which ActionShareLog reads. The finally block clears it on
        /// cancel, success and error alike, so the next dialog starts unchecked.
        /// </summary>
        public async Task<bool> ActionSendDiagnosticsAsync()
        {
            Log.Debug($"{nameof(SettingsPresenter)} {nameof(ActionSendDiagnosticsAsync)}");

            try
            {
                var isAccepted = await m_View.NotifyShowDialogAsync("Confirm send", "Are you sure you want to send diagnostics?",
                    "Send", "Don't Send", true, "Include database?");
                if (!isAccepted)
                    return false;

                Log.Info($"Sending Diagnostics" + (IsDialogCheckboxChecked ? " with Realm DB" : ""));
                await ActionShareLog();
                return true;
            }
            catch (Exception exc)
            {
                Log.Exception(exc);
                throw;
            }
            finally
            {
               
                IsDialogCheckboxChecked = false;
            }
        }

        /// <summary>
        /// Builds a fresh Logs folder in the cache and copies the current log into it under a
        /// timestamped name. With the checkbox set, it also copies the Realm file there, deletes
        /// older files at the cache root, zips the folder and shares the zip. Otherwise it shares
        /// the text log alone.
        /// </summary>
        public async Task ActionShareLog()
        {
            Log.Debug($"{nameof(SettingsPresenter)} {nameof(ActionShareLog)}");
            var logFileName = $"DebugLog_{DateTime.Now:yyyy-MM-dd_hhmmss}.txt";
            Log.Debug($"SettingsPresenter ActionSendDiagnosticsAsync logFileName - " + logFileName);

            var logsDir = MediaHelper.GetAppCachePath() + "Logs" + Path.AltDirectorySeparatorChar;

            //delete existing files
            if (!Directory.Exists(logsDir))
            {
                // The else branch empties an existing folder so only this run's files are shared
                // or zipped.
                Directory.CreateDirectory(logsDir);
            }
            else
            {
                var directory = new DirectoryInfo(logsDir);
                foreach (FileInfo file in directory.GetFiles())
                    file.Delete();

                foreach (DirectoryInfo subDirectory in directory.GetDirectories())
                    subDirectory.Delete();
            }

            var logFile = logsDir + logFileName;
            // Overwrite is true, so a file already at that path does not make the copy fail.
            File.Copy(MediaHelper.GetAppDataPath() + "Log.txt", logFile, true);

            //If the users wants to send the Realm Database
            if (IsDialogCheckboxChecked)
            {
                var databaseFile = logsDir + Configuration.c_DatabaseFileName;
                File.Copy(Configuration.GetRealmConfiguration().DatabasePath, databaseFile, true);

                //delete all exsiting zips to clear for use
                var dDirInfo = new DirectoryInfo(MediaHelper.GetAppCachePath());

                // Only files directly in the cache root are deleted, so earlier zips go while the
                // Logs subfolder with the fresh copies stays.
                foreach (FileInfo file in dDirInfo.GetFiles())
                    file.Delete();

                var zipFilePath = $"{MediaHelper.GetAppCachePath()}Logs_{DateTime.Now:dd-MM-yyyy_hh:mm:ss_tt}.zip";

                // The whole Logs folder, log and database together, goes into one zip at the
                // configured compression level.
                MediaHelper.CreateZip(zipFilePath, logsDir, AppSettings.CompressionLevel, "ZIP_PASSWORD_PLACEHOLDER");
                await MediaHelper.ShareFile(zipFilePath, "*/*");
            }
            else //Send Text Log Only
                await MediaHelper.ShareFile(logFile, "*/*");
        }

        /// <summary>
        /// Persists directly; ClearData later resets this to its default.
        /// </summary>
        public void ActionAssetCaptureModeToggle(bool _NewValue)
        {
            Log.Debug($"{nameof(SettingsPresenter)} {nameof(ActionAssetCaptureModeToggle)} New value - {_NewValue}");
            AppSettings.Instance.AssetCapture = _NewValue;
        }

        /// <summary>
        /// Persists directly; ClearData later resets this to its default.
        /// </summary>
        public void ActionDisconnectedSyncToggle(bool _NewValue)
        {
            Log.Debug($"{nameof(SettingsPresenter)} {nameof(ActionDisconnectedSyncToggle)} New value - {_NewValue}");
            AppSettings.Instance.IsDisconnectedSync = _NewValue;
        }
    

        /// <summary>
        /// Used on every failure path of a server change. The cached API client is nulled because
        /// it was built while the rejected host was set.
        /// </summary>
        public void ActionSetPreviousUrl(string _PreviousUrl)
        {
            Log.Debug($"SettingsPresenter ActionSetPreviousUrl Prev URL - " + _PreviousUrl);
            AppSettings.Instance.Host = _PreviousUrl;
            GarveviaApi.Instance = null;
        }

        /// <summary>
        /// prevURL is captured before the try so every failure path, the catch included, can
        /// restore it. The host is changed only after the network, offline and format checks pass,
        /// so those early returns need no restore.
        /// </summary>
        public async Task ActionServerUrlChanged(string _NewUrl)
        {
            string prevURL = AppSettings.Instance.Host;
            try
            {
                Log.Debug($"SettingsPresenter ActionServerUrlChanged Prev URL - " + prevURL);
                Log.Debug($"SettingsPresenter ActionServerUrlChanged New URL - " + _NewUrl);

                // Returns before the progress dialog is shown, so there is nothing to dismiss.
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    Log.Debug($"{nameof(SettingsPresenter)} {nameof(ActionServerUrlChanged)} NetworkAccess - {Connectivity.NetworkAccess} No internet connection!");
                    m_View.NotifyShowMessage("No internet connection found. Please check your network settings and try again!");
                    return;
                }

                if (!ApplicationState.IsOnline)
                {
                    Log.Debug($"{nameof(SettingsPresenter)} {nameof(ActionServerUrlChanged)} App state - {ApplicationState.IsOnline}");
                    Log.Debug($"SettingsPresenter ActionServerUrlChanged Server cannot be changed in offline mode");
                    m_View.NotifyShowMessage("Server cannot be changed in offline mode");
                    return;
                }

                m_View.NotifyShowProgressDialog();

                if (!_NewUrl.EndsWith("/"))
                    _NewUrl += "/";

                if (!ActionValidateServerUrl(_NewUrl))
                {
                    m_View.NotifyShowMessage(Labeller.Get<MainMenuLabels>(MainMenuLabels.Keys.mlurl_progress_302));
                    await m_View.NotifyDismissProgressDialog();
                    return;
                }

                Log.Debug($"SettingsPresenter ActionServerUrlChanged Validate URL connection to the server ONLINE");

                Log.Debug($"SettingsPresenter ActionServerUrlChanged New URL = " + _NewUrl);

                Log.Debug($"SettingsPresenter ActionServerUrlChanged Server Url changed. Setting new host with URL - " + _NewUrl);
                AppSettings.Instance.Host = _NewUrl.ToLower();
                // The cached client is discarded before the probe, so the probe does not reuse the
                // client created for the old host.
                GarveviaApi.Instance = null;
                Log.Debug($"SettingsPresenter ActionServerUrlChanged Previously created http client has been cleared after setting the new host");

                var testConnError = "";
                //check is valid micatserver
                TestConnectResult testConnectResult = await IsServerValid();

                // Mapping: null or not-a-server gives the invalid message, and an upgrade flag
                // gives the upgrade message. Any other result leaves the error empty and passes,
                // even when IsPellerelXPostRelease1 is false.
                if (testConnectResult != null)
                {

                    Log.Debug($"SettingsPresenter ActionServerUrlChanged HcVersion - " + testConnectResult.HcVersion + " " +
                          $"IsPellerelServer - {testConnectResult.IsPellerelServer} " +
                           $"IsPellerelServerUpgradeRequired - {testConnectResult.IsPellerelServerUpgradeRequired} " +
                           $"IsPellerelXPostRelease1 - {testConnectResult.IsPellerelXPostRelease1}");

                    if (testConnectResult.IsPellerelServer == false)
                    {
                        testConnError = Labeller.Get<MainMenuLabels>(MainMenuLabels.Keys.mlurl_progress_302);
                    }
                    else if (testConnectResult.IsPellerelServerUpgradeRequired == true)
                    {
                        testConnError = Labeller.Get<MainMenuLabels>(MainMenuLabels.Keys.mlurl_progress_300_upgrade);
                    }
                }
                else
                {

                    testConnError = Labeller.Get<MainMenuLabels>(MainMenuLabels.Keys.mlurl_progress_302);
                }

                if (!string.IsNullOrEmpty(testConnError))
                {
                    Log.Debug($"SettingsPresenter ActionServerUrlChanged testConnError - " + testConnError);

                    m_View.NotifyShowMessage(testConnError);
                    // Reports failure to the view before the host is rolled back.
                    m_View.NotifyServerUrlChange(false, testConnError ?? "");
                    await m_View.NotifyDismissProgressDialog();
                    //setting back the previous host
                    ActionSetPreviousUrl(prevURL);
                    return;

                }
                else
                {
                    //ok host url is a pellerel server - so can be used
                    await m_View.NotifyDismissProgressDialog();
                }

                // Accepting runs ClearData, which also resets application state. Declining leaves
                // data intact, reports failure with an empty message and restores the previous
                // host.
                var result = await ActionClearDataAsync();
                if (!result)
                {
                    m_View.NotifyServerUrlChange(false, "");
                    //setting back the previous host
                    ActionSetPreviousUrl(prevURL);
                    return;
                }
                Log.Debug($"SettingsPresenter ActionServerUrlChanged  Clearing Application State after testing new URL");

                ActionClearApplicationState();


                // Reached only after a passing probe and a confirmed wipe.
                m_View.NotifyServerUrlChange(true, "Valid server address");
            }
            catch (Exception exc)
            {
                // Catches errors from validation, the certificate retry and ClearData alike. It
                // dismisses the progress dialog, shows the error text and restores the previous
                // host.
                await m_View.NotifyDismissProgressDialog();
                Log.Debug($"SettingsPresenter ActionServerUrlChanged exception - " + exc.Message);
                Log.Exception(exc);
                m_View.NotifyShowMessage(exc.Message);
                m_View.NotifyServerUrlChange(false, exc.Message ?? "");
                ActionSetPreviousUrl(prevURL);
            }
        }

        private bool ActionValidateServerUrl(string _Url)
        {
            Log.Debug($"SettingsPresenter ActionValidateServerUrl URL - " + _Url);
            return Uri.TryCreate(_Url, UriKind.Absolute, out Uri uriResult) && (uriResult.Scheme == Uri.UriSchemeHttp || uriResult.Scheme == Uri.UriSchemeHttps);
        }

        /// <summary>
        /// Updates both the in-memory flag and the stored user found by ApplicationState.UserID.
        /// Add with update set to true overwrites the existing record with the same primary key
        /// inside the write transaction.
        /// </summary>
        public void ActionChangeUserNetworkState(bool _NetworkState)
        {
            Log.Debug($"{nameof(SettingsPresenter)} {nameof(ActionChangeUserNetworkState)} NetworkState - {_NetworkState}");
            Log.Info($"{nameof(SettingsPresenter)} {nameof(ActionChangeUserNetworkState)} only being used by ios");
            ApplicationState.IsOnline = _NetworkState;
            var localDb = Realm.GetInstance(Configuration.GetRealmConfiguration());
            var currentUser = localDb.Find<User>(ApplicationState.UserID);
            using (var trans = localDb.BeginWrite())
            {
                currentUser.IsOnline = _NetworkState;
                localDb.Add(currentUser, true);
                trans.Commit();
            }
        }

        /// <summary>
        /// Positive intervals below 3 are raised to 3, and zero or negative ones stop the timer.
        /// Example: 1 starts with 3, 5 starts with 5, 0 stops.
        /// </summary>
        public void ActionStartOrUpdateAutoSync(int _AutoSyncInterval)
        {
            Log.Debug($"{nameof(SettingsPresenter)} {nameof(ActionStartOrUpdateAutoSync)} AutoSyncInterval - {_AutoSyncInterval}");
            Log.Info($"{nameof(SettingsPresenter)} {nameof(ActionStartOrUpdateAutoSync)} only being used by ios");
            if (_AutoSyncInterval >= 3)
                AutoSyncManager.Instance.StartAutoSync(_AutoSyncInterval);
            else if (_AutoSyncInterval > 0 && _AutoSyncInterval < 3)
                AutoSyncManager.Instance.StartAutoSync(3);
            else
                AutoSyncManager.Instance.StopTimer();
        }

        #endregion
    }
}
