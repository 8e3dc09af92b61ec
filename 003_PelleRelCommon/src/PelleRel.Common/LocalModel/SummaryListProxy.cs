/*
 * Pages summary records into a list view, reading them through a local Realm store when online and
 * from work group records when offline. Count and GetAt are the list's entry points: Count starts
 * the first page fetch, and GetAt prefetches the next page once the requested position passes a
 * threshold. FetchPageAsync stores the total and the error or empty flags under lock(this), then
 * raises PageLoaded so the UI queries Count and GetAt again. Refresh resets the paging state, and
 * ApplySearchFiltersSortThenRefresh saves or drops filter and sort choices before refreshing. The
 * protected helpers build Realm queries: text search, entity filters that OR within one entity
 * type and AND across types, and sorting by the selected key.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

using static GalmeVio.G;

using PelleRel.Common.Diagnostics;
using PelleRel.Common.Interfaces;
using PelleRel.Common.Settings;
using PelleRel.Common.Utils;

using Realms;
using static PelleRel.Common.Settings.AppSettings;

using Xamarin.Essentials;

namespace PelleRel.Common.LocalModel
{
    /// <summary>
    /// Derived classes supply the page download, the local record counts and lookups, and the
    /// clearing of cached summary records, and this base class drives paging around them.
    /// </summary>
    public abstract class SummaryListProxy
    {
        /// <summary>
        /// Used in the prefetch threshold formula, so changing it in a subclass moves both the page
        /// boundaries and the trigger points.
        /// </summary>
        protected int m_PageSize = 500;
        /// <summary>
        /// Advanced only after a successful fetch and reset to 0 by Refresh, so a failed page is
        /// requested again on the next trigger.
        /// </summary>
        private int m_NextPage = 0;
        /// <summary>
        /// Starts at 0, so before any fetch has finished GetAt requests page 0 for any position
        /// above 0 unless a fetch is already running.
        /// </summary>
        private int m_NextLoadTrigger = 0;

        /// <summary>
        /// A value of -1 means the count is unknown, so Count rereads it from the local store; 1 is
        /// a placeholder that lets the list request a single row while loading, showing no match,
        /// or showing an error.
        /// </summary>
        public int m_TotalRecords = -1;

        public string SearchString = string.Empty;

        private bool m_FetchInProgress = false;
        private bool m_HasNoRecords = false;
        private bool m_HasErrorFetching;

        private Realm m_Realm;

        public const string c_ListTypeAssets = "ListTypeAssets";
        public const string c_ListTypeWorkOrders = "ListTypeWorkOrders";
        public const string c_ListTypeProblems = "ListTypeProblems";
        public const string c_EntityTypePriority = "Priority";
        public const string c_ServiceDate = "ServiceDate";


        /// <summary>
        /// The constructor calls the abstract GetFiltersAndSortRememberedState, so the override
        /// runs before the derived constructor body and must not rely on fields that body sets.
        /// Cached summary records are cleared only when online and no filter or sort state is
        /// remembered.
        /// </summary>
        protected SummaryListProxy()
        {
            Log.Debug("SummaryListProxy ctor");
            m_Realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
            bool clearAllRecords = !GetFiltersAndSortRememberedState();
            if (ApplicationState.IsOnline && clearAllRecords)
                ClearAllSummaryRecords();
        }

        /// <summary>
        /// The result's CurrentPage and TotalRecords drive the empty-list and total-count handling
        /// in FetchPageAsync; SummaryRecordAt must be able to return the fetched rows afterwards,
        /// or GetAt keeps returning loading items.
        /// </summary>
        protected abstract Task<PageSummary> FetchPage(int _PageNumber);

        protected abstract int GetSummaryRecordCount();
        protected abstract int GetWorkGroupRecordCount();
        protected abstract ISummaryListItem SummaryRecordAt(int _Position);
        protected abstract ISummaryListItem WorkGroupRecordAt(int _Position);

        protected abstract void ClearAllSummaryRecords();

        public abstract string ListType { get; }

        public abstract SortProvider SortProvider { get; }

        public abstract FilterProvider FilterProvider { get; }

        public abstract bool GetFiltersAndSortRememberedState();

        public event EventHandler PageLoaded;

        /// <summary>
        /// Get the total number of items available in this list.
        /// This includes local items and items which are still to be loaded.
        /// </summary>
        /// <returns></returns>
        public int Count()
        {
            if (ApplicationState.IsOnline)
            {
                // On the first online call, records already cached locally are counted without
                // going to the network.
                if (m_TotalRecords < 0)
                    m_TotalRecords = GetSummaryRecordCount();

                //Trigger the fetch from within the count method as it is called immediately when the custom adapter is applied to the list.
                //This means we start fetching immediately before the user scrolls down.
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    // Example: an empty local store gives a count of 0, so the count becomes 1 and
                    // page 0 is requested; the list then asks for position 0 and shows a loading
                    // item until PageLoaded fires.
                    if (m_TotalRecords <= 0)
                    {
                        //No records fetched, we need to fetch data immediately.
                        Log.Debug("SummaryListProxy - Count: No records loaded, requesting the first page.");

                        //Init the total records count to 1.  This ensures the list will call GetAt the 1st time.
                        //The initial value of 1 is only temporary which will be reset in FetchPageAsync.
                        m_TotalRecords = 1;
                        // The task is not awaited; failures inside FetchPage are caught in
                        // FetchPageAsync and shown to the list as an ErrorListItem.
                        _ = FetchPageAsync(0);
                    }
                }
            }
            else
            {
                // Offline, the count is recomputed from work group records on every call, and no
                // fetch is started.
                m_TotalRecords = GetWorkGroupRecordCount();
            }
            return m_TotalRecords;
        }


        /// <summary>
        /// Get the record at the speciified position in the list.
        /// If the data is not currently available in the Realm Database,
        /// the method will return a LoadingListItem object to indicate that
        /// the data for this position is still being fetched.
        /// The returned data is of type ISummaryListItem which defines an
        /// object which will display summary data in a list format.
        /// </summary>
        /// <param name="_Position"></param>
        /// <returns></returns>
        public ISummaryListItem GetAt(int _Position)
        {
            ISummaryListItem ret;
            if (ApplicationState.IsOnline)
            {
                //Always prefetch the next page as soon as the user crosses the trigger threshold.
                if (_Position > m_NextLoadTrigger && m_FetchInProgress == false)
                {
                    var msg = $"{nameof(SummaryListProxy)} - {nameof(GetAt)}: Page request triggered. Position={_Position}, Trigger={m_NextLoadTrigger}, Next Page={m_NextPage}.";
                    Log.Debug(msg);
                    _ = FetchPageAsync(m_NextPage);
                }

                // Returns null when that position has not been stored yet, which becomes a
                // LoadingListItem below.
                ret = SummaryRecordAt(_Position);
            }
            else
            {
               ret = WorkGroupRecordAt(_Position);
            }


            // The error and empty flags are checked after the lookup, so they override any record
            // found; m_TotalRecords is 1 in both cases, so the list shows a single placeholder
            // row.
            if (m_HasErrorFetching)
            {
                Log.Debug("SummaryListProxy - GetAt: Error fetching, return error item");
                return new ErrorListItem();
            }

            if (m_HasNoRecords)
            {
                Log.Debug("SummaryListProxy - GetAt: No records found, returning no match item.");
                return new NoMatchListItem();
            }

            //If we don't have any data at hand,
            //return the loading item.
            if (ret == null)
            {
                Log.Debug("SummaryListProxy - GetAt: Record is not in the database, returning loading item.");
                return new LoadingListItem();
            }

            return ret;
        }


        /// <summary>
        /// Fetch a page of records from the cloud asynchronously.
        /// Once loaded, the data is added to the Realm DB and the PageLoaded event is invoked to notify the UI.
        /// </summary>
        /// <param name="_PageNumber"></param>
        /// <returns></returns>
        private async Task FetchPageAsync(int _PageNumber)
        {
            Log.Debug($"{nameof(SummaryListProxy)} - {nameof(FetchPageAsync)}: _PageNumber={_PageNumber}");

            PageSummary page = null;
            // Clearing both flags here lets a new fetch replace the error or no-match row with
            // loading items.
            lock (this)
            {
                m_HasErrorFetching = false;
                m_HasNoRecords = false;

                m_FetchInProgress = true;
                // The trigger is halfway through the requested page: page 0 gives 500 - 250 = 250,
                // and page 2 gives 1500 - 250 = 1250.
                m_NextLoadTrigger = ((_PageNumber + 1) * m_PageSize) - (m_PageSize / 2);
            }

            Log.Debug($"{nameof(SummaryListProxy)} - {nameof(FetchPageAsync)}: Request to fetch page {_PageNumber}. Trigger reset to {m_NextLoadTrigger}.");

            try
            {
                // A null page or a throwing FetchPage both end in the catch block below, because
                // dereferencing page also happens inside the try.
                page = await FetchPage(_PageNumber);

                lock (this)
                {
                    Log.Debug($"{nameof(SummaryListProxy)} - {nameof(FetchPageAsync)}: Completed fetching page {_PageNumber}.");
                    // Only an empty first page means the whole list is empty; the count is set to
                    // 1 so GetAt is called once and returns a NoMatchListItem.
                    if (page.CurrentPage == 0 && page.TotalRecords == 0)
                    {
                        Log.Debug($"{nameof(SummaryListProxy)} - {nameof(FetchPageAsync)}: No Records found.");
                        m_TotalRecords = 1;
                        m_HasNoRecords = true;
                    }
                    else
                    {
                        m_TotalRecords = (int)page.TotalRecords;
                    }
                    m_FetchInProgress = false;

                    // The increment does not use _PageNumber, so the first fetch started by Count
                    // for page 0 also moves the next page from 0 to 1.
                    m_NextPage++;
                }
            }
            catch (Exception ex)
            {
                // The count is set to 1 so exactly one ErrorListItem is shown. m_NextPage is not
                // advanced, so the next trigger retries the same page, although the trigger itself
                // has already moved.
                Log.Exception(ex);

                m_TotalRecords = 1;
                m_HasErrorFetching = true;
                m_FetchInProgress = false;
            }

            // Raised after both success and failure, so the UI always rebinds and picks up the new
            // count or the error row.
            PageLoaded?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// The remembered flag is stored before the providers change. Saved sort and filter choices
        /// are always cleared first, so turning remembering off also discards choices saved
        /// earlier.
        /// </summary>
        public void ApplySearchFiltersSortThenRefresh(bool _SaveFiltersAndSort, bool _IsAudit = false)
        {
            Log.Debug($"{nameof(SummaryListProxy)} {nameof(ApplySearchFiltersSortThenRefresh)} {nameof(_SaveFiltersAndSort)} {_SaveFiltersAndSort}");
            UpdateFilterAndSortRememberedStateTo(_SaveFiltersAndSort);
            SortProvider.ClearAnySaved();
            FilterProvider.ClearAnySaved();

            if (_SaveFiltersAndSort)
            {
                Log.Debug($"{nameof(SummaryListProxy)} - user='{ApplicationState.UserID}': Saving Filters and sort for the user.");
                SortProvider.Save();
                FilterProvider.Save();
            }
            Refresh(_IsAudit);
        }

        /// <summary>
        /// For audits, the cached records and paging position are kept and the UI is only told to
        /// redraw. Otherwise, clearing the cache and setting the count to -1 makes the next Count
        /// read 0 locally and fetch page 0 again with the new criteria.
        /// </summary>
        public void Refresh(bool _IsAudit)
        {
            Log.Debug("SummaryListProxy Refresh ");
            if (!_IsAudit)
            {
                ClearAllSummaryRecords();
                m_TotalRecords = -1;
                m_NextPage = 0;
                m_NextLoadTrigger = 0;
            }
            PageLoaded?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Writes the flag for the current user on the field that matches ListType. Any other list
        /// type changes nothing, but the write transaction is still committed.
        /// </summary>
        private void UpdateFilterAndSortRememberedStateTo(bool _Remember)
        {
            Log.Debug($"{nameof(SummaryListProxy)} {nameof(UpdateFilterAndSortRememberedStateTo)} {nameof(_Remember)} {_Remember}");
            var realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
            var user = realm.Find<User>(ApplicationState.UserID);
            using (var t = realm.BeginWrite())
            {
                if (ListType.Equals(c_ListTypeAssets))
                {
                    user.AssetFiltersAndSortRemembered = _Remember;
                }
                else if (ListType.Equals(c_ListTypeWorkOrders))
                {
                    user.WorkOrderFiltersAndSortRemembered = _Remember;
                }
                else if (ListType.Equals(c_ListTypeProblems))
                {
                    user.ProblemFiltersAndSortRemembered = _Remember;
                }
                t.Commit();
            }
        }

        /// <summary>
        /// Two lambdas built separately have different parameter objects, so one body cannot simply
        /// be placed inside the other. This visitor rewrites one body to use the other lambda's
        /// parameter so both can sit under a single parameter.
        /// </summary>
        public class SwapVisitor : ExpressionVisitor
        {
            private readonly Expression m_From;
            private readonly Expression m_To;
            public SwapVisitor(Expression _From, Expression _To)
            {
                m_From = _From;
                m_To = _To;
            }
            public override Expression Visit(Expression _Node)
            {
                // Matches by reference equality and returns the replacement without visiting its
                // children.
                return _Node == m_From ? m_To : base.Visit(_Node);
            }
        }

        /// <summary>
        /// Selects which person hierarchy key a People filter compares against; None uses
        /// PersonHierarchyKey.
        /// </summary>
        public enum SubType
        {
            None = 0,
            Engineer = 1,
            Owner = 2,
            Caller = 3,
        }

        /// <summary>
        /// Culture-aware, case-insensitive substring test that returns false when either string is
        /// null or empty. Example: searching "pump" in "Main PUMP" finds index 5 and returns true.
        /// </summary>
        private static bool ContainsIgnoreCase(string _Text, string _SearchString)
        {
            return !string.IsNullOrEmpty(_Text) && !string.IsNullOrEmpty(_SearchString) && !(CultureInfo.CurrentCulture.CompareInfo.IndexOf(_Text, _SearchString, CompareOptions.IgnoreCase) < 0);
        }

        protected IQueryable<T> FilterItemsBySearchString<T>(IQueryable<T> _Items) where T : ISearchable
        {
            // A blank or whitespace search leaves the query unchanged, so no filtering cost is
            // paid.
            if (string.IsNullOrWhiteSpace(SearchString))
                return _Items;

            Log.Debug($"{nameof(SummaryListProxy)} {nameof(FilterItemsBySearchString)} SearchString={SearchString}");
            // Any and Count run the query against the provider, so the log lines cost extra query
            // executions on large sets.
            if (_Items != null && _Items.Any())
            {
                Log.Debug($"{nameof(SummaryListProxy)} {nameof(FilterItemsBySearchString)} Items.Count={_Items.Count()}");
                // An item matches when its code or description contains the search text ignoring
                // case, or its barcode contains it under the BarcodeStringComparison setting.
                _Items = _Items.Where(a => (ContainsIgnoreCase((a as ISearchable).Code, SearchString)) 
                                        || ((ContainsIgnoreCase((a as ISearchable).Description, SearchString))
                                        || (((ISearchable)a).Barcode.Contains(SearchString, BarcodeStringComparison))
                                        ));
                Log.Debug($"...after the filter applied _Items.Count={_Items.Count()}");
            }
            else
            {
                Log.Debug($"{nameof(SummaryListProxy)} {nameof(FilterItemsBySearchString)} SearchString={SearchString} skip filter as there are no items");
            }
            return _Items;
        }

        protected IQueryable<T> FilterItemsByEntityIfAny<T>(IQueryable<T> _Items) where T : IFilterable
        {
            // Maps each entity type to its list of predicates; the lists are later ORed internally
            // and ANDed together.
            var ret = new Dictionary<string, List<Expression<Func<T, bool>>>>();
            foreach (var item in FilterProvider.AvailableFilterSets)
            {
                if (item.HasAnyItems)
                {
                    Log.Debug($"{nameof(SummaryListProxy)} {nameof(FilterItemsByEntityIfAny)} EntityType = {item.EntityType}");
                    // Dictionary.Add throws on a repeated key, so at most one filter set with
                    // items may carry each EntityType.
                    ret.Add(item.EntityType, new List<Expression<Func<T, bool>>>());
                    if (item.EntityType.Equals(Entities.Locations.ToString()))
                    {
                        foreach (var it in item.Items)
                        {
                            // The selected location is looked up by its code, and the match uses a
                            // hierarchy-key prefix, so choosing a location also keeps items in
                            // every location below it.
                            var filteredLocation = m_Realm.All<Locations>().FirstOrDefault(l => l.Code == it.Value);
                            ret[item.EntityType].Add(a => a.LocationHierarchyKey.StartsWith(filteredLocation.HierarchyKey));
                        }
                    }
                    if (item.EntityType.Equals(Entities.People.ToString()))
                    {
                        // Each subtype branch uses the same person lookup but tests a different
                        // hierarchy key on the item.
                        if (item.SubEntityType == SubType.None)
                        {
                            foreach (var it in item.Items)
                            {
                                var filteredPerson = m_Realm.All<People>().FirstOrDefault(l => l.Code == it.Value);
                                ret[item.EntityType].Add(a => a.PersonHierarchyKey.StartsWith(filteredPerson.HierarchyKey));
                            }
                        }
                        if (item.SubEntityType == SubType.Engineer)
                        {
                            foreach (var it in item.Items)
                            {
                                var filteredPerson = m_Realm.All<People>().FirstOrDefault(l => l.Code == it.Value);
                                ret[item.EntityType].Add(a => a.EngineerHierarchyKey.StartsWith(filteredPerson.HierarchyKey));
                            }
                        }
                        if (item.SubEntityType == SubType.Caller)
                        {
                            foreach (var it in item.Items)
                            {
                                var filteredPerson = m_Realm.All<People>().FirstOrDefault(l => l.Code == it.Value);
                                ret[item.EntityType].Add(a => a.CallerHierarchyKey.StartsWith(filteredPerson.HierarchyKey));
                            }
                        }
                        if (item.SubEntityType == SubType.Owner)
                        {
                            foreach (var it in item.Items)
                            {
                                var filteredPerson = m_Realm.All<People>().FirstOrDefault(l => l.Code == it.Value);
                                ret[item.EntityType].Add(a => a.OwnerHierarchyKey.StartsWith(filteredPerson.HierarchyKey));
                            }
                        }
                    }
                    if (item.EntityType.Equals(Entities.CostCentres.ToString()))
                    {
                        foreach (var it in item.Items)
                        {
                            var filteredCostCentre = m_Realm.All<CostCentres>().FirstOrDefault(l => l.Code == it.Value);
                            ret[item.EntityType].Add(a => a.CostCentreHierarchyKey.StartsWith(filteredCostCentre.HierarchyKey));
                        }
                    }
                    // Status codes must match exactly; a null filter value is compared as an empty
                    // string.
                    if (item.EntityType.Equals(Entities.ProblemStatuses.ToString()) || item.EntityType.Equals(Entities.WorkOrderStatuses.ToString()))
                    {
                        foreach (var it in item.Items)
                        {
                            ret[item.EntityType].Add(a => a.StatusCode.Equals(it.Value ?? string.Empty));
                        }
                    }
                    if (item.EntityType.Equals(c_EntityTypePriority))
                    {
                        foreach (var it in item.Items)
                        {
                            ret[item.EntityType].Add(a => a.PriorityCode.Equals(it.Value ?? string.Empty));
                        }
                    }
                    if (item.EntityType.Equals(Entities.ProblemEscalation.ToString()))
                    {
                        foreach (var it in item.Items)
                        {
                            ret[item.EntityType].Add(a => a.EscalationCode.Equals(it.Value ?? string.Empty));
                        }
                    }
                    if (item.EntityType.Equals(c_ServiceDate))
                    {
                        foreach (var it in item.Items)
                        {
                            // The value is a number of days parsed with the current culture, and a
                            // non-numeric value throws. Example: "7" keeps items serviced from now
                            // up to seven days ahead.
                            ret[item.EntityType].Add(a => a.ServiceDateTime >= DateTime.Now && a.ServiceDateTime <= DateTime.Now.AddDays(Double.Parse(it.Value)));
                        }
                    }
                }
            }
            // Filter sets of unrecognised entity types add empty lists, so filtering is skipped
            // only when every list is empty.
            var hasAnyFilter = false;
            foreach(var val in ret.Values)
            {
                if(val.Any())
                {
                    hasAnyFilter = true;
                    break;
                }
            }
            if(!hasAnyFilter)
            {
                return _Items;
            }
            // Example: Locations {L1, L2} and Priority {P1} merge into (location L1 || location
            // L2) && priority P1.
            Expression<Func<T, bool>> merged = null;
            foreach (var exprList in ret)
            {
                Expression<Func<T, bool>> group = null;
                for (int i = 0; i < exprList.Value.Count; i++)
                {
                    var item = exprList.Value[i];
                    if (group == null)
                    {
                        group = item;
                    }
                    else
                    {
                        // The accumulated body is rebound to the new item's parameter so both
                        // OrElse operands read the same parameter as the resulting lambda.
                        group = Expression.Lambda<Func<T, bool>>(
                            Expression.OrElse(new SwapVisitor(group.Parameters[0], item.Parameters[0]).Visit(group.Body)
                                                  , item.Body), item.Parameters);
                    }
                }
                // Empty lists are skipped so unrecognised entity types do not restrict the result.
                if (group == null)
                {
                    continue;
                }
                if (merged == null)
                {
                    merged = group;
                }
                else
                {
                    // The same parameter swap is applied for AndAlso, which ANDs each group's
                    // OR-chain onto the conditions merged so far.
                    merged = Expression.Lambda<Func<T, bool>>(
                        Expression.AndAlso(new SwapVisitor(merged.Parameters[0], group.Parameters[0]).Visit(merged.Body)
                                              , group.Body), group.Parameters);
                }
            }
            // merged is non-null here, because hasAnyFilter guarantees that at least one list
            // produced a group.
            return _Items.Where(merged);
        }

        /// <summary>
        /// Text keys always sort ascending whatever Order says, while date and time keys honour
        /// Order. Unknown keys, or no applied sort, leave the query order unchanged.
        /// </summary>
        protected IQueryable<T> SortItemsIfAny<T>(IQueryable<T> _Items) where T : RealmObject, ISortable
        {
            Log.Debug($"{nameof(SummaryListProxy)} {nameof(SortItemsIfAny)}");
            if (SortProvider.IsApplied)
            {
                var val = SortProvider.SelectedItem.Value;
                var order = SortProvider.SelectedItem.Order;
                if (val.Equals("S_Code"))
                {
                    _Items = _Items.OrderBy(a => a.Code);
                }
                else if (val.Equals("S_Barcode"))
                {
                    _Items = _Items.OrderBy(a => a.Barcode);
                }
                else if (val.Equals("S_SerialNumber"))
                {
                    _Items = _Items.OrderBy(a => a.SerialNumber);
                }
                else if (val.Equals("S_Description") || val.Equals("S_Summary"))
                {
                    _Items = _Items.OrderBy(a => a.Description);
                }
                else if (val.Equals("S_Priority"))
                {
                    _Items = _Items.OrderBy(a => a.PriorityCode);
                }
                else if (val.Equals("D_ServiceDate") || val.Equals("D_RequiredDate") || val.Equals("D_AuditLastDate"))
                {
                    // Service, required and last audit dates all sort on the same Date property.
                    _Items = order == SortOrder.Descending ? _Items.OrderByDescending(a => a.Date) : _Items.OrderBy(a => a.Date);
                }
                else if (val.Equals("D_DateClosed"))
                {
                    _Items = order == SortOrder.Descending ? _Items.OrderByDescending(a => a.Date) : _Items.OrderBy(a => a.Date);
                }
                else if (val.Equals("D_CreateDate") || val.Equals("D_DateRaised") || val.Equals("D_DateReg"))
                {
                    _Items = order == SortOrder.Descending ? _Items.OrderByDescending(a => a.CreationDate) : _Items.OrderBy(a => a.CreationDate);
                }
                else if (val.Equals("D_IssueDate") || val.Equals("T_IssueTime"))
                {
                    _Items = order == SortOrder.Descending ? _Items.OrderByDescending(a => a.IssueDateTime) : _Items.OrderBy(a => a.IssueDateTime);
                }
                else if (val.Equals("D_ReturnDate") || val.Equals("T_ReturnTime"))
                {
                    _Items = order == SortOrder.Descending ? _Items.OrderByDescending(a => a.ReturnDateTime) : _Items.OrderBy(a => a.ReturnDateTime);
                }
            }
            return _Items;
        }
    }
}
