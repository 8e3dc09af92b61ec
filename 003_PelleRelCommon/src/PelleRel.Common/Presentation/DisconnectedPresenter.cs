/*
 * Imports a .micatx archive in disconnected mode. The second constructor sets the disconnected
 * flag, sets GarveviaApi.Instance to null, then calls Initialise on the instance read back from
 * it, cast to GarveviaFileApi, which yields the archive's user id. ActionImportAsync checks the
 * password and the manifest against the file metadata, asks for confirmation, then logs in on a
 * background task and runs a login fetch followed by an offline fetch. The SyncManager fetch
 * handlers, attached by SubscribeFetchEvents, show and dismiss the progress dialog. The shared
 * Success flag decides whether completion of the offline fetch marks the user offline and returns
 * through ActionCancel.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using BRARENEX.MobileBase.Media;
using PelleRel.Common.Exceptions;
using PelleRel.Common.CustomArgs;
using PelleRel.Common.Diagnostics;
using PelleRel.Common.LocalModel;
using PelleRel.Common.Settings;
using PelleRel.Common.Sync;
using PelleRel.Common.Utils;
using PelleRel.Common.Views;

namespace PelleRel.Common.Presentation
{
    public class DisconnectedPresenter
    {
        private readonly IDisconnectedView m_View;

        /// <summary>
        /// Set true only after a successful login against a server build of at least 920, and reset
        /// to false by InstanceFetchFailed. InstanceFetchComplete reads it to decide whether to
        /// finish the import.
        /// </summary>
        public bool Success = false;

        public string FileName { get; private set; }

        public string FilePath { get; private set; }

        public string UserId { get; private set; }

        /// <summary>
        /// Read through MediaHelper on every access rather than cached, so the size and time shown
        /// always follow the current FilePath.
        /// </summary>
        private long FileSize { get => MediaHelper.GetFileSize(FilePath); }

        private DateTime FileCreationTime { get => MediaHelper.GetFileCreationTime(FilePath); }
        public const string c_PelleRelXFileExtension = ".micatx";

        public string FileTimeStampDisplay
        {
            // The "hh" and "tt" parts give a 12-hour clock with an AM/PM designator.
            get => "File Time Stamp: " + FileCreationTime.ToString("d MMM yyyy hh:mm tt");
        }

        public string UserIdDisplay
        {
            get => "User Id: " + UserId;
        }

        public string FileNameDisplay
        {
            get => "File Name: " + FileName;
        }

        public string FilePathDisplay
        {
            get => "File Path: " + FilePath;
        }

        public string FileSizeDisplay
        {
            get
            {
                // Shows megabytes when FromBytesToMegaBytes returns a nonzero value, otherwise
                // falls back to kilobytes. FileSize is read from disk up to three times per call.
                return Math.Abs(MediaHelper.FromBytesToMegaBytes(FileSize)) > 0 ? string.Format("File Size: {0} MB", MediaHelper.FromBytesToMegaBytes(FileSize)) : string.Format("File Size: {0} KB", MediaHelper.FromBytesToKiloBytes(FileSize));
            }
        }

        //.micatx related things
        public List<FileApiMetadata> FileMetaDataList { get => ((GarveviaFileApi)GarveviaApi.Instance)?.m_FileApiMetadataList; }

        /// <summary>
        /// Both lists come from the instance cast to GarveviaFileApi. The ?. gives null only when
        /// Instance is null; a different GarveviaApi subtype makes the cast throw.
        /// </summary>
        public List<GalmeVio.UI.Mobile.UiSerialisedDbFile> ManifestFileList { get => ((GarveviaFileApi)GarveviaApi.Instance)?.m_ManifestFileList; }

        /// <summary>
        /// Stores only the view, so FileName, FilePath and UserId stay null until ActionSelectFile
        /// sets them.
        /// </summary>
        public DisconnectedPresenter(IDisconnectedView _View)
        {
            Log.Debug("DisconnectedPresenter - ctor");
            m_View = _View;
        }

        public DisconnectedPresenter(IDisconnectedView _View, string _FileName, string _FilePath) //initialises the selected archive and retrieves the user id.
        {
            // Clearing the instance before Initialise means the archive is loaded into whatever
            // instance Instance returns after the reset.
            ApplicationState.IsDisconnectedState = true;

            GarveviaApi.Instance = null;

            m_View = _View;
            FileName = _FileName;
            FilePath = _FilePath;

            try
            {
                // The comparison is exact and case-sensitive. For the message, a ".zip" extension
                // splits into "" and "zip", so element 1 gives "zip".
                if (MediaHelper.GetFileExtension(FileName) != c_PelleRelXFileExtension)
                    throw new PelleRelXFileTypeException($"The <{MediaHelper.GetFileExtension(FileName).Split('.').ToArray()[1]}> file type is not supported for loading.");

                // The returned user id is what ActionImportAsync later passes to Login.
                UserId = ((GarveviaFileApi)GarveviaApi.Instance).Initialise(FilePath, "ARCHIVE_KEY_PLACEHOLDER");
            }
            catch (PelleRelXFileTypeException e)
            {
                Log.Error(e.Message);
                // Errors are not rethrown and the dialog is not awaited, so construction completes
                // with UserId left null.
                m_View.NotifyShowDialogAsync("Unsupported file type", e.Message, "", "OK", MobileBase.IconType.Error);
            }
            catch (Exception e)
            {
                Log.Error(e.Message);
                m_View.NotifyShowDialogAsync("Error", e.Message, "", "Cancel", MobileBase.IconType.Error);
            }
        }

        /// <summary>
        /// Each manifest entry's Entity.ToString() is matched against the metadata Entity strings.
        /// The method returns false at the first entry with no match, and an empty manifest gives
        /// true.
        /// </summary>
        public bool PreCheckFiles()
        {
            //Look through all the data files provided by the .micatx data manifest and determine if they are in the file meta file list.
            foreach (GalmeVio.UI.Mobile.UiSerialisedDbFile file in ManifestFileList)
            {
                if (((GarveviaFileApi)GarveviaApi.Instance).m_FileApiMetadataList.FirstOrDefault(x => x.Entity == file.Entity.ToString()) == null)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// These events will let us know when the disconnected mode fetch has started and finished
        /// We can then do whatever it takes to enter the desired mode,
        /// </summary>
        public void SubscribeFetchEvents()
        {
            Log.Debug("DisconnectedPresenter SubscribeFetchEvents");
            // Each call adds the handlers again, so matching UnSubscribeFetchEvents calls are
            // needed to avoid duplicate dialogs.
            SyncManager.Instance.FetchStarted += InstanceFetchStarted;
            SyncManager.Instance.FetchFailed += InstanceFetchFailed;
            SyncManager.Instance.FetchComplete += InstanceFetchComplete;
        }

        public void UnSubscribeFetchEvents()
        {
            Log.Debug("DisconnectedPresenter UnSubscribeFetchEvents");
            SyncManager.Instance.FetchStarted -= InstanceFetchStarted;
            SyncManager.Instance.FetchFailed -= InstanceFetchFailed;
            SyncManager.Instance.FetchComplete -= InstanceFetchComplete;
        }

        private void InstanceFetchStarted(object _Sender, SyncEventArgs _EventArgs)
        {
            Log.Debug("Fetch Started at " + DateTime.Now.ToString("G"));

            // Only the start of the login fetch opens the progress dialog; other entities are just
            // logged.
            if (_EventArgs.GetEntity() != SyncEntityTypes.loginfetch)
                return;

            m_View.ShowWaitingProgressDialog(Labeller.Get(MainMenuLabels.progresstext_connecting_fetch));
        }

        private async void InstanceFetchComplete(object _Sender, SyncEventArgs _EventArgs)
        {
            // BulkOfflineFetch runs after BulkLoginFetch, so its completion marks the end of the
            // whole import.
            if (_EventArgs.GetEntity() != SyncEntityTypes.offlinefetch)//waits until the offline fetch have completed before proceeding.
                return;

            m_View.DismissWaitingProgressDialog();

            Log.Debug("Fetch Finished at " + DateTime.Now.ToString("G"));

            if (!Success)//if we do not have a successful login_fetch, do not proceed
                return;

            // Passing false turns off the online and live-connection settings and disconnected
            // sync, and sets the user's Realm row to IsOnline false.
            UpdateLiveState(false);//update the user table and app state

            bool confirm = await m_View.NotifyShowDialogAsync("", "The import was successful.", "OK", "", MobileBase.IconType.Success);
            if (confirm)
            {
                // Leaves disconnected mode and tells the view it is done, but only once the
                // success dialog is confirmed.
                ActionCancel();
            }
        }

        private async void InstanceFetchFailed(object _Sender, SyncEventArgs _EventArgs)
        {
            Log.Debug("Fetch Failed at " + DateTime.Now.ToString("G"));

            // Cleared so that a later completion event is not treated as a successful import.
            Success = false;

            m_View.DismissWaitingProgressDialog();

            await m_View.NotifyShowDialogAsync("Error(s)", _EventArgs.GetException().Message, "", "Cancel", MobileBase.IconType.Error);
        }

        public async void ActionImportAsync(string _Password)
        {
            if (string.IsNullOrEmpty(_Password))
            {
                m_View.ShowMessage("Please enter password! ");
                return;
            }

            // Only a false result from the missing-files dialog stops here and disables the Import
            // button. A true result continues to the overwrite confirmation.
            if (!PreCheckFiles())
            {
                bool result = await m_View.NotifyShowDialogAsync("Error", "Some files are missing. Please select a different archive!", "", "Cancel", MobileBase.IconType.Error);

                if (!result)
                {
                    m_View.ImportButtonState(false);
                    return;
                }
            }

            bool confirm = await m_View.NotifyShowDialogAsync("Confirmation", "Pending changes will be overwritten. Do you still want to continue?", "Yes", "Cancel", MobileBase.IconType.Warning);
            
            if (!confirm)
                return;

            m_View.ShowWaitingProgressDialog("Verifying login");

            // Not awaited, so the view methods below run on a thread-pool thread. All exceptions
            // are caught inside the task.
            _ = Task.Run(async () =>
            {
                try
                {
                    bool loginResult = await new LoginManager().Login(UserId.Trim().ToUpper(), _Password.Trim());

                    if (loginResult)
                    {
                        // Check server version
                        if (AppSettings.Instance.ServerBuildNumber < 920)
                        {
                            Log.Debug($"{AppSettings.Instance.ServerBuildNumber} is not compatible with disconnected mode");

                            throw new AuthenticationException("Server version not compatible. Please contact your Garvevia administrator.");
                        }

                        // Must be set before the fetches, because InstanceFetchComplete for the
                        // offline fetch checks it.
                        Success = true;

                        await SyncManager.Instance.BulkLoginFetch();//fetch login based data

                        await SyncManager.Instance.BulkOfflineFetch();//fetch offline data
                    }
                    else
                    {
                        throw new AuthenticationException("Login failed. Please check your password.");
                    }
                }
                catch (AuthenticationException ae)
                {
                    // Authentication failures show the message both generally and as a password
                    // error, then close the progress dialog.
                    Log.Exception(ae);
                    m_View.ShowMessage(ae.Message);
                    m_View.ShowPasswordError(ae.Message);
                    m_View.DismissWaitingProgressDialog();
                }
                catch (Exception ex)
                {
                    Log.Exception(ex);
                    m_View.DismissWaitingProgressDialog();
                    m_View.ShowMessage(ex.Message);
                }
                return;
            });
        }

        private void UpdateLiveState(bool _IsOnline)
        {
            ApplicationState.IsOnline = _IsOnline;
            AppSettings.Instance.UseLiveConnection = _IsOnline;

            // Written only when going offline, and then always to false.
            if (!_IsOnline)
            {
                AppSettings.Instance.IsDisconnectedSync = _IsOnline;
            }

            Realms.Realm realm = Realms.Realm.GetInstance(Configuration.GetRealmConfiguration());

            // Looked up by ApplicationState.UserCode. With no row the method returns, leaving the
            // settings above already changed.
            User row = realm.Find<User>(ApplicationState.UserCode);

            if (row == null)
                return;

            using (Realms.Transaction transaction = realm.BeginWrite())
            {
                row.IsOnline = _IsOnline;
                // Adding with update set to true upserts the row inside the write transaction,
                // which Commit then persists.
                realm.Add(row, true);
                transaction.Commit();
            }
        }

        public void ActionCancel()
        {
            // Reverses the constructor's setup by clearing the disconnected flag and the API
            // instance before notifying the view.
            ApplicationState.IsDisconnectedState = false;

            GarveviaApi.Instance = null;

            m_View.NotifyComplete();
        }

        public void ActionReInitialise()
        {
            // Runs Initialise again on the current FilePath with the same key and replaces UserId
            // with the result.
            UserId = ((GarveviaFileApi)GarveviaApi.Instance).Initialise(FilePath, "ARCHIVE_KEY_PLACEHOLDER");
        }

        /// <summary>
        /// Returns true only when a file was picked and initialised. A cancelled pick (null result)
        /// or any exception returns false, and the finally block refreshes the view's file details
        /// in every case.
        /// </summary>
        public async Task<bool> ActionSelectFile()
        {
            try
            {
                Xamarin.Essentials.FileResult result = await MediaHelper.PickFile();

                if (result != null)
                {
                    FileName = result.FileName;
                    FilePath = result.FullPath;

                    // On Android the picker's path goes through the view's ResolvePath before it
                    // is stored and initialised.
                    if (Xamarin.Essentials.DeviceInfo.Platform == Xamarin.Essentials.DevicePlatform.Android)
                        FilePath = m_View.ResolvePath(FilePath);

                    UserId = ((GarveviaFileApi)GarveviaApi.Instance).Initialise(FilePath, "ARCHIVE_KEY_PLACEHOLDER");

                    return true;
                }
            }
            catch (Exception e)
            {
                Log.Error(e.Message);
                m_View.NotifyShowDialogAsync("Error", e.Message, "", "Cancel", MobileBase.IconType.Error);
            }
            finally
            {
                m_View.RefreshFileDetails();
            }
            return false;
        }
    }
}
