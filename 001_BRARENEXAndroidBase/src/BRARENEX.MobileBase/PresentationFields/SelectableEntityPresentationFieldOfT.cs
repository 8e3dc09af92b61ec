/*
 * Binds a form field to Realm objects of type T. A selection can be found by code, by integer
 * primary key or by partial barcode or code text. SelectItem is the common path: it queries Realm
 * with the shared m_RealmConfiguration, records the hit as a recent item, sets Value and may raise
 * the change event. PopulateTypeAhead fills the shared List with recent or suggested entries,
 * capped at c_MaxTypeaheadItemCount.
 */
using Realms;
using MobileBase;
using System;
using System.Linq;
using System.Collections.Generic;
using BRARENEX.MobileBase.Interface;
using System.Linq.Expressions;
using System.ComponentModel;

namespace BRARENEX.MobileBase.PresentationFields
{
    public sealed class SelectableEntityPresentationField<T> : SelectableEntityPresentationField where T : RealmObject, ISelectableEntity
    {
        /// <summary>
        /// When set, this replaces GetSuggestedItems and is called with the search text and this
        /// field.
        /// </summary>
        public GetCustomSuggestItems GetCustomSuggestItems { get; set; }

        public SelectableEntityPresentationField(RealmConfigurationBase _RealmConfiguration) : base(_RealmConfiguration)
        {
        }

        public SelectableEntityPresentationField(RealmConfigurationBase _RealmConfiguration, string _ItemCode) : this(_RealmConfiguration, _ItemCode, false)
        {
        }

        /// <summary>
        /// Only items whose IsFolder equals _SelectParent can match, so a parent field binds only
        /// to folders. If nothing matches, Value, ItemCode and EntityType all end up null.
        /// </summary>
        public SelectableEntityPresentationField(RealmConfigurationBase _RealmConfiguration, string _ItemCode, bool _SelectParent) : base(_RealmConfiguration)
        {
            SelectParent = _SelectParent;

            var selectedItem = Realm.GetInstance(_RealmConfiguration).All<T>().FirstOrDefault(x => x.Code == _ItemCode && x.IsFolder == _SelectParent);
            Value = selectedItem;
            ItemCode = selectedItem?.Code;
            EntityType = selectedItem?.EntityTypeAbbr;
        }

        public SelectableEntityPresentationField(RealmConfigurationBase _RealmConfiguration, T _Value) : base(_RealmConfiguration)
        {
            Value = _Value;
            ItemCode = _Value?.Code;
            EntityType = _Value?.EntityTypeAbbr;
        }

        /// <summary>
        /// The change event fires only if a value was actually removed, but any error message is
        /// cleared either way.
        /// </summary>
        public override void ClearValue(bool _InvokeValueChanged = true)
        {
            if (Value != null)
            {
                Value = null;

                if (_InvokeValueChanged)
                {
                    OnValueChanged();
                }
            }

            if (HasError)
            {
                ErrorMessage = string.Empty;
            }
        }

        public override void SelectItem(string _ItemCode, bool _TriggerValueChange = true)
        {
            // Reselecting the current code skips the lookup and the event, but it still clears the
            // error below.
            if (Value == null || ((T)Value).Code != _ItemCode)
            {
                ItemCode = _ItemCode;

                var realmInstance = Realm.GetInstance(m_RealmConfiguration);
                ISelectableEntity item = realmInstance.All<T>().FirstOrDefault(x => x.Code.Equals(ItemCode));

                // If no code matches, a numeric code is tried as the primary key; for example,
                // "42" with no code "42" calls Find<T>(42).
                if (item == null && int.TryParse(ItemCode, out int id))
                {
                    item = realmInstance.Find<T>(id);
                }

                // When no item is found, the field is emptied and the change event still fires if
                // requested.
                if (item == null)
                {
                    ItemCode = string.Empty;
                    Value = null;
                }
                else
                {
                    AddOrUpdateRecentItem(item);
                    Value = item;
                }

                if (_TriggerValueChange)
                {
                    OnValueChanged();
                }
            }

            if (HasError)
            {
                ErrorMessage = string.Empty;
            }
        }

        public override bool SelectItemByBarcode(string _Barcode, bool _TriggerValueChange = true)
        {
            // Items with a null Barcode are excluded even if their Code matches. Matching is a
            // case-insensitive substring test on Code or Barcode.
            IQueryable<T> results = Realm.GetInstance(m_RealmConfiguration).All<T>().Where(i => i.Barcode != null && (i.Code.Contains(_Barcode, StringComparison.OrdinalIgnoreCase) || i.Barcode.Contains(_Barcode, StringComparison.OrdinalIgnoreCase)));

            if (!results.Any())
            {
                return false;
            }

            // Only the first match's Code is passed on, and SelectItem queries Realm again by that
            // code.
            SelectItem(results.First().Code, _TriggerValueChange);
            return true;
        }

        public override bool PopulateTypeAhead(string _Value, out string _Header)
        {
            _Value = _Value ?? string.Empty;
            IQueryable<IListableEntity> items;

            // Null counts as empty. For example, "ab" (length 2) shows recent items, while "abc"
            // switches to suggestions.
            if (_Value.Length <= 2)
            {
                _Header = "Most recent";
                items = GetCustomRecentItems == null ? GetRecentItems() : GetCustomRecentItems(this);
            }
            else
            {
                _Header = "Suggestions";
                items = GetCustomSuggestItems == null ? GetSuggestedItems(_Value) : GetCustomSuggestItems(_Value, this);
            }

            // The list is rebuilt each call and stops adding items once it reaches the cap.
            List.Clear();

            foreach (IListableEntity item in items)
            {
                List.Add(item);

                if (List.Count >= c_MaxTypeaheadItemCount)
                {
                    break;
                }
            }

            return List.Any();
        }

        /// <summary>
        /// Folders are dropped unless SelectParent is set. The remaining items are loaded into
        /// memory, then matched when they are selectable with a Description containing the text, or
        /// when their Barcode contains it, ignoring case.
        /// </summary>
        private IQueryable<IListableEntity> GetSuggestedItems(string _SearchValue)
        {
            IQueryable<T> items = Realm.GetInstance(m_RealmConfiguration).All<T>();

            if (!SelectParent)
            {
                items = items.Where(i => !i.IsFolder);
            }

            return items.ToList().Where(i => (i.IsSelectable && i.Description != null && i.Description.Contains(_SearchValue, StringComparison.OrdinalIgnoreCase)) || (i.Barcode != null && i.Barcode.Contains(_SearchValue, StringComparison.OrdinalIgnoreCase))).AsQueryable();
        }
    }
}
