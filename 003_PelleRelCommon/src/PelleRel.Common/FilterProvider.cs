using PelleRel.Common.LocalModel;
using Realms;
using System.Collections.Generic;
using System.Linq;

namespace PelleRel.Common
{
    /// <summary>
    /// Holds the filter sets offered by a summary list and keeps the chosen filters of the user when they are remembered.
    /// </summary>
    public class FilterProvider
    {
        private readonly string m_SummaryListType;

        /// <summary>
        /// The filter sets the list offers, each with the items the user chose
        /// </summary>
        public List<FilterSet> AvailableFilterSets { get; }

        /// <summary>
        /// The given sets are filled with the remembered filters right away, so the caller's
        /// FilterSet objects are changed.
        /// </summary>
        public FilterProvider(string _SummaryListType, List<FilterSet> _AvailableFilterSets)
        {
            m_SummaryListType = _SummaryListType;

            AvailableFilterSets = _AvailableFilterSets;

            SetSaved();
        }

        /// <summary>
        /// Remembered filters are loaded only when the user's flag for this list type is set, and
        /// an unknown list type counts as not remembered. A saved item whose entity type and sub
        /// type match no offered set is dropped. Duplicate values are skipped by FilterSet.Add.
        /// </summary>
        private void SetSaved()
        {
            Realm m_RealmDb = Realm.GetInstance(Configuration.GetRealmConfiguration());
            // The current user must exist in the database, because its flags are read below.
            var user = m_RealmDb.Find<User>(ApplicationState.UserID);

            bool IsFiltersAndSortRemembered = false;

            if (m_SummaryListType.Equals(SummaryListProxy.c_ListTypeAssets))
            {
                IsFiltersAndSortRemembered = user.AssetFiltersAndSortRemembered;
            }
            else if (m_SummaryListType.Equals(SummaryListProxy.c_ListTypeWorkOrders))
            {
                IsFiltersAndSortRemembered = user.WorkOrderFiltersAndSortRemembered;
            }
            else if (m_SummaryListType.Equals(SummaryListProxy.c_ListTypeProblems))
            {
                IsFiltersAndSortRemembered = user.ProblemFiltersAndSortRemembered;
            }
            if (!IsFiltersAndSortRemembered)
            {
                return;
            }

            // The matches are copied to a list first so that the live query is not read while the
            // sets change.
            foreach (var filterItem in user.FilterItems.Where(f => f.ListType.Equals(m_SummaryListType)).ToList())
            {
                var filterSet = AvailableFilterSets.FirstOrDefault(s => s.EntityType.Equals(filterItem.EntityType) && (int)s.SubEntityType == filterItem.SubEntityType);

                filterSet?.Add(new FilterPresentationItem(filterItem.DisplayValue, filterItem.Value));
            }
        }

        /// <summary>
        /// Stores the chosen filters of the user for this list
        /// </summary>
        public void Save()
        {
            // Adds a row for every chosen item and removes nothing. Earlier rows for this list
            // stay until ClearAnySaved runs.
            Realm m_RealmDb = Realm.GetInstance(Configuration.GetRealmConfiguration());

            using (var transaction = m_RealmDb.BeginWrite())
            {
                foreach (var filterSet in AvailableFilterSets)
                {
                    foreach (var item in filterSet.Items)
                    {
                        m_RealmDb.Add(new FilterItem(m_SummaryListType, filterSet.EntityType, (int)filterSet.SubEntityType, item.DisplayValue, item.Value), false);
                    }
                }

                transaction.Commit();
            }
        }

        /// <summary>
        /// Removes the stored filters of the user for this list
        /// </summary>
        public void ClearAnySaved()
        {
            Realm m_RealmDb = Realm.GetInstance(Configuration.GetRealmConfiguration());
            var user = m_RealmDb.Find<User>(ApplicationState.UserID);

            using (var transaction = m_RealmDb.BeginWrite())
            {
                // The matches are copied to a list because removing objects would change the live
                // query while it is being walked.
                var savedFilterItems = user.FilterItems.Where(f => f.ListType.Equals(m_SummaryListType)).ToList();

                foreach (var sf in savedFilterItems)
                {
                    m_RealmDb.Remove(sf);
                }

                transaction.Commit();
            }
        }
    }

    /// <summary>
    /// The filters of one entity type (and sub type) of a summary list; the list keeps a row that matches any of them.
    /// </summary>
    public class FilterSet
    {
        public string EntityType { get; }

        public SummaryListProxy.SubType SubEntityType { get; }

        public string Label { get; }

        public List<FilterPresentationItem> Items { get; } = new List<FilterPresentationItem>();

        public bool HasAnyItems { get { return Items.Any(); } }

        public FilterSet(string _EntityType, SummaryListProxy.SubType _SubEntityType, string _Label)
        {
            EntityType = _EntityType;
            SubEntityType = _SubEntityType;
            Label = _Label;
        }

        /// <summary>
        /// Adds the item unless one with the same value is already in the set
        /// </summary>
        /// <returns>true when the item was added</returns>
        public bool Add(FilterPresentationItem _Item)
        {
            // Duplicates are judged by Value alone with an ordinal comparison, so the same value
            // under another display text is rejected.
            if (Items.Any(i => i.Value == _Item.Value))
            {
                return false;
            }
            Items.Add(_Item);
            return true;
        }

        public void RemoveAt(int _Index)
        {
            Items.RemoveAt(_Index);
        }

        public void ClearAll()
        {
            Items.Clear();
        }
    }

    /// <summary>
    /// DisplayValue is what the user sees, and Value is what is compared and stored. ToString
    /// returns the display text, for views that render an item through it.
    /// </summary>
    public class FilterPresentationItem
    {
        public string DisplayValue { get; }

        public string Value { get; }

        public FilterPresentationItem(string _DisplayValue, string _Value)
        {
            DisplayValue = _DisplayValue;
            Value = _Value;
        }

        public override string ToString() => DisplayValue;
    }
}
