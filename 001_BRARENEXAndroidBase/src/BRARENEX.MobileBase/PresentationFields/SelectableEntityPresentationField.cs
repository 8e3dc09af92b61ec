/*
 * Serves as the base for fields that pick a Realm entity by typeahead, barcode or recent history.
 * Subclasses supply selection and typeahead; this class supplies display text, a picker event and
 * a recent-items store. Each recent item is a RecentItem record keyed by entity type abbreviation
 * and code, with a timestamp and the job contexts it was chosen in. GetRecentItems returns the
 * records for this field's EntityType, newest first.
 */
using System.Collections.Generic;
using System.Linq;

using Realms;

using MobileBase;
using BRARENEX.MobileBase.Interface;

namespace BRARENEX.MobileBase.PresentationFields
{
    public abstract class SelectableEntityPresentationField : BasePresentationField
    {
        /// <summary>
        /// This is the limit for typeahead entries, exposed for subclasses; nothing in this class
        /// applies it.
        /// </summary>
        public const int c_MaxTypeaheadItemCount = 15;
        protected readonly RealmConfigurationBase m_RealmConfiguration;

        /// <summary>
        /// Each recorded recent item gains this context in its JobContexts.
        /// </summary>
        public string JobContext { get; set; }
        public bool SelectParent { get; set; }
        /// <summary>
        /// GetRecentItems matches this value exactly against RecentItem.EntityTypeAbbr, so the
        /// default empty string matches only records with an empty type.
        /// </summary>
        public string EntityType { get; set; } = string.Empty;
        public List<IListableEntity> List { get; }
        public GetCustomRecentItems GetCustomRecentItems { get; set; }
        public ShowBarcode ShowBarcode { get; set; } = ShowBarcode.OnFocus;
        public bool IsOpen { get; set; }
        /// <summary>
        /// For example, with Label "Asset" this returns "No Asset". It is used only for the
        /// previous value; the current DisplayValue falls back to an empty string instead.
        /// </summary>
        public string NoValueDisplay
        {
            get
            {
                return "No " + Label;
            }
        }
        public string ItemCode { get; set; }
        public string RelatedItemCode { get; set; }

        protected SelectableEntityPresentationField(RealmConfigurationBase _RealmConfiguration)
        {
            m_RealmConfiguration = _RealmConfiguration;
            FieldType = m_FieldType_SelectableEntity;
            List = new List<IListableEntity>();
        }

        public override string DisplayValue
        {
            get
            {
                return (Value as IListableEntity)?.HierarchyName ?? string.Empty;
            }
        }

        public override string PreviousDisplayValue
        {
            get
            {
                return (PreviousValue as IListableEntity)?.HierarchyName ?? NoValueDisplay;
            }
        }
        public override void ClearPin()
        {
            // The picker is marked closed before the base class clears the pin.
            IsOpen = false;
            base.ClearPin();
        }
        public void ResetValue()
        {
            // This re-notifies listeners without changing Value.
            OnValueChanged();
        }

        public abstract void SelectItem(string _ItemCode, bool _TriggerValueChange = true);
        public abstract bool SelectItemByBarcode(string _Barcode, bool _TriggerValueChange = true);

        /// <summary>
        /// The header text for the results is returned through the out parameter.
        /// </summary>
        public abstract bool PopulateTypeAhead(string _Value, out string _Header);

        #region Events And Handlers

        public event PickerSelectedHandler PickerSelected;

        public virtual void OnPickerSelected(int _Position)
        {
            // The position passed to OnPickerSelected travels to subscribers inside the event
            // args.
            PickerSelected?.Invoke(this, new PickerSelectedEventArgs(this, _Position));
        }

        #endregion

        protected IQueryable<IListableEntity> GetRecentItems()
        {
            // The query is lazy, so it reflects writes made after this call, and sorting by
            // Timestamp puts the newest item first.
            return Realms.Realm.GetInstance(m_RealmConfiguration).All<BRARENEX.MobileBase.Model.RecentItem>()
                               .Where(i => i.EntityTypeAbbr.Equals(EntityType))
                               .OrderByDescending(i => i.Timestamp);
        }
        /// <summary>
        /// The existing record is matched on the selected item's own EntityTypeAbbr, not on this
        /// field's EntityType. A repeat selection updates that record in place instead of adding a
        /// second one.
        /// </summary>
        protected void AddOrUpdateRecentItem(ISelectableEntity _SelectedItem)
        {
            var Realm = Realms.Realm.GetInstance(m_RealmConfiguration);

            var ExistingItems = Realm.All<BRARENEX.MobileBase.Model.RecentItem>()
                                     .Where(e => e.EntityTypeAbbr == _SelectedItem.EntityTypeAbbr && e.Code == _SelectedItem.Code);

            if (ExistingItems.Any())
            {
                using (Transaction Transaction = Realm.BeginWrite())
                {
                    try
                    {
                        var RecentItem = ExistingItems.First();
                        RecentItem.Timestamp = System.DateTime.Now;
                        // A context is added at most once per record, however often the item is
                        // picked again.
                        if (!RecentItem.JobContexts.Contains(JobContext))
                        {
                            RecentItem.JobContexts.Add(JobContext);
                        }
                        Transaction.Commit();
                    }
                    catch (System.Exception)
                    {
                        // Write failures are rolled back and swallowed, so the caller is not told
                        // that nothing was saved.
                        Transaction.Rollback();
                    }
                }
            }
            else
            {
                using (Transaction Transaction = Realm.BeginWrite())
                {
                    try
                    {
                        // The new record copies display and hierarchy data from the selected item,
                        // so later changes to the source entity do not appear here.
                        var recentItem = new BRARENEX.MobileBase.Model.RecentItem();
                        recentItem.Code = _SelectedItem.Code;
                        recentItem.DisplayName = _SelectedItem.DisplayName;
                        recentItem.HierarchyName = _SelectedItem.HierarchyName;
                        recentItem.HierarchyKey = _SelectedItem.HierarchyKey;
                        recentItem.IsFolder = _SelectedItem.IsFolder;
                        recentItem.IsSelectable = _SelectedItem.IsSelectable;
                        recentItem.IsCaptured = _SelectedItem.IsCaptured;
                        recentItem.EntityTypeAbbr = _SelectedItem.EntityTypeAbbr;
                        recentItem.Timestamp = System.DateTime.Now;
                        recentItem.JobContexts.Add(JobContext);
                        // The second argument turns off update-on-existing: the record is only
                        // added and never merged into an existing one.
                        Realm.Add(recentItem, false);
                        Transaction.Commit();
                    }
                    catch (System.Exception)
                    {
                        Transaction.Rollback();
                    }
                }
            }
        }
    }
}
