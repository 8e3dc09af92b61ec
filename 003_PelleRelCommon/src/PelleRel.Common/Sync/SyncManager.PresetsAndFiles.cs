/*
 * Pulls preset classes with their questions, tasks and per-entity file lists from the server API
 * into the local Realm database, and records files that are added on the device. The fetch methods
 * follow one pattern: raise FetchProgress, await the API, check IsSyncCancelRequested, then write
 * all results inside a single Realm write transaction. SavePresetQuestions opens no transaction
 * itself, so its callers open one before calling it and commit after it. Preset and upload
 * failures are logged and rethrown, while task and file fetches raise FetchFailed and return
 * normally. The file fetch pages through the API and reports progress by adding to a per-entity
 * PageSummary.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.Widget;
using GalmeVio;
using static GalmeVio.G;
using GalmeVio.UI.Mobile;
using PelleRel.Common.CustomArgs;
using PelleRel.Common.Diagnostics;
using PelleRel.Common.Exceptions;
using PelleRel.Common.Interfaces;
using PelleRel.Common.LocalModel;
using PelleRel.Common.Utils;
using Realms;

namespace PelleRel.Common.Sync
{
    public partial class SyncManager
    {
        #region Preset Questions

    /// <summary>
    /// Upserts each preset as a new T and each of its questions as a PresetQuestion. It calls
    /// realm.Add, which is only allowed inside a write transaction, so every caller wraps it in
    /// BeginWrite and Commit.
    /// </summary>
    private void SavePresetQuestions<T>(List<UiPresetClass> _Presets) where T: RealmObject, IPresetClasses
    {
        // A null list returns before anything is written. An empty list also writes nothing,
        // because the loop never runs.
        if (_Presets == null)
            return;
        Log.Debug("SyncManager SavePresetQuestions  ");
        
        Realm realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
            foreach (UiPresetClass preset in _Presets)
            {
                
                // T must have a constructor that takes a UiPresetClass, or
                // Activator.CreateInstance throws and the caller's transaction is never committed.
                T presetFinal = (T)Activator.CreateInstance(typeof(T), preset);
                if (preset.Questions != null) {
                foreach (UiPresetQuestionMini presetQuestion in preset.Questions) {
                    Log.Debug("..."+"Code=" + presetQuestion.Code + " IsRestricted=" + presetQuestion.IsRestricted + " StandardListCode=" + presetQuestion.StandardListCode + " DefaultText=" + presetQuestion.DefaultText + " ");
                    // A question is matched by its own Code, its preset's Code and the current
                    // user. For example, question "Q1" under presets "A" and "B" gives two
                    // separate records.
                    PresetQuestion presetQuestionObj = realm.All<PresetQuestion>().FirstOrDefault(p => p.Code == presetQuestion.Code && p.PresetClassCode == preset.Code && p.UserId == ApplicationState.UserID);
                    if (presetQuestionObj == null)
                    {
                        presetQuestionObj = new PresetQuestion(presetQuestion, preset.Code);
                    }
                    else
                    {
                        // An existing record is updated in place rather than replaced, so it keeps
                        // whatever the update call leaves untouched.
                        presetQuestionObj.UpdatePresetQuestion(presetQuestion);
                    }
                    // The question is linked to the freshly built preset object, so the preset
                    // stored below carries the questions processed in this loop.
                    presetFinal.PresetQuestions.Add(presetQuestionObj);
             
                    if (!string.IsNullOrEmpty(presetQuestion.StandardListCode))
                    {
                        Log.Debug("....loading preset standard list for  " + presetQuestion.StandardListCode);
                        // The standard list is looked up by primary key among lists already stored
                        // locally. If none is found, only an error is logged: the question is
                        // still saved, and an existing question keeps any previous link.
                        StandardList standardList = realm.Find<StandardList>(presetQuestion.StandardListCode);
                        if(standardList != null )
                        presetQuestionObj.StandardList = standardList;
                        else
                        Log.Error("Error: " + "loading preset standard list for  " + presetQuestion.StandardListCode);

                    }

                    // update: true upserts by primary key, so re-running the sync overwrites
                    // rather than duplicates.
                    realm.Add(presetQuestionObj, update: true);
                }
                }
                // The preset is upserted after its questions, replacing any stored preset with the
                // same key.
                realm.Add(presetFinal, update: true);
            }

    }

    #endregion

        #region Presets and Lists
        /// <summary>
        /// Replaces the stored asset presets with the server's copy. Any exception is logged and
        /// rethrown to the caller.
        /// </summary>
        public virtual async Task FetchAllAssetPresetClassesWithQuestionsAsync()
        {
            Log.Info("Fetching All Asset Preset Questions");
            var timeBefore = DateTime.Now;
            try
            {
                FetchProgress?.Invoke(this, new SyncEventArgs("Refreshing Asset Presets", SyncEntityTypes.unknown));

                var presets = await GarveviaApi.Instance.GetAllAssetPresetClassesWithQuestions();

                // The cancel check comes after the download and before the write, so a cancelled
                // run leaves the database untouched.
                if (IsSyncCancelRequested)
                    throw new SyncException("Sync Cancel Requested");

                Realm realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
                // All presets go in one transaction. An exception before Commit leaves the using
                // block without committing, so nothing is stored.
                using (Transaction transaction = realm.BeginWrite())
                {
                    SavePresetQuestions<AssetPresetClasses>(presets);
                    transaction.Commit();
                }
                var timeAfter = DateTime.Now;
                // Logs the elapsed wall-clock time of the download and write.
                Log.Debug($"SYNC Page  = {timeAfter - timeBefore}");
            }
            catch (Exception e)
            {
                Log.Exception(e);
                throw;
            }
        }

        /// <summary>
        /// Same flow as the asset version, storing the results as ProblemPresetClasses.
        /// </summary>
        public virtual async Task FetchAllProblemPresetClassesWithQuestionsAsync()
        {
            Log.Info("Fetching All Problem Preset Questions");
            var timeBefore = DateTime.Now;
            try
            {
                FetchProgress?.Invoke(this, new SyncEventArgs("Refreshing Problem Presets", SyncEntityTypes.unknown));

                var presets = await GarveviaApi.Instance.GetAllProblemPresetClassesWithQuestions();

                if (IsSyncCancelRequested)
                    throw new SyncException("Sync Cancel Requested");

                Realm realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
                using (Transaction transaction = realm.BeginWrite())
                {
                    SavePresetQuestions<ProblemPresetClasses>(presets);
                    transaction.Commit();
                }
                var timeAfter = DateTime.Now;
                Log.Debug($"SYNC Page  = {timeAfter - timeBefore}");
            }
            catch (Exception e)
            {
                Log.Exception(e);
                throw;
            }
        }

        /// <summary>
        /// Same flow as the asset version, storing the results as WorkOrderPresetClasses.
        /// </summary>
        public virtual async Task FetchAllWorkOrderPresetClassesWithQuestionsAsync()
        {
            Log.Info("Fetching All WorkOrder Preset Questions");
            var timeBefore = DateTime.Now;
            try
            {
                FetchProgress?.Invoke(this, new SyncEventArgs("Refreshing Work Order Presets", SyncEntityTypes.unknown));

                var presets = await GarveviaApi.Instance.GetAllWorkOrderPresetClassesWithQuestions();

                if (IsSyncCancelRequested)
                    throw new SyncException("Sync Cancel Requested");

                Realm realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
                using (Transaction transaction = realm.BeginWrite())
                {
                    SavePresetQuestions<WorkOrderPresetClasses>(presets);
                    transaction.Commit();
                }
                var timeAfter = DateTime.Now;
                Log.Debug($"SYNC Page  = {timeAfter - timeBefore}");
            }
            catch (Exception e)
            {
                Log.Exception(e);
                throw;
            }
        }
        #endregion

        #region Tasks

        [SuppressMessage("ReSharper", "SuggestBaseTypeForParameter")]
        public async Task<IList<UITask>> FetchAllTasksAsyncLimitedBySemaphore()
        {
            Log.Debug("SyncManager FetchAllTasksAsyncLimitedBySemaphore");
            Log.Info("Fetching All Tasks");
            var timeBefore = DateTime.Now;
            // Raised before the try block, so an exception thrown by a progress handler reaches
            // the caller rather than FetchFailed.
            FetchProgress?.Invoke(this, new SyncEventArgs("Refreshing Tasks", SyncEntityTypes.tasks));
            try
            {
                var tasks = await GarveviaApi.Instance.GetAllTasks();

                if (IsSyncCancelRequested)
                    throw new SyncException("Sync Cancel Requested");

                Realm realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
                using (Transaction transaction = realm.BeginWrite())
                {
                    foreach (UITask task in tasks)
                    {
                        Tasks t = new Tasks(task);
                        // The second argument is update: true, so tasks with an existing key are
                        // overwritten.
                        realm.Add(t, true);
                    }
                    transaction.Commit();
                }
                var timeAfter = DateTime.Now;
                Log.Debug($"SYNC Time = {timeAfter - timeBefore}");
                return tasks;
            }
            catch (Exception e)
            {
                // A cancel is recognised only because the message contains "cancel" in any case.
                // For example, "Sync Cancel Requested" is lowered to "sync cancel requested" and
                // reported as "Fetch Cancelled!"; anything else is reported as "Fetch Failed!".
                FetchFailed?.Invoke(this, e.Message.ToLower().Contains("cancel") ? new SyncEventArgs("Fetch Cancelled!", e, SyncEntityTypes.tasks) : new SyncEventArgs("Fetch Failed!", e, SyncEntityTypes.tasks));
                Log.Exception(e);
                return null;
            }
        }

        /// <summary>
        /// Only logs the time and forwards the cancel request to GarveviaWebApi.Instance.
        /// </summary>
        public void CancelAllTasksControlledBySemaphore()
        {
            Log.Debug($"{nameof(SyncManager)} {nameof(CancelAllTasksControlledBySemaphore)} at {DateTime.Now}");
            GarveviaWebApi.Instance.CancelAllTasksControlledBySemaphore();
        }

        #endregion

        #region Files

        /// <summary>
        /// Returns the size in bytes. FileInfo.Length throws if the file does not exist, and
        /// Convert.ToInt32 throws OverflowException for files larger than int.MaxValue bytes.
        /// </summary>
        public int CalculateFileSizeFromPath(string _FilePath)
        {
            FileInfo fi = new FileInfo(_FilePath);
            return Convert.ToInt32(fi.Length);
        }
        /// <summary>
        /// Queues a pending UploadFile entity update and stores a FileDetails record for a local
        /// file, linking it to its owning entity. Everything happens in one transaction, and errors
        /// are logged and rethrown.
        /// </summary>
        public void SaveOfflineFileInfo(string _FilePath, string _FileName, string _EntityType, string _EntityCode)
        {
            Log.Info("Saving Offline files");
            var timeBefore = DateTime.Now;
            Dictionary<string, string> items = new Dictionary<string, string>();
            try
            {
                Realm realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
                // The dictionary starts empty, so these two Add calls cannot hit a duplicate key.
                items.Add(c_FileNameKey, _FileName);
                items.Add(c_FilePathKey, _FilePath);

                using (Transaction transaction = realm.BeginWrite())
                {
                    // store that something has been locally updated and will need to be audited from absoluteLocal to server and server to abosluteLocal
                    Entities enType = HcGlobalTools.GetEntityTypeFromName(_EntityType);
                    string action = PelleRelAction.UploadFile.ToString();
                    DateTimeOffset localTime = DateTimeOffset.UtcNow;
                    // PhoneCode is the UTC tick count written as text. For example, two calls in
                    // the same tick would produce the same code.
                    string localPhoneTime = localTime.Ticks.ToString();
                    var uiEntityUpdateLocal = new UiEntityUpdate
                    {
                        EntityType = _EntityType,
                        EntityCode = _EntityCode,
                        PhoneCode = localPhoneTime,
                        User = ApplicationState.UserID,
                        ActualDateTime = localTime.ToString(),
                        Items = items,
                        PellerelAction = action
                    };
                    var entityUpdate = new EntityUpdate(uiEntityUpdateLocal) { RequestStatus = RequestStatusEnum.Pending };
                    // update: false makes this a plain insert, which Realm rejects if an object
                    // with the same primary key already exists.
                    realm.Add(entityUpdate, update: false);

                    // FileCode comes from Random.Next, which is a non-negative int. It is a
                    // placeholder code until the server returns its own, and SyncUploadFileAsync
                    // replaces records whose code differs.
                    UIFile uiFile = new UIFile
                    {
                        FileCode = new Random().Next(),
                        FileUri = _FilePath,
                        Filename = _FileName,
                        Description = _FileName,
                        FileSize = CalculateFileSizeFromPath(_FilePath).ToString()
                    };
               

                    FileDetails realmFile = new FileDetails(uiFile);
                    // Upserted by key, so a random collision with an existing FileCode would
                    // overwrite that record.
                    realm.Add(realmFile, update: true);


                    // The entity type string must exactly match an Entities name, including case.
                    // For an unmatched type or a missing entity, the file record is still saved
                    // but linked to nothing.
                    if (_EntityType.Equals(Entities.Asset.ToString()))
                    {
                        var asset = realm.Find<Asset>(_EntityCode);
                        asset?.Files.Add(realmFile);
                    }
                    else if (_EntityType.Equals(Entities.Problem.ToString()))
                    {
                        var problem = realm.Find<Problem>(_EntityCode);
                        problem?.Files.Add(realmFile);
                    }
                    else if (_EntityType.Equals(Entities.WorkOrder.ToString()))
                    {
                        var workOrder = realm.Find<WorkOrder>(_EntityCode);
                        workOrder?.Files.Add(realmFile);
                    }

                    // A single commit makes the pending update, the file record and the link
                    // appear together, or not at all if anything above throws.
                    transaction.Commit();
                }

                var timeAfter = DateTime.Now;
                Log.Debug($"SYNC Time = {timeAfter - timeBefore}");
            }
            catch (Exception e)
            {
                Log.Exception(e);
                throw;
            }
        }

        /// <summary>
        /// Fetches every page of file lists for entity type T, then updates the local file records
        /// of matching entities and stamps the work group's last offline sync time. Failures raise
        /// FetchFailed and are not rethrown.
        /// </summary>
        public async Task FetchAllFilesAsyncLimitedBySemaphore<T>(int _PageSize) where T : RealmObject, IExtraDetails
        {
            Log.Debug($"{nameof(SyncManager)} {nameof(FetchAllFilesAsyncLimitedBySemaphore)} for {typeof(T).Name} PageSize-{_PageSize}");
            int fileProgress = 0;
            var type = SyncEntityTypes.unknown;
            var pageSummary = new PageSummary();
            double singleOperationProgressTotal = 0;

            // The branch is chosen by T's class name. An unmatched type keeps the defaults: a
            // fresh PageSummary, type unknown and a progress total of zero.
            if (typeof(T).Name.Equals(Entities.Asset.ToString()))
            {
                pageSummary = AssetPageSummary;
                type = SyncEntityTypes.assetfiles;
                singleOperationProgressTotal = AssetSingleOperationProgressTotal;
            }
            else if (typeof(T).Name.Equals(Entities.Problem.ToString()))
            {
                pageSummary = ProblemPageSummary;
                type = SyncEntityTypes.problemfiles;
                singleOperationProgressTotal = ProblemSingleOperationProgressTotal;
            }
            else if (typeof(T).Name.Equals(Entities.WorkOrder.ToString()))
            {
                pageSummary = WorkOrderPageSummary;
                type = SyncEntityTypes.workorderfiles;
                singleOperationProgressTotal = WorkOrderSingleOperationProgressTotal;
            }

            Log.Info("Fetching all FileDetails for " + typeof(T).Name + ".");
            var timeBefore = DateTime.Now;
            // TotalPages is set to 100 before any progress is added, and CurrentPage is then
            // increased towards that value.
            pageSummary.TotalPages = 100;
            FetchProgress?.Invoke(this, new SyncEventArgs("Fetching files for " + typeof(T).Name, type));
            try
            {
                var filesList = new List<UiFileList>();
                McPageData<UiFileList> files = await GarveviaApi.Instance.GetAllFiles<T>(0, _PageSize, true);

                if (IsSyncCancelRequested)
                    throw new SyncException("Sync Cancel Requested");

                if (files.Data != null)
                    filesList.AddRange(files.Data);

                // A single page adds the whole per-type share at once. With more pages, each page
                // adds the ceiling of its share. For example, a share of 30 over 4 pages gives
                // ceil(7.5) = 8 per page, 32 in total.
                if (files.TotalPages <= 1)
                    pageSummary.CurrentPage += (int)singleOperationProgressTotal;
                else
                {
                    fileProgress = (int)Math.Ceiling(singleOperationProgressTotal / files.TotalPages);
                    pageSummary.CurrentPage += fileProgress;
                }
                FetchProgress?.Invoke(this, new SyncEventArgs("Refreshing " + typeof(T).Name + " Files", type, pageSummary));

                // Pages are zero-based and page 0 was fetched above, so this loop requests pages 1
                // to TotalPages - 1. If there is only one page, fileProgress stays 0.
                for (int i = 1; i < files.TotalPages; i++)
                {
                    var filesNext = await GarveviaApi.Instance.GetAllFiles<T>(i, _PageSize, true);
                    if (IsSyncCancelRequested)
                        throw new SyncException("Sync Cancel Requested");

                    if (filesNext.Data != null)
                    {
                        filesList.AddRange(filesNext.Data);
                    }
                    pageSummary.CurrentPage += fileProgress;
                    FetchProgress?.Invoke(this, new SyncEventArgs("Refreshing " + typeof(T).Name + " Files", type, pageSummary));
                }

                // All pages are held in memory and written only after the last download, so a
                // cancel or failure during paging stores nothing.
                Realm realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
                using (Transaction transaction = realm.BeginWrite())
                {
                    foreach (UiFileList fileList in filesList)
                    {
                        // Lists whose Code has no matching local entity are skipped.
                        T FilesObjectList = realm.Find<T>(fileList.Code);
                        if (FilesObjectList != null)
                        {
                            foreach (UiFileMini uifile in fileList.Files)
                            {
                                var realmFile = realm.Find<FileDetails>(uifile.FileId);
                                // if existing then remove file from its container before setting it to updated file
                                if (realmFile != null)
                                {
                                    // Removing the file before adding it back below keeps each
                                    // file in the entity's list once, instead of appending a
                                    // duplicate on every sync.
                                    if (FilesObjectList.Files.Contains(realmFile))
                                        FilesObjectList.Files.Remove(realmFile);
                                    realmFile.Description = uifile.Description;
                                    realmFile.FileName = uifile.Description;
                                    realmFile.FileSize = uifile.FileSize;
                                }
                                else
                                    realmFile = new FileDetails(uifile);
                                // Add main file
                                realm.Add(realmFile, update: true);
                                // Both new and existing files are attached after the upsert.
                                FilesObjectList.Files.Add(realmFile);
                            }
                        }
                    }
                    // The workgroup is found by ApplicationState.WorkGroupCode, and only the
                    // timestamp for T's entity type is set. An unmatched T changes no timestamp.
                    var workGroup = realm.Find<WorkGroup>(ApplicationState.WorkGroupCode);
                    if (typeof(T).Name.Equals(Entities.Asset.ToString()))
                    {
                        workGroup.OfflineSync.LastAssetsOfflineSync = DateTimeOffset.Now;
                    }
                    else if (typeof(T).Name.Equals(Entities.Problem.ToString()))
                    {
                        workGroup.OfflineSync.LastProblemsOfflineSync = DateTimeOffset.Now;
                    }
                    else if (typeof(T).Name.Equals(Entities.WorkOrder.ToString()))
                    {
                        workGroup.OfflineSync.LastWorkOrdersOfflineSync = DateTimeOffset.Now;
                    }
                    transaction.Commit();
                }
                var timeAfter = DateTime.Now;
                Log.Debug($"SYNC Time = {timeAfter - timeBefore}");
                return;
            }
            catch (Exception e)
            {
                // Uses the same "cancel" text test as the task fetch. The exception is logged but
                // not rethrown, so the awaiting caller sees normal completion.
                FetchFailed?.Invoke(this, e.Message.ToLower().Contains("cancel") ? new SyncEventArgs("Fetch Cancelled!", e, type) : new SyncEventArgs("Fetch Failed!", e, type));
                Log.Exception(e);
                return;
            }
            finally
            {

                // Raised in finally, so listeners get completion after success, cancel or failure
                // alike.
                FetchComplete?.Invoke(this, new SyncEventArgs("Refreshing " + typeof(T).Name + " Files Complete", type));
            }
        }

        #endregion

        #region Upload File

        /// <summary>
        /// Uploads one file and stores the server's record for it locally, pointing at the device
        /// path. It returns true only if the response contains a file whose Description equals
        /// _FileName.
        /// </summary>
        public async Task<bool> SyncUploadFileAsync(string _EntityType, string _EntityCode, string _FilePath, string _FileName)
        {
            Log.Info("Uploading FileDetails for " + _EntityType + " : " + _EntityCode + ". FileDetails Path : " + _FilePath + " FileDetails Name : " + _FileName);
            var timeBefore = DateTime.Now;
            bool uploadSuccessful = false;
            try
            {
                // The cancel flag is not checked here, so an upload always runs to completion or
                // failure.
                var fileList = await GarveviaApi.Instance.UploadFileAsync(_EntityType, _EntityCode, _FilePath, _FileName);
                var fileUploaded = fileList.FirstOrDefault(f => f.Description.Equals(_FileName));
                if (fileUploaded != null)
                    uploadSuccessful = true;

                Realm realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
                using (Transaction transaction = realm.BeginWrite())
                {
                    foreach (UIFile uiFile in fileList)
                    {
                        if (uiFile.Description.Equals(_FileName))
                        {
                            // A local record found by FindLocalFile from the server's name and
                            // code is used, or else a new one. If the found record's FileCode
                            // differs from the server's, it is deleted and rebuilt so the stored
                            // key matches the server. This is how the random placeholder from
                            // SaveOfflineFileInfo gets replaced.
                            var file = FindLocalFile(uiFile.Filename, uiFile.FileCode) ?? new FileDetails(uiFile);
                            if (file.FileCode != uiFile.FileCode)
                            {
                                realm.Remove(file);
                                file = new FileDetails(uiFile);
                            }

                            // The stored file keeps pointing at the device copy and is marked
                            // local, so it can be opened without downloading.
                            file.FileUri = _FilePath;
                            file.IsLocal = true;
                            // Upserted by key, which overwrites a record that already has the
                            // server code.
                            realm.Add(file, update: true);
                        }
                    }
                    transaction.Commit();
                }
                var timeAfter = DateTime.Now;
                Log.Debug($"SYNC Time = {timeAfter - timeBefore}");
                return uploadSuccessful;
            }
            catch (Exception e)
            {
                Log.Exception(e);
                // Upload or write errors are logged and rethrown. Nothing is committed if the
                // exception happens before Commit.
                throw;
            }
            finally
            {
                // Raised even when the upload throws, with the upload entity type.
                FetchComplete?.Invoke(this, new SyncEventArgs("Uploading FileDetails", SyncEntityTypes.upload));
            }
        }

        #endregion
    }
}
