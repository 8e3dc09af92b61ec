/*
 * Feeds items from an AssetSummaryListProxy into a RecyclerView as rows of the view_auditlist_item
 * layout. When the proxy raises PageLoaded, the adapter asks the RecyclerView to redraw on the UI
 * thread. The row count is the proxy's m_TotalRecords when that is not -1, so with 250 it reports
 * 250 rows, and with -1 it falls back to Count(). Binding fetches each row's item by position, and
 * clicks and long clicks from the view holders are raised again as this adapter's ItemClick and
 * ItemLongClick events.
 */
using Android.App;
using Android.Runtime;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using PelleRel.Common;
using PelleRel.Common.Diagnostics;
using PelleRel.Common.Interfaces;
using PelleRel.Common.LocalModel;
using PelleRel.AndroidApp.ViewHolders;
using System;
using AndroidX.Fragment.App;

namespace PelleRel.AndroidApp
{
    public class AuditListAdapter : RecyclerView.Adapter
    {
        #region Event Handlers
        /// <summary>
        /// Item click event handler
        /// </summary>
        public event EventHandler<ISummaryListItem> ItemClick;

        /// <summary>
        /// Item long click event handler
        /// </summary>
        public event EventHandler<ISummaryListItem> ItemLongClick;
        #endregion Event Handlers

        #region Constructors
        /// <summary>
        /// Supplies items and counts; its PageLoaded event is subscribed in the constructor so that
        /// later page loads refresh the list.
        /// </summary>
        private readonly AssetSummaryListProxy m_SummaryList;
        /// <summary>
        /// Used to run adapter work on the UI thread through RunOnUiThread.
        /// </summary>
        private readonly FragmentActivity m_Activity;
        public AuditListAdapter(AssetSummaryListProxy _SummaryList, FragmentActivity _Activity)
        {
            m_SummaryList = _SummaryList;
            m_Activity = _Activity;
            m_SummaryList.PageLoaded += SummaryList_PageLoaded;
        }
        #endregion Constructors

        private void SummaryList_PageLoaded(object sender, EventArgs e)
        {
            // Redraws every row, because the plain EventArgs carry no positions for the loaded
            // page.
            m_Activity.RunOnUiThread(NotifyDataSetChanged);
        }

        #region Adapter Implementations
        /// <summary>
        /// Total number of values in the summary list
        /// </summary>
        public override int ItemCount => (m_SummaryList.m_TotalRecords != -1) ? m_SummaryList.m_TotalRecords : m_SummaryList.Count();

        /// <summary>
        /// All positions report the same view type, the layout resource id, so any recycled holder
        /// can serve any position.
        /// </summary>
        public override int GetItemViewType(int _Position)
        {
            return Resource.Layout.view_auditlist_item;
        }

        /// <summary>
        /// Bind view holder and summary list item
        /// </summary>
        /// <param name="_Holder"></param>
        /// <param name="_Position"></param>
        public override void OnBindViewHolder(RecyclerView.ViewHolder _Holder, int _Position)
        {
            // The cast relies on OnCreateViewHolder having produced an AuditListItemViewHolder;
            // the position is passed along with the item.
            m_Activity.RunOnUiThread(() =>
            {
                AuditListItemViewHolder holder = (AuditListItemViewHolder)_Holder;
                holder.Bind(m_SummaryList.GetAt(_Position), _Position);
            });
        }

        /// <summary>
        /// Holds the holder from the latest OnCreateViewHolder call, so the RunOnUiThread lambda
        /// can hand its result back to the method.
        /// </summary>
        AuditListItemViewHolder m_ViewHolder;
        /// <summary>
        /// Create new view holder
        /// Handle item selection events
        /// </summary>
        /// <param name="_Parent"></param>
        /// <param name="_ViewType"></param>
        /// <returns></returns>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup _Parent, int _ViewType)
        {
            // RunOnUiThread runs the lambda at once when called on the UI thread, where
            // RecyclerView calls this method, so m_ViewHolder is set before the return.
            m_Activity.RunOnUiThread(() =>
            {
                var l_ItemView = LayoutInflater.From(_Parent.Context).Inflate(Resource.Layout.view_auditlist_item, _Parent, false);
                // The holder is given the two private callbacks, so its clicks reach this
                // adapter's events.
                m_ViewHolder = new AuditListItemViewHolder(l_ItemView, OnItemClick, OnItemLongClick);
            });
            return m_ViewHolder; 
            
        }

        /// <summary>
        /// Click event
        /// </summary>
        /// <param name="_ISummaryListItem"></param>
        private void OnItemClick(ISummaryListItem _ISummaryListItem)
        {
            // With no subscribers the null-conditional call does nothing.
            ItemClick?.Invoke(this, _ISummaryListItem);
        }

        /// <summary>
        /// Long click event
        /// </summary>
        /// <param name="_ISummaryListItem"></param>
        private void OnItemLongClick(ISummaryListItem _ISummaryListItem)
        {
            ItemLongClick?.Invoke(this, _ISummaryListItem);
        }
        #endregion Adapter Implementations
    }
}
