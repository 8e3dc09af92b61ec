using System;
using System.Collections.Generic;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using BRARENEX.MobileBase.Interface;

namespace BRARENEX.AndroidBase
{
    /// <summary>
    /// Adapter of the type-ahead list of a selectable entity field: one row per item; tapping a row selects the item.
    /// </summary>
    public class SelectableItemAdapter : RecyclerView.Adapter
    {
        private readonly List<IListableEntity> m_Items;

        /// <summary>
        /// Occurs when an item is tapped.
        /// </summary>
        public event EventHandler<IListableEntity> SelectItem;

        public SelectableItemAdapter(List<IListableEntity> _Items)
        {
            m_Items = _Items;
        }

        public override int ItemCount => m_Items.Count;

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup _Parent, int _ViewType)
        {
            var l_Holder = new SelectableItemViewHolder(new TextView(_Parent.Context) { Clickable = true });
            l_Holder.ItemView.Click += (_Sender, _E) => SelectItem?.Invoke(this, m_Items[l_Holder.AdapterPosition]);
            return l_Holder;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder _Holder, int _Position)
        {
            ((TextView)_Holder.ItemView).Text = m_Items[_Position].HierarchyName;
        }

        private class SelectableItemViewHolder : RecyclerView.ViewHolder
        {
            public SelectableItemViewHolder(View _ItemView) : base(_ItemView)
            {
            }
        }
    }
}
