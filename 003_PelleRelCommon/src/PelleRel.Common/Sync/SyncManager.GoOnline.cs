/*
 * Pushes locally queued offline changes to the server and pulls reference data and stock records
 * into the local Realm database. GoOnlineSyncLimitedBySemaphore sends pending entity updates as
 * one batch, then uploads queued files one at a time and marks each successful one processed. It
 * then asks the server to process the user's pending and failed jobs, reporting progress and
 * outcome through the Fetch events. FetchCoreDataAsync writes each entry of a keyed core data
 * table in its own write transaction, and saves StdLists first because the preset class entries
 * depend on them. SaveStock needs an open write transaction on the realm it is given, which
 * FetchMiniStock and FetchMiniStockByBarcode open for it.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GalmeVio;
using Microsoft.AppCenter.Crashes;
using PelleRel.Common.CustomArgs;
using PelleRel.Common.Diagnostics;
using PelleRel.Common.Exceptions;
using PelleRel.Common.LocalModel;
using PelleRel.Common.Utils;
using Newtonsoft.Json;
using Realms;
using static GalmeVio.G;
using GalmeVio.Model;
using Task = System.Threading.Tasks.Task;
using GalmeVio.UI.Mobile;

#endregion

namespace PelleRel.Common.Sync
{
    /// <summary>
    ///     SyncManager
    /// </summary>
    public partial class SyncManager
    {
        /// <summary>
        ///     Select all listing records which are being saved locally using encryption SEED and NOT synced with server.
        ///     To cross check the data is not modified use the RecordHashCode to hash the record from Databse and
        ///     compare it with the stored hash which generated using the _Record.Hash() of the same record.
        ///     Then using the Web Apis sync the records one at a time.
        /// </summary>
        /// <returns></returns>
        public async Task GoOnlineSyncLimitedBySemaphore()
        {
            Log.Debug($"SyncManager GoOnlineSyncLimitedBySemaphore");
            Log.Info($@"Syncing offline operations to server at {DateTime.Now.ToString("F")}");
            try
            {
                // FetchStarted is raised inside the try, while FetchComplete is raised in the
                // finally, so a listener always sees completion, even when the run fails or is
                // cancelled.
                FetchStarted?.Invoke(this, new SyncEventArgs("Syncing offline operations", SyncEntityTypes.upload));

                List<UiEntityUpdateStatus> listApi;
                List<UiEntityUpdate> uiEntityUpdateList = new List<UiEntityUpdate>();
                // Only entries still Pending or FailedToSubmit are picked up, so processed entries
                // are not resent. File uploads are left out here because they go through the
                // separate per-file upload call below.
                List<EntityUpdate> pendingEntityUpdateList = GetSyncLogList().FindAll(c =>
                    (c.RequestStatus == RequestStatusEnum.Pending || c.RequestStatus == RequestStatusEnum.FailedToSubmit) && c.PellerelAction != PelleRelAction.UploadFile);

                if (pendingEntityUpdateList.Any())
                {
                    Log.Info($"Pending Updates. Total - {pendingEntityUpdateList.Count}");
                    // TotalPages counts queued entries, not pages. For example, 12 pending updates
                    // set it to 12, and CurrentPage is later set to the number of statuses the
                    // server returns for the batch.
                    UploadPageSummary.TotalPages = pendingEntityUpdateList.Count;
                    FetchProgress?.Invoke(this, new SyncEventArgs("Syncing offline operations", SyncEntityTypes.upload, UploadPageSummary));
                    uiEntityUpdateList.AddRange(pendingEntityUpdateList.Select(pendingUpdate => pendingUpdate.ToServerEntityUpdate()));

                }

                if (uiEntityUpdateList.Any())
                {
                    // All pending updates go to the server in a single call. The returned statuses
                    // are only used for the progress count here.
                    listApi = await Instance.SyncEntityUpdateAsync(uiEntityUpdateList, true);
                    UploadPageSummary.CurrentPage = listApi.Count;
                    FetchProgress?.Invoke(this, new SyncEventArgs("Syncing offline operations", SyncEntityTypes.upload, UploadPageSummary));
                }


                // The sync log is queried a second time, with the UploadFile condition reversed,
                // to get just the queued file uploads.
                List<EntityUpdate> pendingFiles = GetSyncLogList().FindAll(c =>
                    (c.RequestStatus == RequestStatusEnum.Pending || c.RequestStatus == RequestStatusEnum.FailedToSubmit) && c.PellerelAction == PelleRelAction.UploadFile);

                //upload files
                if (pendingFiles.Any())
                {
                    Log.Info("Syncing offline operation files to server at " + DateTime.Now.ToString("F"));
                    // The file counters are reset on each run so progress starts from zero. For
                    // example, 3 files report 0 of 3, then 1, 2 and 3 of 3 as the loop advances.
                    FileUploadPageSummary.CurrentPage = 0;
                    FileUploadPageSummary.TotalPages = pendingFiles.Count;
                    FileUploadPageSummary.TotalRecords = pendingFiles.Count;
                    Log.Info($"Syncing offline operation. Total files - {pendingFiles.Count}");
                    FetchProgress?.Invoke(this, new SyncEventArgs("Uploading Files", SyncEntityTypes.offlinephotos, FileUploadPageSummary));

                    foreach (var pendingFile in pendingFiles)
                    {
                        // PhoneCode is the key used to find this entry in Realm after the upload,
                        // while EntityCode is passed to the upload call alongside the entity name.
                        var entityCode = pendingFile.PhoneCode;
                        // The payload is a JSON object of string pairs and must hold both the file
                        // path key and the file name key. If either is missing, the indexer throws
                        // and the catch below ends the whole run, leaving later files queued.
                        var fileDetails = JsonConvert.DeserializeObject<Dictionary<string, string>>(pendingFile.PayLoad);

                        var status = await Instance.SyncUploadFileAsync(pendingFile.Entity.ToString(),
                            pendingFile.EntityCode, fileDetails[c_FilePathKey], fileDetails[c_FileNameKey]);

                        Realm realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
                        // Only a successful upload updates the entry. A false status leaves it
                        // Pending or FailedToSubmit so a later run picks it up again, although the
                        // progress counter still advances.
                        if (status)
                        {
                            using Transaction trans = realm.BeginWrite();

                            EntityUpdate entityActionDb = realm.Find<EntityUpdate>(entityCode);
                            if (entityActionDb != null)
                            {
                                // Clearing the payload drops the stored file details once the
                                // upload succeeded, and the Processed status keeps the entry out
                                // of both filters above on later runs.
                                entityActionDb.PayLoad = string.Empty;
                                entityActionDb.RequestStatus = RequestStatusEnum.Processed;
                                // Adding with update set to true writes the changes over the
                                // stored entry with the same primary key.
                                realm.Add(entityActionDb, true);
                            }

                            // The using declaration disposes the transaction at the end of this
                            // block. If anything throws before this commit, disposing it discards
                            // the partial write.
                            trans.Commit();
                        }

                        FileUploadPageSummary.CurrentPage++;
                        FetchProgress?.Invoke(this,
                            new SyncEventArgs("Uploading FileDetails", SyncEntityTypes.offlinephotos,
                                FileUploadPageSummary));
                    }
                }

                Log.Info($"Syncing offline operation. Trying to process pending jobs and errors on server at " +
                         DateTime.Now.ToString("F"));
                // This runs even when nothing was queued locally, so every successful pass also
                // asks the server to handle this user's pending and error jobs.
                List<UiEntityUpdateStatus> processedResult = await GarveviaApi.Instance
                    .PostProcessMyPendingAndErrorJobs(
                        ApplicationState.UserID);

                if (processedResult != null)
                {
                    if (processedResult.Any())
                    {
                        Log.Debug($"{nameof(SyncManager)} {nameof(GoOnlineSyncLimitedBySemaphore)} jobRecords: {processedResult.Count()}");
                        // Only status code E is counted. For example, statuses E, P, E give 2,
                        // which is passed to ServerJobsErrorCount. A null or empty result raises
                        // no event.
                        var count = processedResult.Count(p => p.JobStatusCode.Equals("E"));
                        ServerJobsErrorCount?.Invoke(this, count);
                    }
                }

                Log.Info($"Syncing offline operations finished at {DateTime.Now.ToString("F")}");
            }
            catch (Exception e)
            {
                // Any exception whose message contains cancel, in any letter case, is reported as
                // a cancellation, and everything else as a failure. The exception is then
                // rethrown, so callers must handle it as well.
                FetchFailed?.Invoke(this, e.Message.ToLower().Contains("cancel") ? new SyncEventArgs("Fetch Cancelled!", e, SyncEntityTypes.upload) : new SyncEventArgs("Fetch Failed!", e, SyncEntityTypes.upload));
                Log.Exception(e);
                throw;
            }
            finally
            {
                FetchComplete?.Invoke(this, new SyncEventArgs("Syncing offline operations complete!", SyncEntityTypes.upload));
            }
        }

        /// <summary>
        /// Get all Core Lists Data
        /// </summary>
        /// <returns></returns>
        public virtual async Task FetchCoreDataAsync()
        {
            Log.Debug($"SyncManager FetchCoreDataAsync");
            Log.Info($"Fetching Core Data Started at {DateTime.Now.ToString("F")}");

            try
            {
                FetchProgress?.Invoke(this, new SyncEventArgs("Initialising Core Data!", SyncEntityTypes.unknown));

                // The result maps each core data type name to a JSON value, which is deserialized
                // per key below.
                Hashtable result = await GarveviaApi.Instance.GetCoreData();

                // Cancellation is checked once, after the download. A cancel request throws here
                // before anything is written, and the catch then marks core data as not fetched.
                if(IsSyncCancelRequested)
                {
                    throw new SyncException($"Sync Cancel Requested");
                }

                Realm realm = Realm.GetInstance(Configuration.GetRealmConfiguration());

                if (result != null)
                {
                    bool isStdListSaved = false;
                    bool isFirst = true;
                    // Each key gets its own write transaction. A failure partway through leaves
                    // the keys already handled committed and discards only the current one.
                    foreach (var _Key in result.Keys)
                    {
                        using Transaction trans = realm.BeginWrite();
                        // Hashtable enumeration order is not defined, so StdLists are saved on the
                        // first pass, whichever key comes first. This lets the preset class keys
                        // below rely on them. The StdLists key is saved a second time when its own
                        // turn comes.
                        if(isFirst)
                        {
                            //check if StdLists exist, as we need StdLists to resolve UI references
                            if (result.ContainsKey(CoreDataTypes.StdLists.ToString()))
                            {
                                List<StdListType> stdList =
                                    JsonConvert.DeserializeObject<List<StdListType>>(
                                        result[CoreDataTypes.StdLists.ToString()].ToString());
                                SaveStandardLists(stdList);
                                isStdListSaved = true;
                            }

                            isFirst = false;
                        }

                        // These three checks are independent ifs, and the else-if chain starts at
                        // Shortlists. A key that matches none of the checks just commits an empty
                        // transaction.
                        if (_Key.ToString() == CoreDataTypes.UnitTypes.ToString())
                        {
                            List<UIAssetUnits> unitTypes =
                                JsonConvert.DeserializeObject<List<UIAssetUnits>>(
                                    result[CoreDataTypes.UnitTypes.ToString()].ToString());
                            SaveUnitTypes(unitTypes);
                        }

                        if (_Key.ToString() == CoreDataTypes.ProblemEscalations.ToString())
                        {
                            List<UIEscalation> escalations =
                                JsonConvert.DeserializeObject<List<UIEscalation>>(
                                    result[CoreDataTypes.ProblemEscalations.ToString()].ToString());
                            SaveProblemEscalation(escalations);
                        }

                        if (_Key.ToString() == CoreDataTypes.EscalationStatuses.ToString())
                        {
                            List<UIEscalation> escalations =
                                JsonConvert.DeserializeObject<List<UIEscalation>>(
                                    result[CoreDataTypes.EscalationStatuses.ToString()].ToString());
                            SaveProblemEscalationStatus(escalations);
                        }

                        if (_Key.ToString() == CoreDataTypes.Shortlists.ToString())
                        {
                            List<UIShortListItem> shortLists =
                                JsonConvert.DeserializeObject<List<UIShortListItem>>(
                                    result[CoreDataTypes.Shortlists.ToString()].ToString());
                            SaveShortLists(shortLists);
                        }
                        else if (_Key.ToString() == CoreDataTypes.StdLists.ToString())
                        {
                            List<StdListType> stdList =
                                JsonConvert.DeserializeObject<List<StdListType>>(
                                    result[CoreDataTypes.StdLists.ToString()].ToString());
                            SaveStandardLists(stdList);
                        }
                        else if (_Key.ToString() == CoreDataTypes.UIText.ToString())
                        {
                            UIText uiText = JsonConvert.DeserializeObject<UIText>(
                                result[CoreDataTypes.UIText.ToString()].ToString());
                            // Each label section is saved under its own config type, and only when
                            // it has entries. An empty section leads to no SaveLabels call for
                            // that type.
                            if (uiText != null)
                            {
                                if (uiText.Asset.Any())
                                {
                                    SaveLabels<AssetFieldConfig>(uiText.Asset);
                                }

                                if (uiText.AssetType.Any())
                                {
                                    SaveLabels<AssetTypeFieldConfig>(uiText.AssetType);
                                }

                                if (uiText.CostCentre.Any())
                                {
                                    SaveLabels<CostCentreFieldConfig>(uiText.CostCentre);
                                }

                                if (uiText.Labels.Any())
                                {
                                    SaveLabels<MainMenuLabels>(uiText.Labels);
                                }

                                if (uiText.Location.Any())
                                {
                                    SaveLabels<LocationsFieldConfig>(uiText.Location);
                                }

                                if (uiText.Problem.Any())
                                {
                                    SaveLabels<ProblemFieldConfig>(uiText.Problem);
                                }

                                if (uiText.Product.Any())
                                {
                                    SaveLabels<ProductsFieldConfig>(uiText.Product);
                                }

                                if (uiText.ProblemType.Any())
                                {
                                    SaveLabels<ProblemTypeLabels>(uiText.ProblemType);
                                }

                                if (uiText.WorkOrder.Any())
                                {
                                    SaveLabels<WorkOrderFieldConfig>(uiText.WorkOrder);
                                }

                                if (uiText.Stock.Any())
                                {
                                    SaveLabels<StockTransferFieldConfig>(uiText.Stock);
                                }

                                if (uiText.Supplier.Any())
                                {
                                    SaveLabels<SupplierFieldConfig>(uiText.Supplier);
                                }
                            }
                        }
                        else if (_Key.ToString() == CoreDataTypes.AssetPresetClasses.ToString())
                        {
                            // If the response has no StdLists, this throws. That discards this
                            // key's transaction and aborts the remaining keys, while keys handled
                            // earlier stay committed. The two preset checks below behave the same
                            // way.
                            if (!isStdListSaved)
                            {
                                throw new SyncException($"Sync Cancel Error: StdLists not yet available {CoreDataTypes.AssetPresetClasses.ToString()}");
                            }

                            List<UiPresetClass> presetClassList =
                                JsonConvert.DeserializeObject<List<UiPresetClass>>(result[CoreDataTypes.AssetPresetClasses.ToString()].ToString());
                            this.SavePresetQuestions<AssetPresetClasses>(presetClassList);
                        }
                        else if (_Key.ToString() == CoreDataTypes.ProblemPresetClasses.ToString())
                        {
                            if (!isStdListSaved)
                            {
                                throw new SyncException($"Sync Cancel Error: StdLists not yet available {CoreDataTypes.AssetPresetClasses.ToString()}");
                            }

                            List<UiPresetClass> presetClassList =
                                JsonConvert.DeserializeObject<List<UiPresetClass>>(result[CoreDataTypes.ProblemPresetClasses.ToString()].ToString());
                                SavePresetQuestions<ProblemPresetClasses>(presetClassList);
                        }
                        else if (_Key.ToString() == CoreDataTypes.WorkOrderPresetClasses.ToString())
                        {
                            if (!isStdListSaved)
                            {
                                throw new SyncException($"Sync Cancel Error: StdLists not yet available {CoreDataTypes.AssetPresetClasses.ToString()}");
                            }

                            List<UiPresetClass> presetClassList =
                                JsonConvert.DeserializeObject<List<UiPresetClass>>(result[CoreDataTypes.WorkOrderPresetClasses.ToString()].ToString());
                            this.SavePresetQuestions<WorkOrderPresetClasses>(presetClassList);
                        }
                            
                        trans.Commit();
                    }

                    // The flag is set only when the server returned data and every key was
                    // handled. A null result leaves the flag unchanged, while any exception clears
                    // it in the catch.
                    IsCoreDataFetched = true;
                    // The time of the last core data sync is stored on the current work group. If
                    // that work group is not found locally, no timestamp is written.
                    WorkGroup workGroup = realm.Find<WorkGroup>(ApplicationState.WorkGroupCode);

                    if (workGroup != null)
                    {
                        using (Transaction trans = realm.BeginWrite())
                        {
                            workGroup.OfflineSync.LastCoreDataSync = DateTimeOffset.Now;
                            trans.Commit();
                        }
                    }
                }

                Log.Info($"Fetching Core Data Finished at {DateTime.Now.ToString("F")}");
            }
            catch (Exception ex)
            {
                IsCoreDataFetched = false;
                Log.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// The caller must already hold an open write transaction on _Realm, because the stock and
        /// its items are added to it. A null input returns null without writing.
        /// </summary>
        public virtual Stock SaveStock(UiStockMini _UiStockMini, Realm _Realm)
        {
            Log.Debug($"SyncManager SaveStock");

            if (_UiStockMini == null)
            {
                Log.Debug($"SyncManager SaveStock _UiStockMini is NULL");
                return null;
            }

            Log.Debug($"SyncManager SaveStock {_UiStockMini.Code} - {_UiStockMini.Description}");

            // Product, supplier and stock type are looked up by code among records that are not
            // folders. Any of them that is not found stays null on the stock.
            Stock stock = new Stock(_UiStockMini)
            {
                Product = _Realm.All<Products>().FirstOrDefault(x => x.Code == _UiStockMini.ProductCode && x.IsFolder == false),
                Supplier = _Realm.All<Suppliers>().FirstOrDefault(x => x.Code == _UiStockMini.SupplierCode && x.IsFolder == false),
                StockType = _Realm.All<StockTypes>().FirstOrDefault(x => x.Code == _UiStockMini.StockTypeCode && x.IsFolder == false)
            };

            // Each stock item is saved through the same realm, inside the caller's transaction,
            // before the stock itself is added.
            if (_UiStockMini.StockItems != null)
            {
                foreach (UiStockItemMini _Item in _UiStockMini.StockItems)
                {
                    SaveStockItem(_Item, _Realm);
                }
            }

            // Adding with update set to true overwrites a stored stock with the same primary key,
            // so fetching the same code twice refreshes it instead of failing.
            _Realm.Add(stock, true);

            return stock;
        }

        /// <summary>
        /// Returns the server's mini stock, not the stored Stock. If the server returns null,
        /// SaveStock writes nothing, an empty transaction is committed, and null is returned.
        /// </summary>
        public virtual async Task<UiStockMini> FetchMiniStock(string _Code)
        {
            Log.Info($"Fetching Mini Stock for Code = {_Code}");

            try
            {
                UiStockMini _UiStockMini = await GarveviaApi.Instance.GetMiniStock(_Code);
                Realm realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
                using (Transaction trans = realm.BeginWrite())
                {
                    Stock _Stock = SaveStock(_UiStockMini, realm);
                    trans.Commit();
                }

                return _UiStockMini;
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// Unlike FetchMiniStock, this returns the locally stored Stock and opens a transaction
        /// only when the server found a match. If there is no match, it returns null.
        /// </summary>
        public virtual async Task<Stock> FetchMiniStockByBarcode(string _Barcode)
        {
            Log.Info($"Fetching Mini Stock for Barcode = {_Barcode}");

            try
            {
                UiStockMini _UiStockMini = await GarveviaApi.Instance.GetMiniStockByBarcode(_Barcode);
                if(_UiStockMini != null)
                {
                    Realm realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
                    using (Transaction trans = realm.BeginWrite())
                    {
                        Stock localStock = SaveStock(_UiStockMini, realm);
                        trans.Commit();
                        // The return comes after Commit, so the stock handed back is already
                        // persisted. Leaving the using block then disposes the committed
                        // transaction.
                        return localStock;
                    }
                }

                return null;
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                throw;
            }
        }
    }
}
