/*
 * Holds the sort options offered for one summary list and the option currently chosen, and turns
 * that choice into an ORDER BY clause. The constructor restores a selection. If the current User
 * in Realm, found by ApplicationState.UserID, has the remember flag set for this list type, the
 * saved SortItem is used; otherwise the first available option is. Save writes the selection to
 * Realm and ClearAnySaved removes the saved entries for this list type, each opening its own Realm
 * instance.
 */
using Android.Widget;
using PelleRel.Common.LocalModel;
using Realms;
using System;
using System.Collections.Generic;
using System.Linq;
using static Android.Icu.Text.Transliterator;

namespace PelleRel.Common
{
    public class SortProvider
    {
        /// <summary>
        /// Compared against the literals ListTypeAssets, ListTypeWorkOrders and ListTypeProblems,
        /// and stored on saved SortItems to tell lists apart.
        /// </summary>
        private readonly string m_SummaryListType;

        /// <summary>
        /// Builds a new instance on every access; with an empty list type and no items,
        /// SelectedItem ends up null and IsApplied is false.
        /// </summary>
        public static SortProvider Empty { get { return new SortProvider(string.Empty, new SortPresentationItem[] { }); } }

        public SortPresentationItem[] AvailableItems { get; }

        public SortPresentationItem SelectedItem { get; set; }

        public bool IsApplied { get { return SelectedItem != null; } }

        public SortProvider(string _SummaryListType, SortPresentationItem[] _AvailableSortItems)
        {
            m_SummaryListType = _SummaryListType;

            AvailableItems = _AvailableSortItems;

            SetSavedOrDefault();
        }

        private void SetSavedOrDefault()
        {
            Realm m_RealmDb = Realm.GetInstance(Configuration.GetRealmConfiguration());
            // In the three branches below, user is read without a null check, so a list type
            // matching those literals needs a User with this ID to exist.
            var user = m_RealmDb.Find<User>(ApplicationState.UserID);

            bool IsFiltersAndSortRemembered = false;

            // Any other list type leaves the flag false, so the first available option is chosen.
            if (m_SummaryListType.Equals("ListTypeAssets"))
            {
                IsFiltersAndSortRemembered = user.AssetFiltersAndSortRemembered;
            }
            else if (m_SummaryListType.Equals("ListTypeWorkOrders"))
            {
                IsFiltersAndSortRemembered = user.WorkOrderFiltersAndSortRemembered;
            }
            else if (m_SummaryListType.Equals("ListTypeProblems"))
            {
                IsFiltersAndSortRemembered = user.ProblemFiltersAndSortRemembered;
            }
            if (IsFiltersAndSortRemembered)
            {
                var retrievedSortItem = user.SortItems.Where(s => s.ListType.Equals(m_SummaryListType)).FirstOrDefault();

                if (retrievedSortItem != null)
                {
                    // When no available option has the saved Value, a new item is built from the
                    // saved label and value so the saved sort still applies. Direction is not
                    // restored: a new item starts Ascending and a matched one keeps its current
                    // Order.
                    SelectedItem = AvailableItems.FirstOrDefault(a => a.Value.Equals(retrievedSortItem.Value)) ?? new SortPresentationItem(retrievedSortItem.Label, retrievedSortItem.Value);
                }
                else
                {
                    SelectedItem = AvailableItems.FirstOrDefault();
                }
            }
            else
            {
                SelectedItem = AvailableItems.FirstOrDefault();
            }
        }

        public void Save()
        {
            Realm m_RealmDb = Realm.GetInstance(Configuration.GetRealmConfiguration());

            using (var transaction = m_RealmDb.BeginWrite())
            {
                // The label is saved from DisplayValue and Order is not saved; SelectedItem must
                // be non-null here.
                var sortItem = new SortItem(m_SummaryListType, SelectedItem.DisplayValue, SelectedItem.Value);

                m_RealmDb.Add(sortItem, false);

                transaction.Commit();
            }
        }

        public void ClearAnySaved()
        {
            Realm m_RealmDb = Realm.GetInstance(Configuration.GetRealmConfiguration());
            var user = m_RealmDb.Find<User>(ApplicationState.UserID);

            using (var transaction = m_RealmDb.BeginWrite())
            {
                var savedSortItems = user.SortItems.Where(s => s.ListType.Equals(m_SummaryListType));

                foreach (var ss in savedSortItems)
                {
                    m_RealmDb.Remove(ss);
                }

                transaction.Commit();
            }
        }

        public string GetOrderByClause()
        {
            // Example: Value "Name" with Descending gives "ORDER BY Name DESC"; SelectedItem must
            // be set.
            string asc_Or_Desc = SelectedItem.Order == SortOrder.Ascending ? " ASC" : " DESC";
            return string.Format("ORDER BY {0}{1}", SelectedItem.Value, asc_Or_Desc);
        }
    }

    /// <summary>
    /// One sort option: a label shown to the user (also returned by ToString), the value placed in
    /// the ORDER BY clause, and a settable direction that starts Ascending.
    /// </summary>
    public class SortPresentationItem
    {
        public string DisplayValue { get; }

        public string Value { get; }

        public SortOrder Order { get; set; }

        public SortPresentationItem(string _DisplayValue, string _Value)
        {
            DisplayValue = _DisplayValue;
            Value = _Value;
            Order = SortOrder.Ascending;
        }

        public override string ToString() => DisplayValue;
    }
}
