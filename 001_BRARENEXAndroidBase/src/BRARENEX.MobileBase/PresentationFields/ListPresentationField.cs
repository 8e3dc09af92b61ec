/*
 * Offers a non-generic list field, so callers can read boxed items and select an object without
 * knowing the item type. The generic subclass takes its items either from a fixed array or from a
 * function that is invoked again on every read of Items. It keeps the current item unchecked and
 * checks it lazily: reading Value replaces the current item with DefaultValue whenever it is null,
 * default(T) or absent from Items.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BRARENEX.MobileBase.PresentationFields
{
    public abstract class ListPresentationField : BasePresentationField
    {
        /// <summary>
        /// DisplayValue shows this text when ItemValue is null.
        /// </summary>
        public const string c_NullDisplayValue = "None";

        public abstract object[] BoxedItems { get;  }
        public abstract void SelectItem(object _Item);
    }

    public class ListPresentationField<T> : ListPresentationField
    {
        private readonly T[] m_Items;
        private readonly Func<T[]> m_ComputedItems;
        private T m_CurrentItem;

        #region Properties
        public override object[] BoxedItems
        {
            get
            {
                var Result = new List<object>();
                foreach (var Item in Items)
                {
                    var BoxedItem = (object)Item;
                    // Null entries are dropped, so the array can be shorter than Items and its
                    // indexes can differ from those of Items.
                    if (BoxedItem != null)
                    {
                        Result.Add(BoxedItem);
                    }
                }
                return Result.ToArray();
            }
        }

        public T[] Items
        {
            get
            {
                // The function wins over the fixed array and runs on each read, so successive
                // reads can return different arrays. A null result falls back to m_Items.
                return m_ComputedItems?.Invoke() ?? m_Items;
            }
        }

        public override string DisplayValue
        {
            get
            {
                var item = this.ItemValue;
                return item?.ToString() ?? c_NullDisplayValue;
            }
        }

        public override object Value
        {
            get
            {
                // The getter writes as well as reads: a stale selection is overwritten with
                // DefaultValue here. DefaultValue itself is never checked against Items.
                if (!ExistsInItems(this.m_CurrentItem))
                {
                    this.m_CurrentItem = DefaultValue;
                }
                return this.m_CurrentItem;
            }
            set
            {
                // The setter skips the membership check, which the getter applies later. Null
                // fails the "is T" test, so it resets the item to DefaultValue.
                if (value is T)
                {
                    m_CurrentItem = (T)value;
                }
                else
                {
                    m_CurrentItem = DefaultValue;
                }
            }
        }

        public T ItemValue
        {
            get
            {
                {
                    // Value is read twice here, and each read runs the membership check again.
                    if (this.Value is T)
                    {
                        return (T)(this.Value);
                    }
                    return DefaultValue;
                }

            }
        }
        public T DefaultValue { get; set; }

        #endregion

        #region Constructors
        /// <summary>
        /// Both public constructors chain here, so the initial item is stored without validation.
        /// </summary>
        private ListPresentationField(T _CurrentItem)
        {
            m_CurrentItem = _CurrentItem;
        }

        public ListPresentationField(T[] _Items, T _CurrentItem) : this(_CurrentItem)
        {
            m_Items = _Items;
        }

        public ListPresentationField(Func<T[]> _ComputedItems, T _CurrentItem) : this(_CurrentItem)
        {
            m_ComputedItems = _ComputedItems;
        }
        #endregion

        public override void SelectItem(object _Item)
        {
            // Objects of another type are ignored silently: there is no reset and no notification.
            if (_Item is T)
            {
                SelectItem((T)_Item);
            }
        }

        public void SelectItem(T _Item, bool _InvokeValueChanged = true)
        {
            if (ExistsInItems(_Item))
            {
                this.m_CurrentItem = _Item;
                // Only a valid selection notifies listeners. An invalid one falls back to
                // DefaultValue without raising OnValueChanged, even when the stored item changes.
                if (_InvokeValueChanged)
                {
                    this.OnValueChanged();
                }
            }
            else
            {
                this.m_CurrentItem = DefaultValue;
            }
        }

        private bool ExistsInItems(T _Item)
        {
            if (_Item == null)
            {
                return false;
            }
            // default(T) counts as no selection. For example, with T = int, selecting 0 is
            // rejected even if 0 is in Items.
            if (_Item.Equals(default(T)))
            {
                return false;
            }
            return Array.Exists<T>(Items, item => item != null && item.Equals(_Item));
        }
    }
}
