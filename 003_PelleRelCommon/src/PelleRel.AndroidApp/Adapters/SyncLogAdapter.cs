/*
 * Lists entity updates newest first and re-raises row clicks and long clicks as adapter events.
 * The constructor sorts a copy of the incoming list once. The holder receives OnItemClick and
 * OnItemLongClick as callbacks, and these forward the clicked EntityUpdate to any subscribers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using PelleRel.AndroidApp.Holders;
using PelleRel.Common.Diagnostics;
using PelleRel.Common.LocalModel;

namespace PelleRel.AndroidApp.Adapters
{
    public class SyncLogAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// Subscribers receive the EntityUpdate behind the tapped row.
        /// </summary>
        public event EventHandler<EntityUpdate> ItemClick;
        public event EventHandler<EntityUpdate> ItemLongClick;

        #region Properties

        public List<EntityUpdate> m_EntityUpdateList;
        private Android.App.Activity m_Activity;

        #endregion

        #region Construction

        public SyncLogAdapter(List<EntityUpdate> _EntityUpdateList, Android.App.Activity _Activity)
        {
            Log.Debug($"SyncLogAdapter ctor");

            // Sorted once into a new list, so later additions to the caller's list do not appear.
            // OrderByDescending is stable, so updates with equal ActualDateTime keep their
            // original relative order.
            m_EntityUpdateList = _EntityUpdateList.OrderByDescending(o => o.ActualDateTime).ToList();
            m_Activity = _Activity;
        }

        #endregion

        public override int ItemCount => m_EntityUpdateList.Count();

        public override void OnBindViewHolder(RecyclerView.ViewHolder _Holder, int _Position)
        {
            Log.Debug("SyncLogAdapter OnBindViewHolder");

            var _ViewHolder = _Holder as SyncLogViewHolder;
            // The row position indexes the sorted list, so position 0 is the latest update.
            _ViewHolder?.Bind(m_EntityUpdateList.ElementAt(_Position), _Position);
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup _Parent, int _ViewType)
        {
            Log.Debug("SyncLogAdapter OnCreateViewHolder");

            SyncLogViewHolder _ViewHolder = null;

            m_Activity.RunOnUiThread(() =>
            {
                View _View = LayoutInflater.From(_Parent.Context).Inflate(Resource.Layout.view_synclog, _Parent, false);
                // The private callbacks are handed to the holder, which keeps the events owned by
                // the adapter.
                _ViewHolder = new SyncLogViewHolder(_View, OnItemClick, OnItemLongClick);
            });

            return _ViewHolder;
        }

        private void OnItemClick(EntityUpdate _EntityUpdate)
        {
            Log.Debug("SyncLogAdapter OnItemClick");

            // With no subscribers the click is ignored through the null-conditional invoke.
            ItemClick?.Invoke(this, _EntityUpdate);
        }

        private void OnItemLongClick(EntityUpdate _EntityUpdate)
        {
            Log.Debug("SyncLogAdapter OnItemLongClick");

            ItemLongClick?.Invoke(this, _EntityUpdate);
        }
    }
}
