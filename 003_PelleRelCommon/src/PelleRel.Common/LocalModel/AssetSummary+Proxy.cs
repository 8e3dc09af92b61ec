/*
 * Supplies a paged asset list from two sources. Pages of summary records come from the sync
 * service, fetched with a query built from the current search text, the selected filter items and
 * the sort order. The other source is the current work group's assets, read from the local Realm
 * database. GetWorkGroupRecordCount searches, filters and sorts those assets and caches them in
 * m_Assets, which WorkGroupRecordAt then indexes, so the count must be taken before positions are
 * read. Stored AssetSummary records are counted, read by sorted position and removed in one write
 * transaction.
 */
using GalmeVio;
using PelleRel.Common.Diagnostics;
using PelleRel.Common.Interfaces;
using PelleRel.Common.Sync;
using PelleRel.Common.Utils;
using Realms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Entities = GalmeVio.G.Entities;

namespace PelleRel.Common.LocalModel
{
    public sealed class AssetSummaryListProxy : SummaryListProxy
    {
        public override string ListType => c_ListTypeAssets;

        /// <summary>
        /// Each read opens a Realm instance, finds the work group by ApplicationState.WorkGroupCode
        /// and drops links whose Asset is null. The links are materialised with ToList before
        /// projecting, so later query operators run in memory rather than against Realm. If no work
        /// group has that code, Find returns null and reading WorkGroupAssets throws.
        /// </summary>
        private IQueryable<Asset> AllAssets => Realm.GetInstance(Configuration.GetRealmConfiguration())
                                                    .Find<WorkGroup>(ApplicationState.WorkGroupCode)
                                                    .WorkGroupAssets.Where(wg => wg.Asset != null)
                                                    .ToList().Select(wg => wg.Asset)
                                                    .AsQueryable();
        
        /// <summary>
        /// Filled by GetWorkGroupRecordCount and read by WorkGroupRecordAt; it is cleared and
        /// refilled on every count, so indexes refer to the latest search, filter and sort.
        /// </summary>
        private readonly List<Asset> m_Assets = new List<Asset>();

        public override SortProvider SortProvider { get; }

        public override FilterProvider FilterProvider { get; }

        public AssetSummaryListProxy(SortProvider _SortProvider = null, FilterProvider _FilterProvider = null)
        {
            Log.Debug("AssetSummaryListProxy ctor ");

            // A caller-supplied provider takes precedence; otherwise six options are offered, each
            // pairing a display label with a field key, and the first three sort descending.
            SortProvider = _SortProvider ?? new SortProvider(ListType, new[]
            {
                new SortPresentationItem("Most Recently Created", "D_CreateDate")     { Order = SortOrder.Descending },
                new SortPresentationItem("Most Recently Audited", "D_AuditLastDate")  { Order = SortOrder.Descending },
                new SortPresentationItem("Code",                  "S_Code")           { Order = SortOrder.Descending },
                new SortPresentationItem("Barcode",               "S_Barcode"),
                new SortPresentationItem("Serial Number",         "S_SerialNumber"),
                new SortPresentationItem("Description",           "S_Description")
            });

            // A filter set is added only for each entity type the user's security allows, so a
            // user with none of the three permissions gets a default provider with an empty
            // collection.
            var filtersCollection = new List<FilterSet>();
            if (ApplicationState.UserSecurity.IsAllowedLocations)
            {
                filtersCollection.Add(new FilterSet(nameof(Entities.Locations), SubType.None, "Location"));
            }
            if (ApplicationState.UserSecurity.IsAllowedPeople)
            {
                filtersCollection.Add(new FilterSet(nameof(Entities.People), SubType.None, "Assigned To"));
            }
            if (ApplicationState.UserSecurity.IsAllowedCostCentres)
            {
                filtersCollection.Add(new FilterSet(nameof(Entities.CostCentres), SubType.None, "Cost Centre"));
            }
            var defaultFilterProvider = new FilterProvider(c_ListTypeAssets, filtersCollection);
            FilterProvider = _FilterProvider ?? defaultFilterProvider;
        }

        /// <summary>
        /// Builds an AssetQuery for the requested page and passes it to the sync manager; the page
        /// summary it returns, possibly null, is handed back unchanged.
        /// </summary>
        protected async override Task<PageSummary> FetchPage(int _PageNumber)
        {
            PageSummary Result = null;
            Log.Debug($"{nameof(AssetSummaryListProxy)} {nameof(FetchPage)} _PageNumber : {_PageNumber} ");
            var realm = Realm.GetInstance(Configuration.GetRealmConfiguration());

            var query = new AssetQuery()
            {
                PageNo = _PageNumber,
                PageSize = m_PageSize,
                SearchString = SearchString,
            };

            // Only sets with at least one item change the query. Each selected item is matched to
            // a local record, then its code goes to the folder list or the plain list. Items with
            // no match are skipped, so a set whose items all fail to match still leaves both lists
            // set but empty.
            foreach (var fs in FilterProvider.AvailableFilterSets)
            {
                if (fs.HasAnyItems)
                {
                    if (fs.EntityType.Equals(Entities.Locations.ToString()))
                    {
                        query.LocationFolders = new List<string>();
                        query.Locations = new List<string>();
                        foreach (var filterItem in fs.Items)
                        {
                            // Code must match exactly while description ignores case: an item with
                            // Value "L01" and DisplayValue "warehouse" matches a location whose
                            // Code is "L01" and Description is "Warehouse".
                            var location = realm.All<Locations>().FirstOrDefault(x => x.Code.Equals(filterItem.Value) && x.Description.Equals(filterItem.DisplayValue, StringComparison.OrdinalIgnoreCase));
                            if (location != null)
                            {
                                if (location.IsFolder)
                                {
                                    query.LocationFolders.Add(filterItem.Value);
                                }
                                else
                                {
                                    query.Locations.Add(filterItem.Value);
                                }
                            }
                        }
                    }

                    if (fs.EntityType.Equals(Entities.People.ToString()))
                    {
                        query.PeopleFolders = new List<string>();
                        query.People = new List<string>();
                        foreach (var filterItem in fs.Items)
                        {
                            // Same matching as for locations: exact code, case-insensitive
                            // description, and folder records split from plain ones.
                            var people = realm.All<People>().FirstOrDefault(x => x.Code.Equals(filterItem.Value) && x.Description.Equals(filterItem.DisplayValue, StringComparison.OrdinalIgnoreCase));
                            if (people != null)
                            {
                                if (people.IsFolder)
                                {
                                    query.PeopleFolders.Add(filterItem.Value);
                                }
                                else
                                {
                                    query.People.Add(filterItem.Value);
                                }
                            }
                        }
                    }

                    if (fs.EntityType.Equals(Entities.CostCentres.ToString()))
                    {
                        query.CostCentreFolders = new List<string>();
                        query.CostCentres = new List<string>();
                        foreach (var filterItem in fs.Items)
                        {
                            // Same matching as for locations, applied to cost centres.
                            var cost = realm.All<CostCentres>().FirstOrDefault(x => x.Code.Equals(filterItem.Value) && x.Description.Equals(filterItem.DisplayValue, StringComparison.OrdinalIgnoreCase));
                            if (cost != null)
                            {
                                if (cost.IsFolder)
                                {
                                    query.CostCentreFolders.Add(filterItem.Value);
                                }
                                else
                                {
                                    query.CostCentres.Add(filterItem.Value);
                                }
                            }
                        }
                    }
                }
            }

            // When no sort is applied, OrderByClause keeps whatever value AssetQuery gives it by
            // default.
            if (SortProvider.IsApplied)
            {
                query.OrderByClause = SortProvider.GetOrderByClause();
                Log.Debug($"{nameof(AssetSummaryListProxy)} {nameof(FetchPage)} query.OrderByClause: {query.OrderByClause}");
            }

            // A failed fetch is logged and rethrown with a bare throw, which keeps the original
            // stack trace for the caller.
            try
            {
                Result = await SyncManager.Instance.FetchMiniAssetsSummaryListByPagingAsync(query);
                if (Result != null)
                {
                    Log.Debug($"{nameof(AssetSummaryListProxy)} {nameof(FetchPage)} TotalRecords: {Result.TotalRecords}");
                }
            }
            catch (Exception e)
            {
                Log.Exception(e);
                throw;
            }
            return Result;
        }

        protected override int GetSummaryRecordCount()
        {
            // Counts every stored AssetSummary record, with no search, filter or sort applied.
            return Realm.GetInstance(Configuration.GetRealmConfiguration()).All<AssetSummary>().Count();
        }

        protected override int GetWorkGroupRecordCount()
        {
            Log.Debug($"{nameof(AssetSummaryListProxy)} {nameof(GetWorkGroupRecordCount)}");
            // Steps run in a fixed order: search text first, then entity filters, then sort. The
            // sort comes last so it orders only the records that remain.
            IQueryable<Asset> sumList = AllAssets;
            sumList = FilterItemsBySearchString(sumList);
            sumList = FilterItemsByEntityIfAny(sumList);
            sumList = SortItemsIfAny(sumList);
            
            m_Assets.Clear();
            m_Assets.AddRange(sumList);
            return m_Assets.Count;
        }

        protected override ISummaryListItem SummaryRecordAt(int _Position)
        {
            Log.Debug($"{nameof(AssetSummaryListProxy)} {nameof(SummaryRecordAt)} _Position : {_Position}");
            // Every stored AssetSummary is loaded into memory on each call before sorting, so the
            // chosen position refers to the sorted order. With three records, positions 0 to 2
            // return an item and position 3 returns null.
            IQueryable<AssetSummary> sumList = Realm.GetInstance(Configuration.GetRealmConfiguration()).All<AssetSummary>().ToList().AsQueryable();
            if (sumList.Any() && _Position < sumList.Count())
            {
                sumList = SortItemsIfAny(sumList);
                return sumList.ElementAt(_Position);
            }
            return null;
        }

        protected override ISummaryListItem WorkGroupRecordAt(int _Position)
        {
            // No bounds check: the position must be below the count last returned by
            // GetWorkGroupRecordCount, or List indexing throws ArgumentOutOfRangeException.
            return m_Assets[_Position];
        }

        protected override void ClearAllSummaryRecords()
        {
            Log.Debug($"{nameof(AssetSummaryListProxy)} {nameof(ClearAllSummaryRecords)}");
            var realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
            // Realm only allows RemoveAll inside a write transaction. Leaving the using block
            // without Commit would dispose the transaction and roll the removal back.
            using (var t = realm.BeginWrite())
            {
                realm.RemoveAll<AssetSummary>();
                t.Commit();
            }
        }

        public override bool GetFiltersAndSortRememberedState()
        {
            Log.Debug($"{nameof(AssetSummaryListProxy)} {nameof(GetFiltersAndSortRememberedState)}");

            var realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
            // The user is looked up by ApplicationState.UserID; when no stored user matches, the
            // method reports false rather than throwing.
            var dbUser = realm.Find<User>(ApplicationState.UserID);
            bool state = false;
            if (dbUser != null)
            {
                Log.Debug($"{nameof(AssetSummaryListProxy)} {nameof(GetFiltersAndSortRememberedState)} - User Code = {dbUser.UserCode}");
                state = dbUser.AssetFiltersAndSortRemembered;
            }
            else
            {
                Log.Debug($"{nameof(AssetSummaryListProxy)} {nameof(GetFiltersAndSortRememberedState)} - Could not find user");
            }
            Log.Debug($"{nameof(AssetSummaryListProxy)} {nameof(GetFiltersAndSortRememberedState)} - State = {state}");
            return state;
        }
    }
}
