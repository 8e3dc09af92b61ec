/*
 * Keeps the on-device Realm store in step with the server and records changes made on the device
 * while offline. The OfflineCreate and OfflineUpdate methods write a UI change straight into Realm
 * inside one write transaction and return the stored object. BulkOfflineFetch drives a full
 * refresh: it clears processed sync logs when online, then requests core data, folders and tasks,
 * then assets, work orders, problems and stock as the user's permissions allow, and ends with
 * barcodes and server-side deletions. Most fetch helpers follow the same steps: API call, cancel
 * check, then one Realm write, with progress reported through FetchProgress, FetchFailed and
 * FetchComplete. The private Save helpers add objects without opening a transaction, so they must
 * run inside a caller's open write.
 */
using G = GalmeVio.G;
using GalmeVio.Model;
using Task = System.Threading.Tasks.Task;
using ProblemEscalation = PelleRel.Common.LocalModel.ProblemEscalation;
using ProblemEscalationStatus = PelleRel.Common.LocalModel.ProblemEscalationStatus;
using GalmeVio.UI.Mobile;
using PelleRel.Common.CustomArgs;
using PelleRel.Common.Diagnostics;
using PelleRel.Common.Exceptions;
using PelleRel.Common.Interfaces;
using PelleRel.Common.LocalModel;
using PelleRel.Common.Utils;
using Realms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace PelleRel.Common.Sync
{
    public partial class SyncManager
    {
        /// <summary>
        /// Builds T through a constructor taking (UiEntityUpdate, Realm), so every T used here
        /// needs that constructor or Activator throws. The add runs in update mode, so an object
        /// whose primary key is already stored is overwritten rather than rejected, and the
        /// committed object is returned.
        /// </summary>
        public T OfflineCreate<T>(UiEntityUpdate _UiEntityUpdate) where T : RealmObject
        {
            T entity = default(T);
            Log.Info("Creating offline entity for " + typeof(T));

            Realm realm = Realm.GetInstance(Configuration.GetRealmConfiguration());

            using (Transaction trn = realm.BeginWrite())
            {
                entity = (T)Activator.CreateInstance(typeof(T), new object[] { _UiEntityUpdate, realm });

                realm.Add(entity, true);

                trn.Commit();
            }

            return entity;
        }

        /// <summary>
        /// Works like the single-type create, plus a companion V built from (PhoneCode, entity,
        /// workGroup) in the same transaction, so both are committed together or, if anything
        /// throws before Commit, neither is. The workgroup is looked up by
        /// ApplicationState.WorkGroupCode; Find returns null when no such workgroup is stored, and
        /// that null is passed to V's constructor as is.
        /// </summary>
        public T OfflineCreate<T, V>(UiEntityUpdate _UiEntityUpdate) where T : RealmObject where V : RealmObject
        {
            T entity = default(T);
            Log.Info("Creating offline entity for " + typeof(T));

            Realm realm = Realm.GetInstance(Configuration.GetRealmConfiguration());

            using (Transaction trn = realm.BeginWrite())
            {
                entity = (T)Activator.CreateInstance(typeof(T), new object[] { _UiEntityUpdate, realm });
                WorkGroup workGroup = realm.Find<WorkGroup>(ApplicationState.WorkGroupCode);
                realm.Add(entity, true);
                realm.Add((V)Activator.CreateInstance(typeof(V), new object[] { _UiEntityUpdate.PhoneCode, entity, workGroup }), true);

                trn.Commit();
            }

            return entity;
        }

        /// <summary>
        /// Locates the stored object, applies the change through IUpdatable.UpdateEntity, upserts
        /// and commits, then looks the object up again with the same key rule and returns it. The
        /// record must already exist: a null from Find reaches UpdateEntity and throws, and leaving
        /// the using block without Commit discards the write.
        /// </summary>
        public T OfflineUpdate<T>(UiEntityUpdate _UiEntityUpdate) where T : RealmObject, IUpdatable
        {
            T entity = default(T);
            Log.Info("Updating offline entity for " + typeof(T));

            Realm realm = Realm.GetInstance(Configuration.GetRealmConfiguration());

            using (Transaction trn = realm.BeginWrite())
            {
                // Key rule: approvals and problem actions are stored under ActionCode, falling
                // back to PhoneCode; asset BOM rows under Items["Code"]; everything else under
                // EntityCode, falling back to PhoneCode. For example, an APPROVAL update with an
                // empty ActionCode and PhoneCode "P1" is looked up as "P1".
                if (_UiEntityUpdate.EntityType == G.Entities.APPROVAL.ToString() || _UiEntityUpdate.EntityType == G.Entities.PROBLEMACTION.ToString())
                    entity = realm.Find<T>(!string.IsNullOrEmpty(_UiEntityUpdate.ActionCode) ? _UiEntityUpdate.ActionCode : _UiEntityUpdate.PhoneCode);
                else if (_UiEntityUpdate.EntityType == G.Entities.ASSETBOM.ToString())
                {
                    _UiEntityUpdate.Items.TryGetValue("Code", out string bomCode);
                    entity = realm.Find<T>(bomCode);
                }
                else if (typeof(T) == typeof(StockItem) && _UiEntityUpdate.Items.TryGetValue("Code", out string stockItemCode))
                    entity = realm.Find<T>(stockItemCode);
                else
                    entity = realm.Find<T>(!string.IsNullOrEmpty(_UiEntityUpdate.EntityCode) ? _UiEntityUpdate.EntityCode : _UiEntityUpdate.PhoneCode);

                // UpdateEntity receives the open Realm, so any related objects it touches are
                // written in this same transaction.
                entity.UpdateEntity(_UiEntityUpdate, realm);

                realm.Add(entity, true);

                trn.Commit();

                // Repeats the key rule from before the update, so both copies must be changed
                // together whenever one changes.
                if (_UiEntityUpdate.EntityType == G.Entities.APPROVAL.ToString() || _UiEntityUpdate.EntityType == G.Entities.PROBLEMACTION.ToString())
                    entity = realm.Find<T>(!string.IsNullOrEmpty(_UiEntityUpdate.ActionCode) ? _UiEntityUpdate.ActionCode : _UiEntityUpdate.PhoneCode);
                else if (_UiEntityUpdate.EntityType == G.Entities.ASSETBOM.ToString())
                {
                    _UiEntityUpdate.Items.TryGetValue("Code", out string bomCode);
                    entity = realm.Find<T>(bomCode);
                }
                else if (typeof(T) == typeof(StockItem) && _UiEntityUpdate.Items.TryGetValue("Code", out string stockItemCode))
                    entity = realm.Find<T>(stockItemCode);
                else
                    entity = realm.Find<T>(!string.IsNullOrEmpty(_UiEntityUpdate.EntityCode) ? _UiEntityUpdate.EntityCode : _UiEntityUpdate.PhoneCode);
            }

            return entity;
        }

        /// <summary>
        /// Removes sync log entries that have a ServerJobCode and no LastError; entries with an
        /// error, or still without a job code, stay in the log.
        /// </summary>
        public void DeleteAllProcessedSyncLogs()
        {
            Log.Debug("SyncManager DeleteAllProcessedSyncLogs ");
            Realm realm = Realm.GetInstance(Configuration.GetRealmConfiguration());

            List<EntityUpdate> cList = GetSyncLogList().FindAll(c => string.IsNullOrEmpty(c.LastError) && !string.IsNullOrEmpty(c.ServerJobCode));

            // No write transaction is opened when nothing qualifies.
            if (cList.Any())
            {
                using (Transaction trn = realm.BeginWrite())
                {
                    foreach (EntityUpdate c in cList)
                    {
                        realm.Remove(c);
                    }

                    trn.Commit();
                }
            }
        }

        /// <summary>
        /// IsSyncBusy is set for the whole run and cleared in finally, and FetchComplete is raised
        /// even after a failure, so listeners see FetchFailed followed by FetchComplete when a step
        /// throws.
        /// </summary>
        public async Task BulkOfflineFetch()
        {
            Log.Debug("SyncManager BulkOfflineFetch ");
            IsSyncBusy = true;
            FetchStarted?.Invoke(this, new SyncEventArgs("Fetching", SyncEntityTypes.offlinefetch));

            // The counters restart at zero because the more-text fetches add to CurrentPage on
            // each page instead of setting it.
            AssetPageSummary.CurrentPage = 0;
            ProblemPageSummary.CurrentPage = 0;
            WorkOrderPageSummary.CurrentPage = 0;

            Log.Info("Offline Bulk Fetch Started at " + DateTime.Now.ToString("F"));

            try
            {
                // Processed logs are cleared only while online; offline, the log is left
                // untouched.
                if (ApplicationState.IsOnline) DeleteAllProcessedSyncLogs();

                Log.Info("Offline Bulk Fetching CoreData at " + DateTime.Now.ToString("F"));
                // Core data, folders and leaves, and tasks are requested before the
                // permission-gated sections below, none of them with await.
                FetchCoreDataAsync();

                Log.Info("Offline Bulk Fetching All Folders and Leaves at " + DateTime.Now.ToString("F"));
                FetchAllFoldersAndLeavesAsyncLimitedBySemaphore();

                Log.Info("Offline Bulk Fetching all tasks at " + DateTime.Now.ToString("F"));
                FetchAllTasksAsyncLimitedBySemaphore();


                Realm realm = Realm.GetInstance(Configuration.GetRealmConfiguration());

                if (ApplicationState.UserSecurity.IsAllowedAssets)
                {
                    Log.Info("Offline Bulk Fetching Asset Units at " + DateTime.Now.ToString("F"));
                    // The asset unit table is emptied in its own committed transaction before
                    // FetchAssetUnitsAsync runs.
                    using (Transaction trn = realm.BeginWrite())
                    {
                        realm.RemoveAll<AssetUnit>();
                        trn.Commit();
                    }
                    FetchAssetUnitsAsync();

                    string lastAssetsOfflineSync = "";
                    // A stored date whose year is 1 is the default date value, meaning no earlier
                    // asset sync was recorded, and the string then stays empty; otherwise it is
                    // formatted as year-month-day with quoted literal dashes, followed by 24-hour
                    // time.
                    if (GetLastAssetsOfflineSyncDate().Year != 1)
                        lastAssetsOfflineSync = GetLastAssetsOfflineSyncDate().ToString("yyyy'-'MM'-'dd HH:mm:ss");

                    // In each section only the mini-list fetch is awaited; the calls after it for
                    // more text, preset answers (once with the last flag false, once true) and
                    // files take the same page size and, where they accept one, the same date.
                    await FetchMiniAssetsListByPagingAsyncLimitedBySemaphore(ApplicationState.UserSecurity.PageSizeAssets, "", lastAssetsOfflineSync);
                    FetchLatestMoreTextByPagingAsyncLimitedBySemaphore<Asset>(ApplicationState.UserSecurity.PageSizeAssets, lastAssetsOfflineSync, true);                    
                    FetchPresetAnswersAsyncLimitedBySemaphore<Asset>(ApplicationState.UserSecurity.PageSizeAssets, lastAssetsOfflineSync, true,false);
                    FetchPresetAnswersAsyncLimitedBySemaphore<Asset>(ApplicationState.UserSecurity.PageSizeAssets, lastAssetsOfflineSync, true,true);                    
                    FetchAllFilesAsyncLimitedBySemaphore<Asset>(ApplicationState.UserSecurity.PageSizeAssets);
                }
                if (ApplicationState.UserSecurity.IsAllowedWorkOrders)
                {
                    Log.Info("Offline Bulk Fetching WorkOrders at " + DateTime.Now.ToString("F"));
                    string lastOfflineSync = "";
                    if (GetLastWorkOrdersOfflineSyncDate().Year != 1)
                        lastOfflineSync = GetLastWorkOrdersOfflineSyncDate().ToString("yyyy'-'MM'-'dd HH:mm:ss");
                    // The work-order section uses one last-sync date for the list, more text,
                    // preset answers and actions alike.
                    await FetchMiniWorkOrdersListByPagingAsyncLimitedBySemaphore(ApplicationState.UserSecurity.PageSizeWorkOrders, "", lastOfflineSync);
                    FetchLatestMoreTextByPagingAsyncLimitedBySemaphore<WorkOrder>(ApplicationState.UserSecurity.PageSizeWorkOrders, lastOfflineSync, true);                   
                    FetchPresetAnswersAsyncLimitedBySemaphore<WorkOrder>(ApplicationState.UserSecurity.PageSizeWorkOrders, lastOfflineSync, true,false);
                    FetchPresetAnswersAsyncLimitedBySemaphore<WorkOrder>(ApplicationState.UserSecurity.PageSizeWorkOrders, lastOfflineSync, true, true);
                    FetchWorkOrderActionsListByPagingAsyncLimitedBySemaphore(ApplicationState.UserSecurity.PageSizeWorkOrders, "", lastOfflineSync);
                    FetchAllFilesAsyncLimitedBySemaphore<WorkOrder>(ApplicationState.UserSecurity.PageSizeWorkOrders);
                }

                if (ApplicationState.UserSecurity.IsAllowedProblems)
                {
                    Log.Info("Offline Bulk Fetching Problems at " + DateTime.Now.ToString("F"));
                    string lastOfflineSync = "";
                    if (GetLastProblemsOfflineSyncDate().Year != 1)
                        lastOfflineSync = GetLastProblemsOfflineSyncDate().ToString("yyyy'-'MM'-'dd HH:mm:ss");
                    // Problems follow the same order as work orders: list first, then more text,
                    // both preset-answer calls, actions and files.
                    await FetchMiniProblemsListByPagingAsyncLimitedBySemaphore(ApplicationState.UserSecurity.PageSizeProblems, "", lastOfflineSync);
                    FetchLatestMoreTextByPagingAsyncLimitedBySemaphore<Problem>(ApplicationState.UserSecurity.PageSizeProblems, lastOfflineSync, true);                   
                    FetchPresetAnswersAsyncLimitedBySemaphore<Problem>(ApplicationState.UserSecurity.PageSizeProblems, lastOfflineSync, true,false);
                    FetchPresetAnswersAsyncLimitedBySemaphore<Problem>(ApplicationState.UserSecurity.PageSizeProblems, lastOfflineSync, true, true);
                    FetchProblemActionsListByPagingAsyncLimitedBySemaphore(ApplicationState.UserSecurity.PageSizeProblems, "", lastOfflineSync);
                    FetchAllFilesAsyncLimitedBySemaphore<Problem>(ApplicationState.UserSecurity.PageSizeProblems);
                }
                // Stock access comes from IsStockAllowed rather than a UserSecurity flag; stock
                // lists and stock items share PageSizeStock and one last-sync date.
                if (Instance.IsStockAllowed())
                {
                    Log.Info("Offline Bulk Fetching Stock at " + DateTime.Now.ToString("F"));
                    string lastStockOfflineSync = "";
                    if (GetLastStockOfflineSyncDate().Year != 1)
                        lastStockOfflineSync = GetLastStockOfflineSyncDate().ToString("yyyy'-'MM'-'dd HH:mm:ss");
                    await FetchMiniStockListByPagingAsyncLimitedBySemaphore(ApplicationState.UserSecurity.PageSizeStock, "", lastStockOfflineSync);
                    FetchMiniStockItemListByPagingAsyncLimitedBySemaphore(ApplicationState.UserSecurity.PageSizeStock, "", lastStockOfflineSync);
                }

                // Barcodes and deletions are fetched for every user, whatever the permission flags
                // above.
                Log.Info("Offline Bulk Fetching All barcodes at " + DateTime.Now.ToString("F"));
                string lastAssetBarcodesOfflineSync = "";
                if (GetLastAssetBarcodesOfflineSyncDate().Year != 1)
                    lastAssetBarcodesOfflineSync = GetLastAssetBarcodesOfflineSyncDate().ToString("yyyy'-'MM'-'dd HH:mm:ss");
                await Instance.FetchAllAssetBarcodeNonSecure(lastAssetBarcodesOfflineSync);
                Log.Info("Offline Bulk Fetching Deleted Entities at " + DateTime.Now.ToString("F"));
                string lastDeletedEntitiesOfflineSync = "";
                if (GetLastDeletedEntitiesOfflineSyncDate().Year != 1)
                    lastDeletedEntitiesOfflineSync = GetLastDeletedEntitiesOfflineSyncDate().ToString("yyyy'-'MM'-'dd HH:mm:ss");
                // This call reports its own failures through FetchFailed and does not rethrow, so
                // the run goes on to the barcode date stamp even when it fails.
                await FetchAllDeletedEntitiesAsyncLimitedBySemaphore(lastDeletedEntitiesOfflineSync, "");

                // A fresh Realm instance is taken after the awaits above, since a Realm instance
                // is bound to the thread that opened it and the continuation may resume on
                // another.
                realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
                WorkGroup workGroup = realm.Find<WorkGroup>(ApplicationState.WorkGroupCode);
                // The barcode sync date is stamped only when the current workgroup is stored, and
                // only after both the barcode and deletion fetches; the deletion date is stamped
                // inside FetchAllDeletedEntitiesAsyncLimitedBySemaphore.
                if (workGroup is object)
                {
                    using (Transaction trn = realm.BeginWrite())
                    {
                        Log.Info("Offline Bulk Fetching Updating Last barcodes offline sync datetime at " + DateTime.Now.ToString("F"));
                        workGroup.OfflineSync.LastAssetBarcodesOfflineSync = DateTimeOffset.Now;
                        trn.Commit();
                    }
                }

                Log.Info("Offline Bulk Fetch Finished at " + DateTime.Now.ToString("F"));
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                // Any message containing "cancel" in any letter case, such as the "Sync Cancel
                // Requested" SyncException thrown by the fetch helpers, is reported as cancelled
                // and all others as failed; the exception is then rethrown.
                FetchFailed?.Invoke(this,
                    ex.Message.ToLower().Contains("cancel") ?
                        new SyncEventArgs("Fetch Cancelled!", ex, SyncEntityTypes.offlinefetch)
                        : new SyncEventArgs("Fetch Failed!", ex, SyncEntityTypes.offlinefetch));
                throw;
            }
            finally
            {
                IsSyncBusy = false;
                FetchComplete?.Invoke(this, new SyncEventArgs("Offline Fetch Complete!", SyncEntityTypes.offlinefetch));
            }
        }

        /// <summary>
        /// Upserts every barcode returned for changes since _LastChangeDate as an HcBarcodeItem,
        /// treating a null response as an empty list. The cancel flag is checked after the network
        /// call and before any write, so a cancelled run stores nothing. It does not record a sync
        /// date itself; BulkOfflineFetch does that after it returns.
        /// </summary>
        public virtual async Task FetchAllAssetBarcodeNonSecure(string _LastChangeDate)
        {
            Log.Info("Fetching All Barcodes. LastChangeDate = " + _LastChangeDate);
            DateTime timeBefore = DateTime.Now;
            try
            {
                FetchProgress?.Invoke(this, new SyncEventArgs("Refreshing Barcodes", SyncEntityTypes.unknown));
                IEnumerable<UIBarcodeList> barcodes = await GarveviaApi.Instance.GetAllHcBarcodeNonSecure(_LastChangeDate);
                if (IsSyncCancelRequested) { throw new SyncException("Sync Cancel Requested"); }
                Realm realm = Realm.GetInstance(Configuration.GetRealmConfiguration());

                using (Transaction trn = realm.BeginWrite())
                {
                    foreach (var dto in barcodes ?? new List<UIBarcodeList>())
                    {
                        realm.Add(new HcBarcodeItem(dto.Code, dto.Barcode, dto.HcType), true);
                    }
                    trn.Commit();
                }

                DateTime timeFetched = DateTime.Now;
                // The logged duration covers both the API call and the write.
                Log.Debug(string.Format("SYNC = {0}", (timeFetched - timeBefore)));
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// Applies server-side deletions reported since _LastChangeDate. For assets, problems and
        /// work orders, both the object and every workgroup link row with the same Code are
        /// removed; stocks lose only the object, and any other type is skipped. Unlike most fetches
        /// here, errors are logged and raised through FetchFailed but not rethrown.
        /// </summary>
        public virtual async Task FetchAllDeletedEntitiesAsyncLimitedBySemaphore(string _LastChangeDate, string _OrderByClause)
        {
            Log.Debug("SyncManager FetchAllDeletedEntitiesAsyncLimitedBySemaphore");
            Log.Info($"Fetching All Deleted Entities. LastChangeDate = {_LastChangeDate} OrderByClause = {_OrderByClause}");
            DateTime timeBefore = DateTime.Now;
            try
            {
                FetchProgress?.Invoke(this, new SyncEventArgs("Refreshing Deleted Entities", SyncEntityTypes.unknown));
                List<ModelData> deletedEntities = await GarveviaApi.Instance.GetAllDeletedEntities(_LastChangeDate, _OrderByClause);
                if (IsSyncCancelRequested) { throw new SyncException("Sync Cancel Requested"); }
                Realm realm = Realm.GetInstance(Configuration.GetRealmConfiguration());

                using (Transaction trn = realm.BeginWrite())
                {
                    foreach (var dto in deletedEntities ?? new List<ModelData>())
                    {
                        // Code is the code of the deleted entity, Description the name of its entity type
                        G.Entities entityType = GalmeVio.HcGlobalTools.GetEntityTypeFromName(dto.Description);
                        // Removals are gathered first and removed after the type branch, so every
                        // type passes through the same null filter.
                        var removals = new List<RealmObject>();
                        if (entityType == G.Entities.Asset)
                        {
                            removals.Add(realm.Find<Asset>(dto.Code));
                            removals.AddRange(realm.All<WorkGroupAsset>().Where(w => w.Code == dto.Code));
                        }
                        else if (entityType == G.Entities.Problem)
                        {
                            removals.Add(realm.Find<Problem>(dto.Code));
                            removals.AddRange(realm.All<WorkGroupProblem>().Where(w => w.Code == dto.Code));
                        }
                        else if (entityType == G.Entities.WorkOrder)
                        {
                            removals.Add(realm.Find<WorkOrder>(dto.Code));
                            removals.AddRange(realm.All<WorkGroupWorkOrder>().Where(w => w.Code == dto.Code));
                        }
                        else if (entityType == G.Entities.Stock)
                            removals.Add(realm.Find<Stock>(dto.Code));
                        // Find returns null for objects not stored locally, and those nulls are
                        // filtered out before Remove.
                        foreach (var entity in removals.Where(e => e is object)) realm.Remove(entity);
                    }

                    // The deletion sync date is set in the same transaction as the removals, so it
                    // is saved only if they commit.
                    WorkGroup workGroup = realm.Find<WorkGroup>(ApplicationState.WorkGroupCode);
                    if (workGroup is object) workGroup.OfflineSync.LastDeletedEntitiesOfflineSync = DateTimeOffset.Now;
                    trn.Commit();
                }

                DateTime timeFetched = DateTime.Now;
                Log.Debug(string.Format("SYNC = {0}", (timeFetched - timeBefore)));
            }
            catch (Exception ex)
            {
                FetchFailed?.Invoke(this,
                    ex.Message.ToLower().Contains("cancel") ?
                        new SyncEventArgs("Fetch Cancelled!", ex, SyncEntityTypes.unknown)
                        : new SyncEventArgs("Fetch Failed!", ex, SyncEntityTypes.unknown));
                Log.Exception(ex);
            }
        }

        /// <summary>
        /// Downloads the long description text for assets, problems or work orders page by page and
        /// writes it onto matching stored entities. The progress counter, event type and progress
        /// budget are chosen by comparing T's class name with the entity names; any other T gets a
        /// detached PageSummary, an unknown type and a budget of zero. Errors are reported through
        /// FetchFailed and swallowed, and FetchComplete is raised in every case.
        /// </summary>
        public virtual async Task FetchLatestMoreTextByPagingAsyncLimitedBySemaphore<T>(int _PageSize, string _LastChangeDate, bool _IsUsingSQL) where T : RealmObject, ISummaryListItem
        {
            Log.Debug("SyncManager FetchLatestMoreTextByPagingAsyncLimitedBySemaphore for " + typeof(T).Name);

            int moreTextProgress = 0;
            SyncEntityTypes type = SyncEntityTypes.unknown;
            PageSummary pageSummary = new PageSummary();
            double singleOperationProgressTotal = 0;
            if (typeof(T).Name.Equals(G.Entities.ASSET.ToString()))
            {
                pageSummary = AssetPageSummary;
                type = SyncEntityTypes.assetmoretext;
                singleOperationProgressTotal = AssetSingleOperationProgressTotal;
            }
            else if (typeof(T).Name.Equals(G.Entities.PROBLEM.ToString()))
            {
                pageSummary = ProblemPageSummary;
                type = SyncEntityTypes.problemmoretext;
                singleOperationProgressTotal = ProblemSingleOperationProgressTotal;
            }
            else if (typeof(T).Name.Equals(G.Entities.WORKORDER.ToString()))
            {
                pageSummary = WorkOrderPageSummary;
                type = SyncEntityTypes.workordermoretext;
                singleOperationProgressTotal = WorkOrderSingleOperationProgressTotal;
            }

            Log.Info($"Fetching More Text date for {typeof(T).Name} By Paging. PageSize = {_PageSize}");
            DateTime timeBefore = DateTime.Now;
            pageSummary.TotalPages = 100; //Total Pages is unknown at this stage, just set it to high number
            try
            {
                List<UiMoreText> moreTextList = new List<UiMoreText>();
                McPageData<UiMoreText> moreTextResult = await GarveviaApi.Instance.GetLatestMoreTextData<T>(0, _PageSize, _LastChangeDate, _IsUsingSQL);
                if (IsSyncCancelRequested) { throw new SyncException("Sync Cancel Requested"); }
                if (moreTextResult.Data is object) moreTextList.AddRange(moreTextResult.Data);
                // A single page adds the whole budget at once; otherwise each page adds
                // ceil(budget / pages). With a budget of 30 over 4 pages each page adds ceil(7.5)
                // = 8, 32 in all; the first page's share is added here and the loop adds the rest.
                if (moreTextResult.TotalPages <= 1)
                    pageSummary.CurrentPage += (int)singleOperationProgressTotal;
                else
                {
                    moreTextProgress = (int)Math.Ceiling(singleOperationProgressTotal / moreTextResult.TotalPages);
                    pageSummary.CurrentPage += moreTextProgress;
                }
                FetchProgress?.Invoke(this, new SyncEventArgs("Refreshing " + typeof(T).Name, type, pageSummary));
                // Page 0 was fetched above, so the loop asks for pages 1 to TotalPages - 1, and
                // does not run when TotalPages is 0 or 1.
                for (int i = 1; i < moreTextResult.TotalPages; i++)
                {
                    McPageData<UiMoreText> moreTextResult1 = await GarveviaApi.Instance.GetLatestMoreTextData<T>(i, _PageSize, _LastChangeDate, _IsUsingSQL);
                    if (IsSyncCancelRequested) { throw new SyncException("Sync Cancel Requested"); }
                    if (moreTextResult1.Data is object) moreTextList.AddRange(moreTextResult1.Data);
                    pageSummary.CurrentPage += moreTextProgress;
                    FetchProgress?.Invoke(this, new SyncEventArgs("Refreshing " + typeof(T).Name, type, pageSummary));
                }
                // All pages are collected before a single write, so a cancellation or failure on
                // any page leaves the stored text unchanged.
                Realm realm = Realm.GetInstance(Configuration.GetRealmConfiguration());

                using (Transaction trn = realm.BeginWrite())
                {
                    foreach (var dto in moreTextList)
                    {
                        // Text for codes not stored locally is dropped; T must also implement
                        // IMoreText, or the cast throws.
                        T entity = realm.Find<T>(dto.Code);
                        if (entity is object) ((IMoreText)entity).MoreText = dto.Description;
                    }
                    trn.Commit();
                }

                DateTime timeFetched = DateTime.Now;
                Log.Debug(string.Format("SYNC = {0}", (timeFetched - timeBefore)));
            }
            catch (Exception ex)
            {
                FetchFailed?.Invoke(this,
                    ex.Message.ToLower().Contains("cancel") ?
                        new SyncEventArgs("Fetch Cancelled!", ex, type)
                        : new SyncEventArgs("Fetch Failed!", ex, type));
                Log.Exception(ex);
            }
            finally
            {
                FetchComplete?.Invoke(this, new SyncEventArgs("Refreshing " + typeof(T).Name + " Complete", type));
            }
        }

        /// <summary>
        /// Fetches all standard lists and saves them in one write transaction; errors are logged
        /// and rethrown to the caller.
        /// </summary>
        public virtual async Task FetchStandardListsAsync()
        {
            Log.Info("Fetching Standard Lists");
            DateTime timeBefore = DateTime.Now;
            try
            {
                FetchProgress?.Invoke(this, new SyncEventArgs("Refreshing Lists", SyncEntityTypes.unknown));
                List<StdListType> standardLists = await GarveviaApi.Instance.GetStandardLists();
                if (IsSyncCancelRequested) { throw new SyncException("Sync Cancel Requested"); }
                Realm realm = Realm.GetInstance(Configuration.GetRealmConfiguration());

                using (Transaction trn = realm.BeginWrite())
                {
                    // SaveStandardLists adds objects without opening a transaction of its own, so
                    // it relies on this open write.
                    SaveStandardLists(standardLists);
                    trn.Commit();
                }

                DateTime timeFetched = DateTime.Now;
                Log.Debug(string.Format("SYNC Page  = {0}", (timeFetched - timeBefore)));
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// Fetches the label texts for _EntityType, keyed by field key, and applies them to the
        /// stored T records in one transaction. There is no cancel check between the API call and
        /// the write, and errors are logged and rethrown.
        /// </summary>
        public virtual async Task FetchLabelsAsync<T>(string _EntityType, string _DisplayText) where T : RealmObject, ILabeller
        {
            Log.Info($"Fetching {_DisplayText} Labels for {_EntityType}");
            DateTime timeBefore = DateTime.Now;
            try
            {
                FetchProgress?.Invoke(this, new SyncEventArgs("Refreshing " + _DisplayText, SyncEntityTypes.unknown));
                Dictionary<string, string> labels = await GarveviaApi.Instance.GetLabels(_EntityType);
                Realm realm = Realm.GetInstance(Configuration.GetRealmConfiguration());

                using (Transaction trn = realm.BeginWrite())
                {
                    SaveLabels<T>(labels);
                    trn.Commit();
                }

                DateTime timeFetched = DateTime.Now;
                Log.Debug(string.Format("SYNC = {0}", (timeFetched - timeBefore)));
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// Upserts each standard list together with its items, and copies items of five known list
        /// codes into their own typed tables. A null argument does nothing, and it must run inside
        /// an open write transaction.
        /// </summary>
        private void SaveStandardLists(List<StdListType> _StandardLists)
        {
            if (_StandardLists is null) return;

            Realm realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
            foreach (var dto in _StandardLists)
            {
                StandardList list = new StandardList(dto);
                foreach (var itemDto in dto.Children)
                {
                    StandardListItem dtoItem = new StandardListItem(itemDto);
                    realm.Add(dtoItem, true);
                    list.StandardListItems.Add(dtoItem);

                    // The lists the list fields choose from: conditions, statuses and priorities, in the order of the standard list
                    int order = list.StandardListItems.Count;
                    // Order is the item's 1-based position in this list so far, so the third
                    // PRIORITY item gets Order 3. Items of list codes other than these five are
                    // stored only as StandardListItem.
                    switch (dto.Code)
                    {
                        case "CONDITION": realm.Add(new Conditions { Code = itemDto.Code, Data = itemDto.Description, Order = order }, true); break;
                        case "ASSETSTATUS": realm.Add(new LocalModel.AssetStatus { Code = itemDto.Code, Data = itemDto.Description, Order = order }, true); break;
                        case "PROBLEMSTATUS": realm.Add(new ProblemStatuses { Code = itemDto.Code, Data = itemDto.Description, Order = order }, true); break;
                        case "WORKORDERSTATUS": realm.Add(new WorkOrderStatuses { Code = itemDto.Code, Data = itemDto.Description, Order = order }, true); break;
                        case "PRIORITY": realm.Add(new Priorities { Code = itemDto.Code, Data = itemDto.Description, Order = order }, true); break;
                    }
                }
                // The list is upserted after its items, which were already added one by one above.
                realm.Add(list, true);
            }
        }

        /// <summary>
        /// Upserts one ProblemEscalation per DTO; null input does nothing, and an open write
        /// transaction from the caller is required.
        /// </summary>
        private void SaveProblemEscalation(List<UIEscalation> _ProblemEscalation)
        {
            if (_ProblemEscalation is null) return;

            Realm realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
            foreach (var dto in _ProblemEscalation)
            {
                realm.Add(new ProblemEscalation(dto), true);
            }
        }

        /// <summary>
        /// Upserts one UnitTypes record per asset unit DTO; null input does nothing, and a caller's
        /// open write transaction is required.
        /// </summary>
        private void SaveUnitTypes(List<UIAssetUnits> _AssetUnits)
        {
            if (_AssetUnits is null) return;

            Realm realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
            foreach (var dto in _AssetUnits)
            {
                realm.Add(new UnitTypes(dto), true);
            }
        }

        /// <summary>
        /// Upserts one ProblemEscalationStatus per DTO, under the same null and transaction rules
        /// as the other Save helpers.
        /// </summary>
        private void SaveProblemEscalationStatus(List<UIEscalation> _ProblemEscalationStatus)
        {
            if (_ProblemEscalationStatus is null) return;

            Realm realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
            foreach (var dto in _ProblemEscalationStatus)
            {
                realm.Add(new ProblemEscalationStatus(dto), true);
            }
        }

        /// <summary>
        /// Overwrites Label only on stored T records whose GarveviaFieldKey appears in _Labels;
        /// records with no key or no match keep their label, and no records are created. It sets
        /// managed properties, so it must run inside an open write transaction.
        /// </summary>
        private void SaveLabels<T>(Dictionary<string, string> _Labels) where T : RealmObject, ILabeller
        {
            if (_Labels is null) return;

            Realm realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
            foreach (T label in realm.All<T>().ToList())
            {
                if (label.GarveviaFieldKey != null && _Labels.TryGetValue(label.GarveviaFieldKey, out string text))
                    label.Label = text;
            }
        }

        /// <summary>
        /// Upserts one WorkOrderStandardActions record per short-list item; null input does
        /// nothing, and a caller's open write transaction is required.
        /// </summary>
        private void SaveShortLists(List<UIShortListItem> _ShortLists)
        {
            if (_ShortLists is null) return;

            Realm realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
            foreach (var dto in _ShortLists)
            {
                realm.Add(new WorkOrderStandardActions(dto), true);
            }
        }

        /// <summary>
        /// Refreshes standard lists first, then preset classes with their questions for assets,
        /// problems and work orders, one after another; an exception from any step stops the steps
        /// after it.
        /// </summary>
        public virtual async Task FetchAllPresetClassQuestionsAndStandardLists()
        {
            await Instance.FetchStandardListsAsync();

            await Instance.FetchAllAssetPresetClassesWithQuestionsAsync();                        
            await Instance.FetchAllProblemPresetClassesWithQuestionsAsync();
            await Instance.FetchAllWorkOrderPresetClassesWithQuestionsAsync();
        }
    }
}
