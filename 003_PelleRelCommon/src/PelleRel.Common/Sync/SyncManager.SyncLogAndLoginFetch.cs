/*
 * Counts, lists, exports and prunes the signed-in user's EntityUpdate sync log rows in Realm,
 * merges the server's job list into them, retries or deletes single server jobs, and runs the
 * login bulk fetch. The count and local delete methods all start from GetSyncLogList, which copies
 * the user's rows into a List, and then filter by RequestStatus in memory. Rows that are Pending
 * or FailedToSubmit are treated as still owed to the server: the counts and JSON export include
 * them, and DeleteSyncLogList keeps them. Writes run inside one Realm write transaction that is
 * committed at the end. The server merge passes that open realm to UpdateEntityStatus, so status
 * changes land in the same transaction. BulkLoginFetch sets IsSyncBusy, fetches core data, then
 * leaves the folder fetch to a continuation that clears the busy flags and raises FetchComplete or
 * FetchFailed.
 */
using Android.Content;
using Android.Net;
using PelleRel.Common;
using PelleRel.Common.CustomArgs;
using PelleRel.Common.Diagnostics;
using PelleRel.Common.LocalModel;
using Newtonsoft.Json;
using Realms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using G = GalmeVio.G;
using GalmeVio.UI.Mobile;
using GalmeVio;

namespace PelleRel.Common.Sync
{
    public partial class SyncManager 
    {
        #region Data Manage Methods
        // Access layer between realm db

        #region to check if offline list has everything sent or there is some error or everything is pending
        public virtual int GetTotalPendingSyncRecordCountWithoutOfflineFiles()
        {
            // Counts rows still owed to the server (Pending or FailedToSubmit) but leaves out
            // UploadFile actions, so a queue holding only file uploads reports zero. For example,
            // 3 pending edits, 1 failed edit and 2 pending uploads give 4. Any exception is logged
            // and rethrown, so callers still see the failure.
            Log.Info("Getting total pending sync record count without offline files");
            DateTime startTime = DateTime.Now;

            try
            {
                Realm realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
                var entityUpdates = GetSyncLogList().FindAll(c => 
                        (c.RequestStatus == RequestStatusEnum.Pending || c.RequestStatus == RequestStatusEnum.FailedToSubmit) 
                        && c.PellerelAction != G.PelleRelAction.UploadFile

                    );
                DateTime endTime = DateTime.Now;
                Log.Debug(string.Format("SYNC = {0}", endTime - startTime));

                return entityUpdates.Count();
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                throw;
            }
        }
        #endregion

        #region regular methods
        /// <summary>
        /// Same status filter as the previous count but with UploadFile actions included; with the
        /// example above it returns 6.
        /// </summary>
        public virtual int GetTotalPendingSyncRecordCount()
        {
            Log.Info("Getting total pending sync record count");
            DateTime startTime = DateTime.Now;

            try
            {
                Realm realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
                var entityUpdates = GetSyncLogList().FindAll(c => (c.RequestStatus == RequestStatusEnum.Pending || c.RequestStatus == RequestStatusEnum.FailedToSubmit));

                DateTime endTime = DateTime.Now;
                Log.Debug(string.Format("SYNC = {0}", endTime - startTime));

                return entityUpdates.Count();
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// Counts only Pending rows, so this result plus GetFailedSyncRecordCount equals
        /// GetTotalPendingSyncRecordCount.
        /// </summary>
        public virtual int GetPendingSyncRecordCount()
        {
            Log.Info("Getting pending sync record count");
            DateTime startTime = DateTime.Now;

            try
            {
                Realm realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
                var entityUpdates = GetSyncLogList().FindAll(c => (c.RequestStatus == RequestStatusEnum.Pending ));

                DateTime endTime = DateTime.Now;
                Log.Debug(string.Format("SYNC = {0}", endTime - startTime));

                return entityUpdates.Count();
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// Counts only FailedToSubmit rows; with the example above it returns 1.
        /// </summary>
        public virtual int GetFailedSyncRecordCount()
        {
            Log.Info("Getting failed sync record count");
            DateTime startTime = DateTime.Now;

            try
            {
                Realm realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
                var entityUpdates = GetSyncLogList().FindAll(c => (c.RequestStatus == RequestStatusEnum.FailedToSubmit));

                DateTime endTime = DateTime.Now;
                Log.Debug(string.Format("SYNC = {0}", endTime - startTime));

                return entityUpdates.Count();
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// Counts every row of the current user whatever its status, including rows already
        /// processed.
        /// </summary>
        public virtual int GetSyncRecordCount()
        {
            Log.Info("Getting sync record count");
            DateTime startTime = DateTime.Now;

            try
            {
                var list = GetSyncLogList();
                DateTime endTime = DateTime.Now;
                Log.Debug(string.Format("SYNC = {0}", endTime - startTime));

                return list.Count();
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// Reads every EntityUpdate whose User equals ApplicationState.UserID and copies the
        /// results into a new List, which lets callers use List.FindAll. The items are still
        /// managed Realm objects, which is why the delete methods can pass them straight to
        /// realm.Remove.
        /// </summary>
        public virtual List<EntityUpdate> GetSyncLogList()
        {
            Log.Info("Getting sync log list");
            DateTime startTime = DateTime.Now;
            List<EntityUpdate> updateList = new List<EntityUpdate>();
            
            Realm realm = Realm.GetInstance(Configuration.GetRealmConfiguration());

            // Filtering on User means rows of any other user stored on the same device never
            // appear in these counts or in the local deletions.
            var currentUserEntityUpdates = realm.All<EntityUpdate>().Where(e => e.User.Equals(ApplicationState.UserID));
            updateList.AddRange(currentUserEntityUpdates);
            try
            {
                DateTime endTime = DateTime.Now;
                Log.Debug(string.Format("SYNC = {0}", endTime - startTime));

                return updateList;
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// Converts the current user's Pending and FailedToSubmit rows with ToServerEntityUpdate
        /// and serializes the resulting UiEntityUpdate list as a JSON array. With nothing
        /// outstanding, JsonConvert yields an empty array, "[]".
        /// </summary>
        public virtual string GetSyncLogListServerTypeJson()
        {
            Log.Info("Getting sync log list server type JSON");
            DateTime startTime = DateTime.Now;
            List<UiEntityUpdate> updateList = new List<UiEntityUpdate>();

            Realm realm = Realm.GetInstance(Configuration.GetRealmConfiguration());

            var myEntityUpdates = realm.All<EntityUpdate>().Where(e => e.User.Equals(ApplicationState.UserID)).ToList();

            myEntityUpdates.ToList().FindAll(c => (c.RequestStatus == RequestStatusEnum.Pending || c.RequestStatus == RequestStatusEnum.FailedToSubmit)).ForEach(o => {
                updateList.Add(o.ToServerEntityUpdate());
            });

            try
            {
                DateTime endTime = DateTime.Now;
                Log.Debug(string.Format("SYNC = {0}", endTime - startTime));

                return JsonConvert.SerializeObject(updateList);
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// Fetches the user's jobs from GarveviaApi and merges them into the local log inside one
        /// write transaction. A null or empty response leaves the database untouched.
        /// </summary>
        public async Task ReloadSyncListFromServer()
        {
            var jsonUpdates = await GarveviaApi.Instance.GetAllMyJobs(ApplicationState.UserID);
            if (jsonUpdates != null && jsonUpdates.Any())
            {
                Realm realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
                using (var trans = realm.BeginWrite())
                {
                    Log.Info("Action Go Online deleted all sync log rows");
                    foreach (var o in jsonUpdates)
                    {
                        G.Entities entityType = GalmeVio.HcGlobalTools.GetEntityTypeFromName(o.EntityType);
                        // The action arrives as a name; Enum.Parse throws on a name that is not a
                        // member, which leaves the using block before Commit, so none of the rows
                        // from this call are saved.
                        G.PelleRelAction action = (G.PelleRelAction)Enum.Parse(typeof(G.PelleRelAction), o.PellerelAction);
                        // The server timestamp is parsed together with its offset and converted to
                        // UTC; for example 14:00 at +02:00 is stored as 12:00.
                        DateTime actualDateTime = DateTimeOffset.Parse(o.ActualDateTime).UtcDateTime;
                        string payload = string.Empty;

                        // Items are serialized back into a JSON string for PayLoad; when there are
                        // no items, PayLoad is left empty.
                        if (o.Items != null && o.Items.Any())
                        {
                            payload = JsonConvert.SerializeObject(o.Items);
                        }

                        Log.Info("Action Go Online adding server record: " + o.PhoneCode + " " + o.EntityType + "  " + o.PellerelAction + " " + actualDateTime.ToString() + " " + o.Code);
                        // PhoneCode is the primary key used by Find, so a row that already exists
                        // locally is not replaced. Only a missing row is created, and it carries
                        // the server's Code as ServerJobCode.
                        var existingUpdate = realm.Find<EntityUpdate>(o.PhoneCode);
                        if (existingUpdate == null)
                        {
                            var entityUpdate = new EntityUpdate
                            {
                                ActionCode = o.ActionCode,
                                PhoneCode = o.PhoneCode,
                                EntityCode = o.EntityCode,
                                PellerelAction = action,
                                Entity = entityType,
                                User = o.User,
                                LastError = o.LastError,
                                ActualDateTime = actualDateTime,
                                ProcessedDateTime = o.ProcessedDateTime,
                                PayLoad = payload,
                                ServerJobCode = o.Code
                            };
                           
                            // The second argument lets Add update an existing object with the same
                            // primary key; here Find has just returned null, so the call inserts a
                            // new row.
                            realm.Add(entityUpdate, true);
                        }

                        // The server's status fields are copied into a UiEntityUpdateStatus for
                        // both new and existing rows. UpdateEntityStatus receives the open realm,
                        // so its writes join this transaction.
                        var uistatus = new UiEntityUpdateStatus();
                        uistatus.Code = o.Code;
                        uistatus.EntityType = o.EntityType;
                        uistatus.EntityCode = o.EntityCode;
                        uistatus.UserId = o.User;
                        uistatus.PhoneCode = o.PhoneCode;
                        uistatus.LastError = o.LastError;
                        uistatus.ProcessedDateTime = o.ProcessedDateTime;
                        uistatus.JobStatusCode = o.StatusCode;

                        UpdateEntityStatus(uistatus, realm);

                    }

                    // Commit runs once after the loop, so the server records are merged all
                    // together or not at all.
                    trans.Commit();
                }
            }
        }

        /// <summary>
        /// Removes the user's rows that are neither Pending nor FailedToSubmit and returns their
        /// PhoneCodes. When no row qualifies, no transaction is opened and an empty array is
        /// returned.
        /// </summary>
        public virtual string[] DeleteSyncLogList()
        {
            Log.Info("Deleting sync log list except the ones pending to sync");
            var phoneCodes = new List<string>();
            DateTime startTime = DateTime.Now;

            try
            {
                Realm realm = Realm.GetInstance(Configuration.GetRealmConfiguration());

                var forDeletion = GetSyncLogList().FindAll(c => !(c.RequestStatus == RequestStatusEnum.Pending || c.RequestStatus == RequestStatusEnum.FailedToSubmit));
                if (forDeletion.Any())
                {
                    using (var trans = realm.BeginWrite())
                    {
                        foreach (var f in forDeletion)
                        {
                            // The PhoneCode is read before Remove, because a Realm object can no
                            // longer be accessed once it has been removed.
                            phoneCodes.Add(f.PhoneCode);
                            realm.Remove(f);
                        }

                        trans.Commit();
                    }
                }

                DateTime endTime = DateTime.Now;
                Log.Debug(string.Format("SYNC = {0}", endTime - startTime));

                return phoneCodes.ToArray();
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// Asks the server to reprocess one job by its server job code. It returns true only when
        /// the code is non-empty, the app is online, a response arrives and that response's
        /// JobStatusCode equals "A". In that case the response is applied locally through
        /// UpdateEntityStatus inside a write transaction.
        /// </summary>
        public async Task<bool> RetryServerSyncLogRecordAsync(string _PhoneCode, string _ServerJobCode)
        {
            Log.Info("Retrying a sync log record from server list - no matter what its current status etc");
            string lastErr = "";
            bool isOk = false;

            if (!String.IsNullOrEmpty(_ServerJobCode))
            {
                if (ApplicationState.IsOnline)
                {
                    var r = await GarveviaApi.Instance.PostProcessSingleUserJob(_ServerJobCode);
                    if (r != null)
                    {
                        lastErr = r.LastError;
                        // Checking for null first keeps Equals from throwing when the server omits
                        // the status code. Any other status only logs the server's LastError.
                        if (r.JobStatusCode != null && r.JobStatusCode.Equals("A"))
                        {
                            isOk = true;
                            Realm realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
                            // There is always one result
                            using (var trans = realm.BeginWrite())
                            {
                                UpdateEntityStatus(r, realm);
                                trans.Commit();
                            }
                        }
                        else
                        {
                            Log.Debug("RetryServerSyncLogRecordAsync LastError:  " + lastErr);
                        }
                    }
                    // When online, the method returns here right after the server call. The return
                    // at the end covers an empty job code or offline state, both of which give
                    // false.
                    return isOk;
                }
            }

            return isOk;
        }

        /// <summary>
        /// Asks the server to delete one job. The result is true only when the job code is
        /// non-empty, the app is online and the reply's JobStatusCode equals "D". This method
        /// removes no local row itself.
        /// </summary>
        public async Task<bool> DeleteServerSyncLogRecordAsync(string _PhoneCode, string _ServerJobCode)
        {
            Log.Info("Deleting a sync log record from server list - no matter what its current status etc");
            string lastErr = "";
            bool isOk = false;

            /* Delete online from the server */
            if (!String.IsNullOrEmpty(_ServerJobCode))
            {
                if (ApplicationState.IsOnline)
                {
                    var r = await GarveviaApi.Instance.PostDeleteSingleUserJob(_ServerJobCode);
                    if (r != null)
                    {
                        lastErr = r.LastError;
                        if (r.JobStatusCode != null && r.JobStatusCode.Equals("D"))
                        {
                            isOk = true;
                        }
                        else
                        {
                            Log.Debug("DeleteServerSyncLogRecordAsync LastError:  " + lastErr);
                        }
                    }
                    return isOk;
                }
                else
                {
                    try
                    {
                        Realm realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
                        var sz = GetSyncLogList().FindAll(c => c.PhoneCode.Equals(_PhoneCode));

                    }catch(Exception ex)
                    {
                        Log.Exception(ex);
                    }
                }
            }

            // Offline or with an empty job code, isOk is never set, so the result is false.
            return isOk;
        }
        /// <summary>
        /// Removes the user's row with the given PhoneCode whatever its status, but only when
        /// exactly one row matches. Zero or several matches delete nothing and return an empty
        /// array; otherwise the array holds that single PhoneCode.
        /// </summary>
        public virtual string[] DeleteSyncLogRecord(string _PhoneCode)
        {
            Log.Info("Deleting a sync log record from list - no matter what its status etc");
            var phoneCodes = new List<string>();
            DateTime startTime = DateTime.Now;

            try
            {
                Realm realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
                var forDeletion = GetSyncLogList().FindAll(c => c.PhoneCode.Equals(_PhoneCode));
                if (forDeletion.Count() == 1)
                {
                    using (var trans = realm.BeginWrite())
                    {
                        foreach (var f in forDeletion)
                        {
                            phoneCodes.Add(f.PhoneCode);
                            realm.Remove(f);
                        }

                        trans.Commit();
                    }
                }

                DateTime endTime = DateTime.Now;
                Log.Debug(string.Format("SYNC = {0}", endTime - startTime));

                return phoneCodes.ToArray();
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                throw;
            }
        }
        #endregion
        #endregion

        #region Realm Operations Methods
        /// <summary>
        /// Looks up an object of any Realm type by its primary key, using the realm from
        /// Configuration.GetRealmConfiguration. A missing key makes Find return null rather than
        /// throw.
        /// </summary>
        public virtual T GetRealmObject<T>(string _Code) where T : RealmObject
        {
            Log.Debug("SyncManager GetRealmObject T=T");
            Log.Info("Getting realm object for " + _Code);
            DateTime startTime = DateTime.Now;

            try
            {
                Realm realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
                var result = realm.Find<T>(_Code);
                DateTime endTime = DateTime.Now;
                Log.Debug(string.Format("SYNC = {0}", endTime - startTime));

                return result;
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                throw;
            }
        }
        #endregion

        #region Login Screen Actions
        //This is your bulk fetch, its not implemented to take per entity etc type of fetch
        //For now we dont need it
        public async Task BulkLoginFetch()
        {
            // IsSyncBusy is set before any work starts. It is cleared only in the continuation or
            // in the catch block, not when this method returns normally.
            IsSyncBusy = true;
            Log.Debug("SyncManager BulkLoginFetch");
            Log.Info("Login Bulk Fetch started at " + DateTime.Now.ToString("F"));
            try {

                // Listeners are told the login fetch has begun before any network call, tagged
                // with SyncEntityTypes.loginfetch.
                FetchStarted?.Invoke(this, new SyncEventArgs("Fetching", SyncEntityTypes.loginfetch));

                // fetch all core
                await FetchCoreDataAsync();

                // download user's jobs and process
                var jobs =  GarveviaApi.Instance.PostProcessMyPendingAndErrorJobs(ApplicationState.UserID);

                // Folder data is a lot!
                Log.Info("Login Bulk Fetching all folders and leaves at " + DateTime.Now.ToString("F"));

                // The folder fetch is not awaited, so BulkLoginFetch returns once core data is
                // fetched. Its outcome is reported only through FetchComplete or FetchFailed from
                // this continuation, and the catch below does not see its failures.
                FetchAllFoldersAndLeavesAsyncLimitedBySemaphore().ContinueWith(fetchTask =>
                    {
                        // Both flags are cleared before success or failure is decided, so either
                        // outcome leaves IsSyncBusy and IsLoginSync false.
                        IsSyncBusy = false;
                        IsLoginSync = false;
                        if (fetchTask.IsFaulted || fetchTask.IsCanceled)
                        {
                            // GetBaseException unwraps the AggregateException to its innermost
                            // error. A cancelled task carries no Exception, so ex is null and
                            // nothing is logged.
                            Exception ex = fetchTask.Exception?.GetBaseException();
                            if (ex != null) Log.Exception(ex);
                            // A fault also counts as cancelled when its message contains "cancel"
                            // in any letter case. For example, "The operation was canceled."
                            // produces "Fetch Cancelled!" instead of "Fetch Failed!".
                            bool cancelled = fetchTask.IsCanceled || (ex != null && ex.Message.ToLower().Contains("cancel"));
                            FetchFailed?.Invoke(this,
                                new SyncEventArgs(cancelled ? "Fetch Cancelled!" : "Fetch Failed!", ex,
                                    SyncEntityTypes.loginfetch));
                            return;
                        }
                        FetchComplete?.Invoke(this,
                            new SyncEventArgs("Login Fetch Complete!", SyncEntityTypes.loginfetch));
                    },
                    System.Threading.Tasks.TaskContinuationOptions.None);

            }
            catch (Exception e)
            {
                // Uses the same flag reset and message-based cancel test as the continuation, for
                // errors raised by FetchCoreDataAsync or earlier steps.
                IsSyncBusy = false;
                IsLoginSync = false;
                Log.Exception(e);
                FetchFailed?.Invoke(this,
                    new SyncEventArgs(e.Message.ToLower().Contains("cancel") ? "Fetch Cancelled!" : "Fetch Failed!", e,
                        SyncEntityTypes.loginfetch));
            }

        }
        #endregion
    }
}
