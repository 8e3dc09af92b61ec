/*
 * Serves a problem list from two sources: ProblemSummary records stored in Realm, and the problems
 * of the current work group read through its WorkGroup record. The constructor builds the sort
 * choices and the filter sets the user's security allows. FetchPage turns the chosen filters,
 * search string and sort into a ProblemQuery for SyncManager. GetWorkGroupRecordCount fills
 * m_Problems, which WorkGroupRecordAt then indexes, so the count must be taken before work group
 * records are read by position.
 */
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Realms;
using System.Collections.Generic;
using PelleRel.Common.Diagnostics;
using PelleRel.Common.Interfaces;
using PelleRel.Common.Sync;
using PelleRel.Common.Utils;
using GalmeVio;

namespace PelleRel.Common.LocalModel
{
    public sealed class ProblemSummaryListProxy : SummaryListProxy
    {
        public override string ListType => c_ListTypeProblems;
        public override SortProvider SortProvider { get; }
        public override FilterProvider FilterProvider { get; }

        /// <summary>
        /// Finds the WorkGroup keyed by ApplicationState.WorkGroupCode, copies its
        /// WorkGroupProblems with ToList and projects each to its Problem. Later search, filter and
        /// sort steps therefore run in memory on that copy. If Find returns null because no such
        /// work group exists, the member access throws.
        /// </summary>
        private IQueryable<Problem> AllProblems => 
            Realm.GetInstance(Configuration.GetRealmConfiguration()).Find<WorkGroup>(ApplicationState.WorkGroupCode).WorkGroupProblems.ToList().Select(wg => wg.Problem).AsQueryable();

        /// <summary>
        /// Snapshot of the searched, filtered and sorted work group problems; replaced by each
        /// GetWorkGroupRecordCount call and read by WorkGroupRecordAt.
        /// </summary>
        private readonly List<Problem> m_Problems = new List<Problem>();

        public ProblemSummaryListProxy()
        {
            Log.Debug("ProblemSummaryListProxy ctor ");

            // Each item pairs a display label with a stored column name; only the first and third
            // set Descending, the rest keep the item's default order.
            SortProvider = new SortProvider(ListType, new[]
            {
                new SortPresentationItem("Most Recently Raised", "D_DateReg") { Order = SortOrder.Descending },
                new SortPresentationItem("Required By", "D_RequiredDate"),
                new SortPresentationItem("Code", "S_Code") { Order = SortOrder.Descending },
                new SortPresentationItem("Summary", "S_Summary"),
                new SortPresentationItem(c_EntityTypePriority, "S_Priority"),
            });

            var availableFilterSets = new List<FilterSet>();

            // Location and people filters are offered only when the user's security permits;
            // status, priority and escalation filters are always added.
            if (ApplicationState.UserSecurity.IsAllowedLocations)
            {
                availableFilterSets.Add(new FilterSet(G.Entities.Locations.ToString(), SubType.None, Labeller.Get<ProblemFieldConfig>(ProblemFieldConfig.Location)));
            }

            if (ApplicationState.UserSecurity.IsAllowedPeople)
            {
                // The three people sets share one entity type and differ only by SubType, which
                // FetchPage uses to choose the engineer, owner or caller lists.
                availableFilterSets.Add(new FilterSet(G.Entities.People.ToString(), SubType.Engineer, Labeller.Get<ProblemFieldConfig>(ProblemFieldConfig.AssignedTo)));
                availableFilterSets.Add(new FilterSet(G.Entities.People.ToString(), SubType.Owner, Labeller.Get<ProblemFieldConfig>(ProblemFieldConfig.Owner)));
                availableFilterSets.Add(new FilterSet(G.Entities.People.ToString(), SubType.Caller, Labeller.Get<ProblemFieldConfig>(ProblemFieldConfig.Caller)));
            }

            availableFilterSets.Add(new FilterSet(G.Entities.ProblemStatuses.ToString(), SubType.None, Labeller.Get<ProblemFieldConfig>(ProblemFieldConfig.Status)));
            availableFilterSets.Add(new FilterSet(c_EntityTypePriority, SubType.None, Labeller.Get<ProblemFieldConfig>(ProblemFieldConfig.Priority)));
            availableFilterSets.Add(new FilterSet(G.Entities.ProblemEscalation.ToString(), SubType.None, Labeller.Get<ProblemFieldConfig>(ProblemFieldConfig.Escalation)));

            FilterProvider = new FilterProvider(ListType, availableFilterSets);

        }

        protected override async Task<PageSummary> FetchPage(int _PageNumber)
        {
            Log.Debug("ProblemSummaryListProxy   FetchPage");

            var realm = Realm.GetInstance(Configuration.GetRealmConfiguration());

            var query = new ProblemQuery
            {
                PageNo = _PageNumber,
                PageSize = m_PageSize,
                SearchString = SearchString
            };

            // A set with no chosen items is skipped, so its query lists stay unset rather than
            // empty.
            foreach (var availableFilterSet in FilterProvider.AvailableFilterSets)
            {
                if (!availableFilterSet.HasAnyItems)
                {
                    continue;
                }

                if (availableFilterSet.EntityType.Equals(G.Entities.People.ToString()))
                {
                    // The ??= initialisation runs for each of the three people sets, but only the
                    // first one creates the lists, so later sets add to them instead of replacing
                    // them.
                    query.Engineer ??= new List<string>();
                    query.Caller ??= new List<string>();
                    query.Owner ??= new List<string>();
                    query.EngineerFolders ??= new List<string>();
                    query.CallerFolders ??= new List<string>();
                    query.OwnerFolders ??= new List<string>();

                    foreach(var filterItem in availableFilterSet.Items)
                    {
                        // Each chosen item is matched to a local People record by code, or by
                        // description ignoring case. An item with no match is dropped without
                        // notice. Even when the match is by description, the item's Value is what
                        // gets added.
                        var people = realm.All<People>().FirstOrDefault(x => x.Code.Equals(filterItem.Value) || x.Description.Equals(filterItem.DisplayValue, System.StringComparison.OrdinalIgnoreCase));
                        if (people != null)
                        {
                            if (people.IsFolder)
                            {
                                // Folders and single people go to separate lists. A SubEntityType
                                // other than the three cases adds nothing.
                                switch (availableFilterSet.SubEntityType)
                                {
                                    case SubType.Engineer:
                                        query.EngineerFolders.Add(filterItem.Value);
                                        break;
                                    case SubType.Owner:
                                        query.OwnerFolders.Add(filterItem.Value);
                                        break;
                                    case SubType.Caller:
                                        query.CallerFolders.Add(filterItem.Value);
                                        break;
                                }
                            }
                            else
                            {
                                switch (availableFilterSet.SubEntityType)
                                {
                                    case SubType.Engineer:
                                        query.Engineer.Add(filterItem.Value);
                                        break;
                                    case SubType.Owner:
                                        query.Owner.Add(filterItem.Value);
                                        break;
                                    case SubType.Caller:
                                        query.Caller.Add(filterItem.Value);
                                        break;
                                }
                            }
                        }                       
                    }
                }

                if(availableFilterSet.EntityType.Equals(G.Entities.ProblemStatuses.ToString()))
                {
                    // Status, priority and escalation values are copied directly from the items,
                    // with no local lookup, and replace any earlier list.
                    query.Statuses = new List<string>(availableFilterSet.Items.Select(f => f.Value));
                }

                if (availableFilterSet.EntityType.Equals("Priority"))
                {
                    query.Priority = new List<string>(availableFilterSet.Items.Select(f => f.Value));
                }

                if (availableFilterSet.EntityType.Equals(G.Entities.ProblemEscalation.ToString()))
                {
                    query.Escalation = new List<string>(availableFilterSet.Items.Select(f => f.Value));
                }

                if (availableFilterSet.EntityType.Equals(G.Entities.Locations.ToString()))
                {
                    // Both location lists are created anew here, because the constructor adds at
                    // most one Locations set.
                    query.LocationFolders = new List<string>();
                    query.Locations = new List<string>();

                    foreach (var filterItem in availableFilterSet.Items)
                    {
                        // Locations are resolved in the same way as people, and unmatched items
                        // are dropped. For example, two chosen items where one is a folder and one
                        // is not give one entry in LocationFolders and one in Locations.
                        var location = realm.All<Locations>().FirstOrDefault(x => x.Code.Equals(filterItem.Value) || x.Description.Equals(filterItem.DisplayValue, System.StringComparison.OrdinalIgnoreCase));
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
            }

            // OrderByClause is left unset when no sort is applied.
            if (SortProvider.IsApplied)
            {
                query.OrderByClause = SortProvider.GetOrderByClause();
            }

            try
            {
                // A null page is logged as nothing and returned unchanged to the caller.
                var page = await SyncManager.Instance.FetchProblemSummaryListByQueryPagingAsync(query);

                if (page != null)
                {
                    Log.Debug($"{nameof(ProblemSummaryListProxy)} {nameof(FetchPage)} TotalRecords: {page.TotalRecords}");
                }

                return page;
            }
            catch (System.Exception ex)
            {
                Log.Exception(ex);
                // Uses a bare throw so the caller receives the original exception with its stack
                // trace after it has been logged.
                throw;
            }
        }

        protected override int GetSummaryRecordCount()
        {
            Log.Debug("ProblemSummaryListProxy   GetSummaryRecordCount");

            // Counts every stored ProblemSummary and applies no search or filters, unlike the work
            // group count.
            return Realm.GetInstance(Configuration.GetRealmConfiguration()).All<ProblemSummary>().Count();
        }

        protected override int GetWorkGroupRecordCount()
        {
            Log.Debug("ProblemSummaryListProxy   GetWorkGroupRecordCount");

            var this_workgroup_problems = AllProblems;

            // The steps run in this order: search, then entity filters, then sort, so only the
            // rows that remain are ordered.
            this_workgroup_problems = FilterItemsBySearchString(this_workgroup_problems);

            this_workgroup_problems = FilterItemsByEntityIfAny(this_workgroup_problems);
            
            this_workgroup_problems = SortItemsIfAny(this_workgroup_problems);

            // The snapshot is cleared before refilling, so the count returned matches the
            // positions WorkGroupRecordAt can index.
            m_Problems.Clear();
            m_Problems.AddRange(this_workgroup_problems);

            return m_Problems.Count;
        }

        protected override ISummaryListItem SummaryRecordAt(int _Position)
        {
            Log.Debug("ProblemSummaryListProxy   SummaryRecordAt");

            // Reads all summaries into memory on every call. An empty store, or a position at or
            // past the count, returns null; for example, with 3 records, position 3 gives null. A
            // negative position is not caught by this check.
            var _problems = Realm.GetInstance(Configuration.GetRealmConfiguration()).All<ProblemSummary>().ToList().AsQueryable();

            if (!_problems.Any() || _Position >= _problems.Count())
            {
                return null;
            }

            // Sorting happens again on each call, so a position refers to the sorted order, not
            // the stored order.
            _problems = SortItemsIfAny(_problems);

            return _problems.ElementAt(_Position);
        }

        protected override ISummaryListItem WorkGroupRecordAt(int _Position)
        {
            // There is no bounds check here: a position outside the last snapshot from
            // GetWorkGroupRecordCount throws from the List indexer.
            return m_Problems[_Position];
        }

        protected override void ClearAllSummaryRecords()
        {
            Log.Debug("ProblemSummaryListProxy ClearAllSummaryRecords");

            var realm = Realm.GetInstance(Configuration.GetRealmConfiguration());

            // Realm changes need a write transaction. Disposing it without Commit rolls the
            // removal back.
            using (var tx = realm.BeginWrite())
            {
                realm.RemoveAll<ProblemSummary>();
                tx.Commit();
            }
        }

        
        public override bool GetFiltersAndSortRememberedState()
        {
            Log.Debug("ProblemSummaryListProxy GetFiltersAndSortRememberedState");

            var realm = Realm.GetInstance(Configuration.GetRealmConfiguration());

            // If the user is not found, the method logs this and returns false.
            var user = realm.Find<User>(ApplicationState.UserID);
            
            var state = false;

            if (user != null)
            {
                Log.Debug("ProblemSummaryListProxy GetFiltersAndSortRememberedState - User Code = " + user.UserCode);

                state = user.ProblemFiltersAndSortRemembered;                
            }
            else
            {
                Log.Debug("ProblemSummaryListProxy GetFiltersAndSortRememberedState - Could not find user");
            }


            Log.Debug($"{nameof(ProblemSummaryListProxy)} {nameof(GetFiltersAndSortRememberedState)} - State = {state}");

            return state;
        }
    }
}
