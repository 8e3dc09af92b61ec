/*
 * Copies server data for work orders, locations and the tree entities (folders and leaves for
 * locations, people, products, cost centres, asset, problem, stock and supplier types) into the
 * local Realm database, and links what it stores to the work group named by
 * ApplicationState.WorkGroupCode. A tree refresh starts in
 * FetchAllFoldersAndLeavesAsyncLimitedBySemaphore, which asks GetAggregate for counts and then
 * runs FetchFoldersWithLeavesAsync for each allowed entity. That method runs the folder and leaf
 * fetches together and then calls LinkFoldersWithLeavesRoutine. Each fetch pulls all its pages
 * first and writes them in one transaction, using SaveTreeItem and LinkTreeItem to reuse records
 * and links already stored. The fetches stop by throwing SyncException once IsSyncCancelRequested
 * is set, report FetchProgress per page and FetchFailed on error, and rethrow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using static GalmeVio.G;
using BRARENEX.MobileBase.Interface;
using GalmeVio.UI.Mobile;
using Java.Lang;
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
        /// <summary>
        /// Save WorkOrder from API to local
        /// </summary>
        /// <param name="_UiWorkOrderMini">UiWorkOrderMini from API</param>
        /// <param name="_Realm">Realm Instance</param>
        public virtual WorkOrder SaveWorkOrder(UiWorkOrderMini _UiWorkOrderMini, Realm _Realm)
        {
            // Realm.Add needs an open write transaction, so callers must run this inside one, as
            // FetchMiniWorkOrder does. The work group is looked up once and used at the end for
            // the order's link; Find returns null when that code is not stored.
            WorkGroup workGroup = _Realm.Find<WorkGroup>(ApplicationState.WorkGroupCode);

            // Location is matched by code among leaves only (IsFolder false), because a folder and
            // a leaf can share a code. Priority and status are looked up by primary key and stay
            // null when the code is not stored locally.
            WorkOrder workOrderMini = new WorkOrder(_UiWorkOrderMini, _Realm)
            {
                Location = _Realm.All<Locations>().FirstOrDefault(x =>
                    x.Code == _UiWorkOrderMini.LocationCode && x.IsFolder == false),
                Priority = _Realm.Find<Priorities>(_UiWorkOrderMini.PriorityCode),
                WorkOrderStatuses = _Realm.Find<WorkOrderStatuses>(_UiWorkOrderMini.StatusCode)
            };

            // Asset data is taken from the local database only when offline; when online, this
            // method sets no AssetSummary.
            if (!string.IsNullOrEmpty(_UiWorkOrderMini.AssetCode))
            {
                Log.Debug($"SyncManager SaveWorkOrder AssetCode=[{_UiWorkOrderMini.AssetCode}]");
                if (!ApplicationState.IsOnline)
                {
                    // A stored AssetSummary is taken first. If the full Asset is also stored, a
                    // summary built from it replaces that one, so the fuller record wins.
                    workOrderMini.AssetSummary = _Realm.Find<AssetSummary>(_UiWorkOrderMini.AssetCode);

                    Asset asset = _Realm.Find<Asset>(_UiWorkOrderMini.AssetCode);
                    if (asset != null)
                    {
                        workOrderMini.AssetSummary = new AssetSummary(asset);
                    }
                }

            }


            // Each preset answer is built with false here and with true for the global presets
            // below. It is put into the order's list and also added with update true, so a stored
            // record with the same primary key is overwritten rather than duplicated.
            foreach (UiPresetAnswerMiniData preset in _UiWorkOrderMini.Presets)
            {
                PresetAnswer presetAnswer = new PresetAnswer(preset, false);
                workOrderMini.PresetAnswers.Add(presetAnswer);
                _Realm.Add(presetAnswer, true);
            }

            foreach (UiPresetAnswerMiniData preset in _UiWorkOrderMini.GlobalPresets)
            {
                PresetAnswer presetAnswer = new PresetAnswer(preset, true);
                workOrderMini.GlobalPresetAnswers.Add(presetAnswer);
                _Realm.Add(presetAnswer, true);
            }

            // Actions follow the same pattern as the preset answers: each is added to the order
            // and upserted on its own.
            foreach (UiActionsMini action in _UiWorkOrderMini.Actions)
            {
                WorkOrderActions workOrderActions = new WorkOrderActions(action);
                workOrderMini.Actions.Add(workOrderActions);
                _Realm.Add(workOrderActions, true);
            }

            // FindLocalFile is asked first, by description and file id. A file it returns is
            // reused; otherwise a new FileDetails is built from the API data. Either one is then
            // upserted.
            foreach (UiFileMini file in _UiWorkOrderMini.Files)
            {
                FileDetails fileDetail = FindLocalFile(file.Description, file.FileId) ??
                                         new FileDetails(file);

                workOrderMini.Files.Add(fileDetail);
                _Realm.Add(fileDetail, true);
            }

            // The order is added after its child lists are filled, with update true, so saving the
            // same order again replaces the stored one with that primary key instead of failing.
            _Realm.Add(workOrderMini, true);

            // A work-group link is created only when none exists for this code and work group, so
            // saving one order repeatedly never adds a second link.
            var workGroupWorkOrder = _Realm.All<WorkGroupWorkOrder>().FirstOrDefault(w =>
                w.Code == workOrderMini.Code && w.WorkGroup == workGroup);

            if (workGroupWorkOrder == null)
            {
                _Realm.Add(new WorkGroupWorkOrder(workOrderMini.Code, workOrderMini, workGroup), true);
            }

            return workOrderMini;
        }

        /// <summary>
        /// Fetch Task for getting mini WorkOrder for (Code).
        /// Store in local Database
        /// </summary>
        /// <param name="_Code">Work Order Code</param>
        public virtual async Task<WorkOrder> FetchMiniWorkOrder(string _Code)
        {
            Log.Info($"Fetching Mini WorkOrder for Code = {_Code}");
            try
            {
                // The network call finishes before the Realm instance and the write transaction
                // are opened, so no transaction is held across the await.
                var miniWorkOrderResponse = await GarveviaApi.Instance.GetMiniWorkOrder(_Code);
                Realm localDB = Realm.GetInstance(Configuration.GetRealmConfiguration());
                using (Transaction localTransaction = localDB.BeginWrite())
                {
                    // If SaveWorkOrder throws, the using block disposes the transaction without
                    // Commit, and nothing from this order is written.
                    WorkOrder miniWorkOrder = SaveWorkOrder(miniWorkOrderResponse, localDB);
                    localTransaction.Commit();
                    return miniWorkOrder;
                }
            }
            catch (System.Exception e)
            {
                Log.Exception(e);
                // The exception is logged and rethrown unchanged, so callers still see the
                // failure.
                throw;
            }
        }

        /// <summary>
        /// Sets the four completion flags kept for locations, people, cost centres and products to
        /// one value. The other tree entities have no flag here.
        /// </summary>
        public void SetTreeFlags(bool _Flag)
        {
            IsLocationsComplete= _Flag;
            IsPeopleComplete= _Flag;
            IsCostCentresComplete= _Flag;
            IsProductsComplete= _Flag;

        }
        /// <summary>
        /// This only turns flags on. A false flag becomes true when the user may not use that tree,
        /// so a tree the user cannot fetch counts as complete, and a true flag is never cleared.
        /// Example: with IsAllowedPeople false and IsPeopleComplete false, IsPeopleComplete becomes
        /// true.
        /// </summary>
        public void SetDefaultTreeFlags()
        {
            if (!IsLocationsComplete)
                IsLocationsComplete = !ApplicationState.UserSecurity.IsAllowedLocations;

            if (!IsPeopleComplete)
                IsPeopleComplete = !ApplicationState.UserSecurity.IsAllowedPeople;

            if (!IsCostCentresComplete)
                IsCostCentresComplete = !ApplicationState.UserSecurity.IsAllowedCostCentres;

            if (!IsProductsComplete)
                IsProductsComplete = !ApplicationState.UserSecurity.IsAllowedProduct;
        }

        /// <summary>
        /// Calculate the Total number of pages based on PageSize, for Folders.
        /// </summary>
        /// <param name="_Count">Total Number of Folders</param>
        /// <returns>Total Number of Pages</returns>
        public int CalculateTotalPagesFolders(int _Count)
        {
            // The division is done in doubles and rounded up, so a partial last page still counts.
            // For example, 250 folders at a page size of 100 give 2.5, which becomes 3 pages. A
            // count of 0 gives 0 pages, and the fetch loop then requests nothing.
            double total = (double)_Count / (double)ApplicationState.UserSecurity.PageSizeFolders;
            return (int)System.Math.Ceiling(total);
        }

        /// <summary>
        /// Calculate the Total number of Pages based on Page Size, for FolderLeaves.
        /// </summary>
        /// <param name="_Count">Total Number of FolderLeaves</param>
        /// <returns>Total Number of Pages</returns>
        public int CalculateTotalPagesFolderLeaves(int _Count)
        {
            // This uses the same rounding with the leaf page size. For example, 1001 leaves at 500
            // per page give 2.002, which becomes 3 pages.
            double total = (double)_Count / (double)ApplicationState.UserSecurity.PageSizeFolderLeaves;
            return (int)System.Math.Ceiling(total);
        }

        /// <summary>
        /// Fetch Folders and their leaves for corresponding Entity combined with LastChangeDate.
        /// </summary>
        /// <param name="_Entity">Tree Entity to fetch from</param>
        /// <param name="_LastChangeDate">Last Change Date</param>
        /// <param name="_DisplayText">Display Text</param>
        /// <param name="_TotalFoldersCount">Total Folders Count</param>
        /// <param name="_TotalFolderLeavesCount">Total FolderLeaves Count</param>
        public virtual async Task FetchFoldersWithLeavesAsync(string _Entity, string _LastChangeDate, string _DisplayText, int _TotalFoldersCount, int _TotalFolderLeavesCount)
        {
            Log.Info($"Fetching Folders with Leaves from Last Change Date = {_LastChangeDate} for Entity = {_Entity}");
            try
            {
                // The check runs before anything starts, so a cancel requested earlier skips both
                // fetches. The message contains "Cancel", which the catch below reports as
                // cancelled.
                if (IsSyncCancelRequested)
                {
                    throw new SyncException("Sync Cancel Requested");
                }

                // Leaves and folders are fetched at the same time. The continuation awaits the
                // combined task first, so a failure in either fetch is rethrown and linking is
                // skipped. Linking runs only after both have committed. Unwrap makes the outer
                // await also wait for the linking step.
                await Task.WhenAll(new[] {
                                        FetchLeavesAsync
                                        (
                                        _Entity,
                                        _LastChangeDate,
                                        _DisplayText,
                                        _TotalFolderLeavesCount
                                        ),
                                        FetchFoldersAsync
                                        (
                                        _Entity,
                                        _LastChangeDate,
                                        _DisplayText,
                                        _TotalFoldersCount
                                        )
                                    }
                ).ContinueWith(async a =>
                {
                    await a;
                    await LinkFoldersWithLeavesRoutine(_Entity);
                }).Unwrap();


            }
            catch (System.Exception exception)
            {
                // ToLower makes the "cancel" test case-insensitive: a cancel SyncException raises
                // "Fetch Cancelled!" and anything else raises "Fetch Failed!". The two inner
                // fetches raise FetchFailed in their own catch blocks, so a failure there is
                // reported twice: once by that fetch and once here.
                FetchFailed?.Invoke(this,
                    exception.Message.ToLower().Contains("cancel")
                        ? new SyncEventArgs("Fetch Cancelled!", exception, SyncEntityTypes.foldersandleaves)
                        : new SyncEventArgs("Fetch Failed!", exception, SyncEntityTypes.foldersandleaves));

                Log.Exception(exception);
                throw;
            }
        }

        /// <summary>
        /// Fetch the Folders of the Entity page by page and store them in LocalDB.
        /// </summary>
        /// <param name="_Entity">Tree Entity to fetch from</param>
        /// <param name="_LastChangeDate">Last Change Date</param>
        /// <param name="_DisplayText">Display Text</param>
        /// <param name="_TotalFoldersCount">Total Folders Count</param>
        public virtual async Task FetchFoldersAsync(string _Entity, string _LastChangeDate, string _DisplayText, int _TotalFoldersCount)
        {
            Log.Info($"Fetching Folders from Last Change Date = {_LastChangeDate} for Entity = {_Entity}");
            try
            {
                // When the total is 0 the loop does not run, and the transaction below commits
                // with nothing added.
                int totalPages = CalculateTotalPagesFolders(_TotalFoldersCount);
                List<UIFolder> folders = new List<UIFolder>();
                // Pages are requested zero-based, while progress reports page + 1, so the last
                // report shows totalPages of totalPages.
                for (int page = 0; page < totalPages; page++)
                {
                    McPageData<UIFolder> folderPage = await GarveviaApi.Instance.GetFoldersByPaging(_Entity, page, ApplicationState.UserSecurity.PageSizeFolders, _LastChangeDate);
                    // Cancel is checked after each page returns, so at most the page already in
                    // flight is fetched before stopping. Nothing has been written yet, because
                    // writing happens only after the loop.
                    if (IsSyncCancelRequested)
                    {
                        throw new SyncException("Sync Cancel Requested");
                    }
                    // A null page or a page with null data adds nothing, but progress is still
                    // reported for it.
                    if (folderPage?.Data != null)
                    {
                        folders.AddRange(folderPage.Data);
                    }
                    FetchProgress?.Invoke(this, new SyncEventArgs($"Refreshing {_DisplayText} Folders", SyncEntityTypes.foldersandleaves,
                        new PageSummary { CurrentPage = page + 1, TotalPages = totalPages, TotalRecords = _TotalFoldersCount }));
                }

                // All pages are gathered first and written in one transaction, which keeps the
                // network awaits outside the write transaction. An exception while saving leaves
                // the transaction uncommitted, so no partial set of folders is stored.
                Realm localDB = Realm.GetInstance(Configuration.GetRealmConfiguration());
                using (Transaction localTransaction = localDB.BeginWrite())
                {
                    WorkGroup workGroup = localDB.Find<WorkGroup>(ApplicationState.WorkGroupCode);
                    // The entity name selects the local model and its work-group link type. Stock
                    // types are stored without any work-group link, and a name that matches no
                    // branch stores nothing. An item already stored with the same code and folder
                    // flag is reused as it is, so its fields are not updated from this data.
                    foreach (UIFolder folder in folders)
                    {
                        if (_Entity == Entities.Locations.ToString())
                            LinkTreeItem<WorkGroupLocation>(SaveTreeItem(new Locations(folder), localDB), localDB, workGroup);
                        else if (_Entity == Entities.People.ToString())
                            LinkTreeItem<WorkGroupPerson>(SaveTreeItem(new People(folder), localDB), localDB, workGroup);
                        else if (_Entity == Entities.Product.ToString())
                            LinkTreeItem<WorkGroupProduct>(SaveTreeItem(new Products(folder), localDB), localDB, workGroup);
                        else if (_Entity == Entities.CostCentre.ToString())
                            LinkTreeItem<WorkGroupCostCentre>(SaveTreeItem(new CostCentres(folder), localDB), localDB, workGroup);
                        else if (_Entity == Entities.AssetType.ToString())
                            LinkTreeItem<WorkGroupAssetType>(SaveTreeItem(new AssetTypes(folder), localDB), localDB, workGroup);
                        else if (_Entity == Entities.ProblemType.ToString())
                            LinkTreeItem<WorkGroupProblemType>(SaveTreeItem(new ProblemTypes(folder), localDB), localDB, workGroup);
                        else if (_Entity == Entities.StockItemType.ToString())
                            SaveTreeItem(new StockTypes(folder), localDB);
                        else if (_Entity == Entities.SupplierType.ToString())
                            LinkTreeItem<WorkGroupSupplier>(SaveTreeItem(new Suppliers(folder), localDB), localDB, workGroup);
                    }
                    localTransaction.Commit();
                }
            }
            catch (System.Exception exception)
            {
                FetchFailed?.Invoke(this,
                    exception.Message.ToLower().Contains("cancel")
                        ? new SyncEventArgs("Fetch Cancelled!", exception, SyncEntityTypes.foldersandleaves)
                        : new SyncEventArgs("Fetch Failed!", exception, SyncEntityTypes.foldersandleaves));

                Log.Exception(exception);
                throw;
            }
        }

        /// <summary>
        /// Fetch the Leaves of the Entity page by page and store them in LocalDB with the Work Group they belong to.
        /// </summary>
        /// <param name="_Entity">Tree Entity to fetch from</param>
        /// <param name="_LastChangeDate">Last Change Date</param>
        /// <param name="_DisplayText">Display Text</param>
        /// <param name="_TotalFolderLeavesCount">Total FolderLeaves Count</param>
        public virtual async Task FetchLeavesAsync(string _Entity, string _LastChangeDate, string _DisplayText, int _TotalFolderLeavesCount)
        {
            Log.Info($"Fetching Leaves from Last Change Date = {_LastChangeDate} for Entity = {_Entity}");
            try
            {
                // Uses the leaf page size, which is set separately from the folder page size, both
                // for the page count and for each request.
                int totalPages = CalculateTotalPagesFolderLeaves(_TotalFolderLeavesCount);
                List<UIFolderLeaf> leaves = new List<UIFolderLeaf>();
                for (int page = 0; page < totalPages; page++)
                {
                    McPageData<UIFolderLeaf> leafPage = await GarveviaApi.Instance.GetLeavesByPaging(_Entity, page, ApplicationState.UserSecurity.PageSizeFolderLeaves, _LastChangeDate);
                    if (IsSyncCancelRequested)
                    {
                        throw new SyncException("Sync Cancel Requested");
                    }
                    if (leafPage?.Data != null)
                    {
                        leaves.AddRange(leafPage.Data);
                    }
                    FetchProgress?.Invoke(this, new SyncEventArgs($"Refreshing {_DisplayText}", SyncEntityTypes.foldersandleaves,
                        new PageSummary { CurrentPage = page + 1, TotalPages = totalPages, TotalRecords = _TotalFolderLeavesCount }));
                }

                // As with folders, the write happens only after every page is in memory, and it
                // uses a transaction of its own. Realm runs one write transaction at a time, so
                // this commit and the folder fetch's commit follow one another.
                Realm localDB = Realm.GetInstance(Configuration.GetRealmConfiguration());
                using (Transaction localTransaction = localDB.BeginWrite())
                {
                    WorkGroup workGroup = localDB.Find<WorkGroup>(ApplicationState.WorkGroupCode);
                    // Uses the same dispatch as the folder fetch but builds each model from a
                    // leaf. Stock types again get no link, and unmatched names store nothing.
                    foreach (UIFolderLeaf leaf in leaves)
                    {
                        if (_Entity == Entities.Locations.ToString())
                            LinkTreeItem<WorkGroupLocation>(SaveTreeItem(new Locations(leaf), localDB), localDB, workGroup);
                        else if (_Entity == Entities.People.ToString())
                            LinkTreeItem<WorkGroupPerson>(SaveTreeItem(new People(leaf), localDB), localDB, workGroup);
                        else if (_Entity == Entities.Product.ToString())
                            LinkTreeItem<WorkGroupProduct>(SaveTreeItem(new Products(leaf), localDB), localDB, workGroup);
                        else if (_Entity == Entities.CostCentre.ToString())
                            LinkTreeItem<WorkGroupCostCentre>(SaveTreeItem(new CostCentres(leaf), localDB), localDB, workGroup);
                        else if (_Entity == Entities.AssetType.ToString())
                            LinkTreeItem<WorkGroupAssetType>(SaveTreeItem(new AssetTypes(leaf), localDB), localDB, workGroup);
                        else if (_Entity == Entities.ProblemType.ToString())
                            LinkTreeItem<WorkGroupProblemType>(SaveTreeItem(new ProblemTypes(leaf), localDB), localDB, workGroup);
                        else if (_Entity == Entities.StockItemType.ToString())
                            SaveTreeItem(new StockTypes(leaf), localDB);
                        else if (_Entity == Entities.SupplierType.ToString())
                            LinkTreeItem<WorkGroupSupplier>(SaveTreeItem(new Suppliers(leaf), localDB), localDB, workGroup);
                    }
                    localTransaction.Commit();
                }
            }
            catch (System.Exception exception)
            {
                FetchFailed?.Invoke(this,
                    exception.Message.ToLower().Contains("cancel")
                        ? new SyncEventArgs("Fetch Cancelled!", exception, SyncEntityTypes.foldersandleaves)
                        : new SyncEventArgs("Fetch Failed!", exception, SyncEntityTypes.foldersandleaves));

                Log.Exception(exception);
                throw;
            }
        }

        /// <summary>
        /// Store a Folder or a Leaf of a tree, unless LocalDB holds it already.
        /// </summary>
        /// <param name="_Item">Folder or Leaf from API</param>
        /// <param name="_Realm">Realm Instance</param>
        /// <returns>The stored Folder or Leaf</returns>
        private T SaveTreeItem<T>(T _Item, Realm _Realm) where T : RealmObject, ISelectableEntity
        {
            // AsEnumerable makes the match run in memory, reading every stored T. A match needs
            // both Code and IsFolder to be equal, so a folder and a leaf with the same code are
            // kept as two records.
            T stored = _Realm.All<T>().AsEnumerable().FirstOrDefault(x => x.Code == _Item.Code && x.IsFolder == _Item.IsFolder);
            // An existing record is returned unchanged; otherwise the new item is added with
            // update true and the managed object that Add returns is used. Either way the caller
            // gets an object from the database to link.
            return stored ?? _Realm.Add(_Item, true);
        }

        /// <summary>
        /// Link a stored Folder or Leaf of a tree to the Work Group, unless LocalDB holds the link already.
        /// </summary>
        /// <param name="_Item">Stored Folder or Leaf</param>
        /// <param name="_Realm">Realm Instance</param>
        /// <param name="_WorkGroup">Work Group of the user</param>
        private void LinkTreeItem<V>(ISelectableEntity _Item, Realm _Realm, WorkGroup _WorkGroup) where V : RealmObject
        {
            // V is read through dynamic, so it must expose Code and WorkGroup properties.
            // Activator needs a public constructor taking the code, the item and the work group,
            // or this throws at run time. The existence check scans every stored V in memory and
            // matches on both code and work group, so repeated runs add no second link.
            if (!_Realm.All<V>().AsEnumerable().Any(w => ((dynamic)w).Code == _Item.Code && ((dynamic)w).WorkGroup == _WorkGroup))
                _Realm.Add((V)Activator.CreateInstance(typeof(V), _Item.Code, _Item, _WorkGroup), true);
        }

        /// <summary>
        /// Fetch all Folders and their leaves for corresponding Entity combined with LastChangeDate for looking up updates.
        /// </summary>
        public virtual async Task FetchAllFoldersAndLeavesAsyncLimitedBySemaphore()
        {
            Log.Debug($"SyncManager FetchAllFoldersAndLeavesAsyncLimitedBySemaphore");
            
            // A stored date with year 1, the year of DateTimeOffset.MinValue and of
            // default(DateTimeOffset), counts as no earlier tree sync. In that case lastTreeSync
            // stays empty and the tree flags are left unchanged.
            DateTimeOffset dateticks = GetLastTreeSyncDate();

            string lastTreeSync = "";

            if (dateticks.Year != 1)
            {
                // After an earlier sync, all four tracked flags are set true and only changes
                // since that moment are requested. The date is read again and formatted as
                // year-month-day with a 24-hour time.
                SetTreeFlags(true);
                lastTreeSync = GetLastTreeSyncDate().ToString("yyyy'-'MM'-'dd HH:mm:ss");
            }


            Realm localDB = Realm.GetInstance(Configuration.GetRealmConfiguration());
            List<Task> tasks = new List<Task>();

            // The continuation only fills tasks. Because it is awaited before Task.WhenAll below,
            // the list is complete by the time it is awaited. For each entity, _Result.Result
            // gives the folder count under the "...Folders" name and the leaf count under the
            // plain entity name.
            await GarveviaApi.Instance.GetAggregate(lastTreeSync, true).ContinueWith(_Result =>
            {
                if (ApplicationState.UserSecurity.IsAllowedLocations)
                {
                    tasks.Add(FetchFoldersWithLeavesAsync
                    (

                        Entities.Locations.ToString(), lastTreeSync,
                        "Locations", _Result.Result[Entities.LocationFolders.ToString()],
                        _Result.Result[Entities.Locations.ToString()])
                    );


                }

                if (ApplicationState.UserSecurity.IsAllowedPeople)
                {

                    tasks.Add(FetchFoldersWithLeavesAsync
                    (
                        Entities.People.ToString(), lastTreeSync,
                        "People", _Result.Result[Entities.PeopleFolders.ToString()],
                        _Result.Result[Entities.People.ToString()])
                    );

                }

                if (ApplicationState.UserSecurity.IsAllowedProduct)
                {
                    tasks.Add(FetchFoldersWithLeavesAsync
                    (
                        Entities.Product.ToString(), lastTreeSync,
                        "Products", _Result.Result[Entities.ProductFolders.ToString()],
                        _Result.Result[Entities.Product.ToString()])
                    );
                }

                if (ApplicationState.UserSecurity.IsAllowedCostCentres)
                {

                    tasks.Add(FetchFoldersWithLeavesAsync
                    (
                        Entities.CostCentre.ToString(), lastTreeSync,
                        "Cost Centres", _Result.Result[Entities.CostCentreFolders.ToString()],
                        _Result.Result[Entities.CostCentre.ToString()])
                    );
                }

                if (ApplicationState.UserSecurity.IsAllowedAssets)
                {
                    tasks.Add(FetchFoldersWithLeavesAsync
                    (
                        Entities.AssetType.ToString(), lastTreeSync,
                        "Asset Types", _Result.Result[Entities.AssetTypeFolders.ToString()],
                        _Result.Result[Entities.AssetType.ToString()])
                    );
                }

                if (ApplicationState.UserSecurity.IsAllowedProblems)
                {
                    tasks.Add(FetchFoldersWithLeavesAsync
                    (
                        Entities.ProblemType.ToString(), lastTreeSync,
                        "Problem Types", _Result.Result[Entities.ProblemTypeFolders.ToString()],
                        _Result.Result[Entities.ProblemType.ToString()])
                    );
                }

                // Stock permission comes from Instance.IsStockAllowed() rather than from a
                // UserSecurity flag.
                if (Instance.IsStockAllowed())
                {
                    tasks.Add(FetchFoldersWithLeavesAsync
                    (
                        Entities.StockItemType.ToString(), lastTreeSync,
                        "Stock Types", _Result.Result[Entities.StockTypeFolders.ToString()],
                        _Result.Result[Entities.StockItemType.ToString()])
                    );
                }

                if (ApplicationState.UserSecurity.IsAllowedSupplier)
                {
                    tasks.Add(FetchFoldersWithLeavesAsync
                    (
                        Entities.SupplierType.ToString(), lastTreeSync,
                        "Supplier", _Result.Result[Entities.SupplierTypeFolders.ToString()],
                        _Result.Result[Entities.SupplierType.ToString()])
                    );
                }
            });

            try
            {
                // Waits for every entity fetch that was started. Each fetch commits its own
                // transactions, so entities that finished stay stored even when another fails and
                // this rethrows.
                await Task.WhenAll(tasks);

                // The sync date advances only when every fetch succeeded and no cancel was
                // requested. After a failure the exception skips this block, and after a late
                // cancel the check does, so the stored date stays as it was.
                if (!IsSyncCancelRequested)
                {
                    localDB = Realm.GetInstance(Configuration.GetRealmConfiguration());
                    WorkGroup workGroup = localDB.Find<WorkGroup>(ApplicationState.WorkGroupCode);

                    // When the work group is not stored locally, no date is written.
                    if (workGroup != null)
                    {
                        using (Transaction workGroupTransaction = localDB.BeginWrite())
                        {

                            // The current local time is recorded in the work group's offline sync
                            // data and committed in a transaction of its own.
                            workGroup.OfflineSync.LastTreeSync = DateTimeOffset.Now;
                            workGroupTransaction.Commit();
                        }

                    }

                }

            }
            catch (AggregateException aggregateException)
            {
                // Both catch branches log and rethrow in the same way, so the caller receives the
                // original exception type.
                Log.Exception(aggregateException);
                throw;
            }
            catch (System.Exception exception)
            {
                Log.Exception(exception);
                throw;
            }
        }

        /// <summary>
        ///  Get only child locations/folders of parent folderId, also save in LocalDB
        /// </summary>
        /// <param name="_FolderID">Folder ID</param>
        /// <param name="_FolderCode">Folder Code</param>
        public virtual async Task FetchChildLocationsAsync(long _FolderID, string _FolderCode = "")
        {
            Log.Info($"Fetching Child Locations of FolderID={_FolderID}");
            try
            {
                // Fetch Sub Folders
                UIFolder folder = await GarveviaApi.Instance.GetLocationFolderContent(_FolderID);

                // Fetch Folder Leaves
                List<UIFolderLeaf> uiFolderLeaves = await GarveviaApi.Instance.GetLocationFolderItems(_FolderID);

                // Both API calls finish before the transaction opens, so no write transaction
                // spans an await.
                Realm localDB = Realm.GetInstance(Configuration.GetRealmConfiguration());
                using (Transaction LocalTransaction = localDB.BeginWrite())
                {
                    // Create parent in Realm DB
                    Locations parent = new Locations(folder);

                    // The folder is stored with update true, so reopening it overwrites the stored
                    // folder with the same primary key. The same parent object is then set on
                    // every child.
                    localDB.Add(parent, true);



                    // Create Folders in Realm DB
                    foreach (UIFolder subFolder in folder.Children)
                    {
                        Locations child = new Locations(subFolder)
                        {
                            Parent = parent
                        };

                        // Subfolders are saved with update true, so fetching the same folder again
                        // overwrites its stored children instead of duplicating them. Unlike the
                        // tree fetches and SaveLocation, these locations get no work-group link
                        // here.
                        localDB.Add(child, true);
                    }

                    // Create Folder Leaves in Realm DB
                    foreach (UIFolderLeaf uiFolderLeaf in uiFolderLeaves)
                    {
                        Locations child = new Locations(uiFolderLeaf)
                        {
                            Parent = parent
                        };

                        // Leaves are handled the same way as subfolders: the parent is set, the
                        // leaf is upserted, and no work-group link is added.
                        localDB.Add(child, true);
                    }
                    LocalTransaction.Commit();
                }
            }
            catch (System.Exception exception)
            {
                Log.Exception(exception);
                throw;
            }
        }

        /// <summary>
        /// Save Location from API to local
        /// </summary>
        /// <param name="_UiLocationMini">UiLocationMini from API</param>
        /// <param name="_Realm">Realm Instance</param>
        public virtual Locations SaveLocation(UiLocationMini _UiLocationMini, Realm _Realm)
        {
            // Callers must be inside a write transaction, because this adds objects. The work
            // group found here is used for every link this method creates.
            WorkGroup workGroup = _Realm.Find<WorkGroup>(ApplicationState.WorkGroupCode);

            // Only leaf locations are matched by code. A location that is already stored is
            // returned as stored, and the API data is not applied to it.
            Locations location = _Realm.All<Locations>().FirstOrDefault(_Loc => _Loc.Code == _UiLocationMini.Code && _Loc.IsFolder == false);

            if (location == null)
            {
                // A new location is added and linked to the work group at once. Add's return value
                // is used, so the link refers to the object held in the database.
                location = _Realm.Add(new Locations(_UiLocationMini, _Realm), true);
                _Realm.Add(new WorkGroupLocation(location.Code, location, workGroup), true);
                return location;
            }

            // An existing location gets a link only when it lacks one for this code and work
            // group, so calling this repeatedly keeps one link per work group.
            WorkGroupLocation workGroupLocation = _Realm.All<WorkGroupLocation>().FirstOrDefault(
                _WorkLoc => _WorkLoc.Code == location.Code &&
                            _WorkLoc.WorkGroup == workGroup
            );


            if (workGroupLocation != null) return location;
            
            _Realm.Add(new WorkGroupLocation(location.Code, location, workGroup), true);
            return location;
        }
    }
}
