/*
 * Provides pick-list fields whose rows are Realm objects, plus a placeholder row for "no value".
 * The generic field fills List on demand from one of three sources: a ListProvider, a Filter
 * expression, or every object of type T in the realm. Assigning Filter or ListProvider clears List
 * and refills it at once. Selection works by code through Realm's Find, or by a barcode search
 * that must match exactly one object. After a selection, any error message is cleared.
 */
using System.Collections.Generic;

using Realms;
using MobileBase;
using BRARENEX.MobileBase.Interface;
using System.Linq.Expressions;
using System.Linq;

namespace BRARENEX.MobileBase.PresentationFields
{
    public abstract class ListableEntityPresentationField : BasePresentationField
    {
        public List<IListableEntity> List { get; }
        public bool ShowBarcode { get; set; } = false;
        /// <summary>
        /// This text labels the blank row and is shown as DisplayValue when no entity is selected.
        /// </summary>
        public string BlankItemDisplayName { get; set; } = "None";

        protected ListableEntityPresentationField()
        {
            FieldType = m_FieldType_List;
            List = new List<IListableEntity>();
        }

        /// <summary>
        /// The blank row has an empty Code, returns its display text from HierarchyName and
        /// ToString, and is always selectable.
        /// </summary>
        public class BlankListItem : IListableEntity
        {
            public BlankListItem(string _BlankItemDisplay)
            {
                Code = string.Empty;
                DisplayName = _BlankItemDisplay;
                Description = _BlankItemDisplay;
                EntityTypeAbbr = string.Empty;
                Barcode = string.Empty;
            }

            public string Code { get; set; }
            public string DisplayName { get; set; }
            public string Description { get; set; }
            public string HierarchyName
            {
                get
                {
                    return DisplayName;
                }
            }
            public string Barcode { get; set; }
            public string EntityTypeAbbr { get; set; }
            public bool IsSelectable
            {
                get
                {
                    return true;
                }
            }

            public override string ToString()
            {
                return DisplayName;
            }

        }

        public abstract void SelectItem(string _Code);
        public abstract bool SelectItemByBarcode(string _Barcode);
        public abstract void PopulateItems();
    }

    public class ListableEntityPresentationField<T> : ListableEntityPresentationField where T : RealmObject, IListableEntity, new()
    {
        protected readonly RealmConfigurationBase m_RealmConfiguration;
        protected readonly T DefaultValue;

        private Expression<System.Func<T, bool>> m_Filter;
        private ListProvider<T> m_ListProvider;

        public ListableEntityPresentationField(Realms.RealmConfigurationBase _RealmConfiguration)
        {
            m_RealmConfiguration = _RealmConfiguration;
            DefaultValue = null;
            Value = null;
        }

        public ListableEntityPresentationField(Realms.RealmConfigurationBase _RealmConfiguration, T _Value)
        {
            m_RealmConfiguration = _RealmConfiguration;
            DefaultValue = _Value;
            Value = _Value;
        }

        /// <summary>
        /// Find looks the object up by primary key. When no object matches, both DefaultValue and
        /// Value start as null.
        /// </summary>
        public ListableEntityPresentationField(Realms.RealmConfigurationBase _RealmConfiguration, string _ItemCode)
        {
            m_RealmConfiguration = _RealmConfiguration;
            var ListableEntity = Realms.Realm.GetInstance(m_RealmConfiguration).Find<T>(_ItemCode);
            DefaultValue = ListableEntity;
            Value = ListableEntity;
        }

        public Expression<System.Func<T, bool>> Filter
        {
            get
            {
                return m_Filter;
            }
            set
            {
                m_Filter = value;
                // The list must be cleared first, because PopulateItems does nothing while List
                // holds entries.
                List.Clear();
                PopulateItems();
            }
        }

        public ListProvider<T> ListProvider
        {
            get
            {
                return m_ListProvider;
            }
            set
            {
                // ListProvider takes priority over Filter in PopulateItems, so setting it
                // overrides any filter.
                m_ListProvider = value;
                List.Clear();
                PopulateItems();
            }
        }

        public override string DisplayValue
        {
            get
            {
                return (Value as IListableEntity)?.DisplayName ?? BlankItemDisplayName;
            }
        }
        public override string PreviousDisplayValue
        {
            get
            {
                return (PreviousValue as IListableEntity)?.DisplayName ?? BlankItemDisplayName;
            }
        }

        public override void PopulateItems()
        {
            // Filling happens only when List is empty, so repeated calls do nothing until a setter
            // clears it.
            if (List.Count == 0)
            {
                if (ListProvider != null)
                {
                    // The provider receives the current Value cast to T, which is null when Value
                    // is empty or not a T.
                    List.AddRange(ListProvider(Value as T));
                }
                else if (Filter != null)
                {
                    var Realm = Realms.Realm.GetInstance(m_RealmConfiguration);
                    List.AddRange(Realm.All<T>().Where(Filter));
                }
                else
                {
                    var Realm = Realms.Realm.GetInstance(m_RealmConfiguration);
                    List.AddRange(Realm.All<T>());
                }

                if(!IsMandatory)
                {
                    // The blank row goes in at index 0 only for optional fields, which shifts
                    // every entity's position in the list by one.
                    List.Insert(0, new BlankListItem(BlankItemDisplayName));
                }
            }
        }


        public override void ClearValue(bool _InvokeValueChanged = true)
        {
            // Both sides are compared as object, so this is a reference comparison: a different
            // object for the same record counts as a change.
            if (Value != (object)DefaultValue)
            {
                Value = DefaultValue;
                if (_InvokeValueChanged)
                {
                    this.OnValueChanged();
                }
            }
            // The error is cleared even when the value was already the default.
            if(HasError)
            {
                ErrorMessage = string.Empty;
            }
        }

        public override void SelectItem(string _ItemCode)
        {
            // With no current value, the field updates for any code except exactly "". For
            // example, a code of " " reaches the branch below, sets Value to null and still raises
            // OnValueChanged. With a current value, the field updates only when the codes differ.
            if (Value == null ? _ItemCode != string.Empty : (Value as T).Code != _ItemCode)
            {
                if (string.IsNullOrWhiteSpace(_ItemCode))
                {
                    Value = null;
                }
                else
                {
                    var SelectedItem = Realms.Realm.GetInstance(m_RealmConfiguration).Find<T>(_ItemCode);
                    if (SelectedItem != null)
                    {
                        Value = SelectedItem;
                    }
                    else
                    {
                        // An unknown code clears the selection rather than keeping the previous
                        // entity.
                        Value = null;
                    }
                }

                this.OnValueChanged();
            }
            if (this.HasError)
            {
                this.ErrorMessage = string.Empty;
            }
        }



        public override bool SelectItemByBarcode(string _Barcode)
        {
            // The match is a case-insensitive substring test on Code or Barcode. Objects with a
            // null Barcode are excluded even when their Code matches.
            var ListableEntities = Realms.Realm.GetInstance(m_RealmConfiguration).All<T>().Where(i => i.Barcode != null && (i.Code.Contains(_Barcode, System.StringComparison.OrdinalIgnoreCase) || i.Barcode.Contains(_Barcode, System.StringComparison.OrdinalIgnoreCase)));
            // Zero or several matches select nothing. For example, "12" matching the codes "A12"
            // and "B120" gives 2, so the method returns false.
            if (ListableEntities.Count() != 1)
            {
                return false;
            }
            SelectItem(ListableEntities.First().Code);
            return true;
        }

    }
}
