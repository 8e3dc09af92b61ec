/*
 * Supplies the work-order list with its sort options, filters and records. The constructor builds
 * sort choices and permission-dependent filter sets. FetchPage turns the filters that have
 * selections into a WorkOrderQuery and asks SyncManager for one page. Count and position methods
 * read Realm directly. GetWorkGroupRecordCount fills m_WorkOrders, the cache that
 * WorkGroupRecordAt indexes, so it must run before any WorkGroupRecordAt call for the same
 * results. SummaryRecordAt works on WorkOrderSummary rows and applies only sorting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Realms;
using PelleRel.Common;
using PelleRel.Common.Diagnostics;
using PelleRel.Common.Interfaces;
using PelleRel.Common.LocalModel;
using PelleRel.Common.Sync;
using PelleRel.Common.Utils;
using G = GalmeVio.G;

namespace PelleRel.Common.LocalModel
{
    public sealed class WorkOrderSummaryListProxy : SummaryListProxy
    {
        #region properties
        public override string ListType
        {
            get { return c_ListTypeWorkOrders; }
        }

        public override SortProvider SortProvider
        {
            get;
        }

        public override FilterProvider FilterProvider
        {
            get;
        }

        /// <summary>
        /// Finds the current work group by ApplicationState.WorkGroupCode, copies its link rows
        /// into a list, and projects each to its WorkOrder. AsQueryable over that list makes the
        /// later search, filter and sort steps run in memory rather than in Realm.
        /// </summary>
        private IQueryable<WorkOrder> AllWorkOrders
        {
            get
            {
                return Realm.GetInstance(Configuration.GetRealmConfiguration()).Find<WorkGroup>(ApplicationState.WorkGroupCode).WorkGroupWorkOrders.ToList().Select(wg => wg.WorkOrder).AsQueryable();
            }
        }
        #endregion

        #region data fields
        /// <summary>
        /// Result of the last GetWorkGroupRecordCount call, searched, filtered and sorted;
        /// WorkGroupRecordAt reads positions from it.
        /// </summary>
        private readonly List<WorkOrder> m_WorkOrders = new List<WorkOrder>();
        #endregion

        #region methods
        public WorkOrderSummaryListProxy()
            : base()
        {
            Log.Debug("WorkOrderSummaryListProxy ctor");
            // The first three options start in descending order, so dates and codes show newest or
            // highest first; Description and Priority use the default order of
            // SortPresentationItem.
            SortProvider = new SortProvider(ListType, new SortPresentationItem[]
            {
                new SortPresentationItem("Most Recently Raised", "D_DateRaised"){Order = SortOrder.Descending},
                new SortPresentationItem("Code", "S_Code"){Order = SortOrder.Descending},
                new SortPresentationItem("Service Date", "D_ServiceDate"){Order = SortOrder.Descending},
                new SortPresentationItem("Description", "S_Description"),
                new SortPresentationItem(c_EntityTypePriority, "S_Priority")
            });

            var filterSets = new List<FilterSet>();

            // Location and engineer filters appear only when the user's security allows those
            // entities. Status, priority and service date filters are always added.
            if (ApplicationState.UserSecurity.IsAllowedLocations)
            {
                filterSets.Add(new FilterSet(G.Entities.Locations.ToString(), SubType.None, Labeller.Get<WorkOrderFieldConfig>(WorkOrderFieldConfig.Locations)));
            }

            if (ApplicationState.UserSecurity.IsAllowedPeople)
            {
                filterSets.Add(new FilterSet(G.Entities.People.ToString(), SubType.Engineer, Labeller.Get<WorkOrderFieldConfig>(WorkOrderFieldConfig.Engineer)));
            }

            filterSets.Add(new FilterSet(G.Entities.WorkOrderStatuses.ToString(), SubType.None, Labeller.Get<WorkOrderFieldConfig>(WorkOrderFieldConfig.StatusDescription)));
            filterSets.Add(new FilterSet(c_EntityTypePriority, SubType.None, Labeller.Get<WorkOrderFieldConfig>(WorkOrderFieldConfig.PriorityDescription)));
            filterSets.Add(new FilterSet(c_ServiceDate, SubType.None, Labeller.Get<WorkOrderFieldConfig>(WorkOrderFieldConfig.ServiceDate)));
            FilterProvider = new FilterProvider(ListType, filterSets);
        }

        /// <summary>
        /// Fetch a page of locally stored records for the list
        /// </summary>
        /// <param name="_PageNumber"></param>
        /// <returns></returns>
        protected override async Task<PageSummary> FetchPage(int _PageNumber)
        {
            Log.Debug("WorkOrderSummaryListProxy   FetchPage");
            var realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
            
            // A new query per call, so filters and sort are rebuilt from the providers' current
            // state each time a page is fetched.
            var query = new WorkOrderQuery();
			query.PageNo = _PageNumber;
            query.PageSize = m_PageSize;
            query.SearchString = SearchString;
            
            foreach (var filterSet in FilterProvider.AvailableFilterSets)
			{
                // Filter sets with no selected items add no conditions to the query.
                if (!filterSet.HasAnyItems)
                    continue;

                if (filterSet.EntityType.Equals(G.Entities.Locations.ToString()))
                {
                    // Fresh lists for each Locations set. Each selection is looked up by code and
                    // by description, ignoring case. Folders and plain locations go to separate
                    // lists, and a selection with no matching row is dropped.
                    query.LocationFolders = new List<string>();
                    query.Locations = new List<string>();
                    foreach (var filterItem in filterSet.Items)
                    {
                        Locations loc = realm.All<Locations>().FirstOrDefault(x => x.Code.Equals(filterItem.Value) && x.Description.Equals(filterItem.DisplayValue, StringComparison.OrdinalIgnoreCase));
                        if(loc != null)
                        {
                            if(loc.IsFolder) query.LocationFolders.Add(filterItem.Value);
                            else query.Locations.Add(filterItem.Value);
                        }
                    }
                }

				if (filterSet.EntityType.Equals(G.Entities.People.ToString()))
				{
					// Unlike locations, these lists are created only when null, so selections from
					// more than one People set accumulate in the same query.
					query.Engineer ??= new List<string>();
					query.Caller ??= new List<string>();

					query.EngineerFolders ??= new List<string>();
					query.CallerFolders ??= new List<string>();

                    foreach (var filterItem in filterSet.Items)
                    {
                        People person = realm.All<People>().FirstOrDefault(x => x.Code.Equals(filterItem.Value) && x.Description.Equals(filterItem.DisplayValue, StringComparison.OrdinalIgnoreCase));
                        if (person != null) 
                        {
                            if (person.IsFolder)
                            {
                                // The same person code goes to the engineer or caller list
                                // depending on the set's sub-type. Sub-types other than Engineer
                                // and Caller add nothing; the constructor creates only an Engineer
                                // set.
                                switch (filterSet.SubEntityType)
                                {
                                    case SubType.Engineer:
                                        query.EngineerFolders.Add(filterItem.Value);
                                        break;
                                    case SubType.Caller:
                                        query.CallerFolders.Add(filterItem.Value);
                                        break;
                                }
                            }
                            else
                            {
                                switch (filterSet.SubEntityType)
                                {
                                    case SubType.Engineer:
                                      query.Engineer.Add(filterItem.Value);
                                        break;
                                    case SubType.Caller:
                                        query.Caller.Add(filterItem.Value);
                                        break;
                                }
                            }
                        }
                    }
				}

				if (filterSet.EntityType.Equals(G.Entities.WorkOrderStatuses.ToString()))
				{
					// Status and priority selections are passed as their raw values with no
					// lookup, replacing any earlier list.
					query.Statuses = new List<string>(filterSet.Items.Select(f => f.Value));
                }

				if (filterSet.EntityType.Equals("Priority"))
				{
					query.Priority = new List<string>(filterSet.Items.Select(f => f.Value));
				}

				if(filterSet.EntityType.Equals("ServiceDate"))
				{
                    // Only the first selected value is used, and it must parse as an integer
                    // number of days. For example "7" asks for work orders whose service date
                    // falls within the next 7 days.
                    query.ServiceDate = new GalmeVio.Model.DateFilter()
					{
						Operator = G.MatchScope.eWithinRelative,
                        RelativeInterval = Int32.Parse(filterSet.Items.Select(f=>f.Value).FirstOrDefault()),
                        RelativeType = G.RelativeDateType.eDays,
                        RelativeDateScope = G.RelativeDateScope.eNext
					};
				}
			}

            if(SortProvider.IsApplied)
            {
                // Without an applied sort no order-by clause is set, and the order is left to the
                // sync call.
                query.OrderByClause = SortProvider.GetOrderByClause();
            }

            PageSummary ps = null; 
            try
            {
                // The page comes from SyncManager instead of the local Realm rows. It may be null,
                // and only a non-null result is logged and returned as is.
                ps = await SyncManager.Instance.FetchMiniWorkOrdersSummaryListByQueryAsync(query);
                if (ps != null)
                {
                    Log.Debug(String.Format("{0} {1} TotalRecords: {2}", nameof(WorkOrderSummaryListProxy), nameof(FetchPage), ps.TotalRecords));
                }

            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                // The exception is logged through Log.Exception and then rethrown unchanged, so
                // the caller still sees the failure.
                throw;
            }

            return ps;
        }

        /// <summary>
        /// Get the number of records that are in the summary list
        /// </summary>
        /// <returns></returns>
        protected override int GetSummaryRecordCount()
        {
            // Counts every stored WorkOrderSummary row with no search, filter or sort applied.
            return Realm.GetInstance(Configuration.GetRealmConfiguration()).All<WorkOrderSummary>().Count();
        }

        /// <summary>
        /// Get the number of records (possibly filtered) of the work group selected
        /// </summary>
        /// <returns></returns>
        protected override int GetWorkGroupRecordCount()
        {
            Log.Debug("WorkOrderSummaryListProxy   GetWorkGroupRecordCount");
            // Search, entity filters and sorting are applied in that order to the in-memory
            // work-group query from AllWorkOrders.
            var workordersEnumerable = AllWorkOrders;

            // first filter by search string
            workordersEnumerable = FilterItemsBySearchString(workordersEnumerable);

            // second, filter by entity values (if any)
            workordersEnumerable = FilterItemsByEntityIfAny(workordersEnumerable);

            // third, sort it
            workordersEnumerable = SortItemsIfAny(workordersEnumerable);

            // store in list
            m_WorkOrders.Clear();
            // Replaces the cache in full, so WorkGroupRecordAt positions always refer to the
            // latest count.
            m_WorkOrders.AddRange(workordersEnumerable);

            return m_WorkOrders.Count;
        }

        /// <summary>
        /// Get a record from the database at a specific position, possibly filtering and sorting will be applied 
        /// </summary>
        /// <param name="_Position"></param>
        /// <returns></returns>
        protected override ISummaryListItem SummaryRecordAt(int _Position)
        {
            Log.Debug("WorkOrderSummaryListProxy   SummaryRecordAt");
            // note that the _Position parameter here could well be greater than the number of records for the summary loaded in Realm
            var workordersEnumerable = Realm.GetInstance(Configuration.GetRealmConfiguration()).All<WorkOrderSummary>().ToList().AsQueryable(); // clones for thread safety

            // Position is checked against the unsorted row count, e.g. with 10 rows position 10 or
            // more returns null instead of throwing.
            if (!workordersEnumerable.Any() || _Position >= workordersEnumerable.Count())
                return null;

            // sort it
            workordersEnumerable = SortItemsIfAny(workordersEnumerable);

            // Sorting happens after the bounds check and before indexing, so the position is read
            // in the current sort order; search and entity filters are not applied here.
            return workordersEnumerable.ElementAt(_Position);
        }

        /// <summary>
        /// Get a record from the database at a specific position, possibly filtering and sorting will be applied 
        /// </summary>
        /// <param name="_Position"></param>
        /// <returns></returns>
        protected override ISummaryListItem WorkGroupRecordAt(int _Position)
        {
            // Indexes the cache directly, so the position must be below the count last returned by
            // GetWorkGroupRecordCount or the list indexer throws.
            return m_WorkOrders[_Position];
        }

        /// <summary>
        /// Empty the summary table
        /// </summary>
        protected override void ClearAllSummaryRecords()
        {
            Log.Debug("WorkOrderSummaryListProxy   ClearAllSummaryRecords");
            var realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
            using (var trans = realm.BeginWrite())
            {
                realm.RemoveAll<WorkOrderSummary>();
                // Realm discards an uncommitted write transaction when it is disposed, so the
                // removal takes effect only through this Commit.
                trans.Commit();
            }
        }

        public override bool GetFiltersAndSortRememberedState()
        {
            Log.Debug("WorkOrderSummaryListProxy GetFiltersAndSortRememberedState");

            var realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
            // Looks up the signed-in user by ApplicationState.UserID; the remembered flag is
            // stored per user.
            var user = realm.Find<User>(ApplicationState.UserID);
            bool retVal = false;
            // A missing user yields false, so filters and sort are treated as not remembered.
            if (user != null)
            {
                Log.Debug("WorkOrderSummaryListProxy GetFiltersAndSortRememberedState - User Code = " + user.UserCode);
                retVal = user.WorkOrderFiltersAndSortRemembered;
            }
            else
            {
                Log.Debug("WorkOrderSummaryListProxy GetFiltersAndSortRememberedState - Could not find user");
            }

            Log.Debug(String.Format("{0} {1} - State = {2}", nameof(WorkOrderSummaryListProxy), nameof(WorkOrderSummaryListProxy.GetFiltersAndSortRememberedState), retVal));

            return retVal;
        }

        #endregion
    }
}
