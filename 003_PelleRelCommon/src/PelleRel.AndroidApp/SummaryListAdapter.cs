/*
 * Feeds items from a SummaryListProxy into a RecyclerView as rows of the view_summarylist_item
 * layout, with a debug log line on each adapter step. The proxy's PageLoaded event triggers a full
 * redraw posted to the UI thread. The row count uses the proxy's m_TotalRecords unless it is -1,
 * in which case Count() decides. Each bound row gets its item from GetAt by position. Clicks and
 * long clicks in a SummaryListItemViewHolder come back through private callbacks and are raised as
 * ItemClick and ItemLongClick.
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
    public class SummaryListAdapter : RecyclerView.Adapter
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
        /// Settable from outside, but PageLoaded is subscribed only on the proxy given to the
        /// constructor; a proxy assigned later is still read for counts and binding, yet its page
        /// loads trigger no redraw.
        /// </summary>
        public SummaryListProxy SummaryList { get; set; }
        /// <summary>
        /// Activity whose RunOnUiThread moves refreshes, binding and inflation onto the UI thread.
        /// </summary>
        private FragmentActivity m_Activity;
        public SummaryListAdapter(SummaryListProxy _SummaryList, FragmentActivity _Activity)
        {
            Log.Debug("SummaryListAdapter ctor");
            SummaryList = _SummaryList;
            m_Activity = _Activity;
            SummaryList.PageLoaded += SummaryList_PageLoaded;
        }
        #endregion Constructors

        /// <summary>
        /// Runs whichever thread raises PageLoaded, so the refresh is handed to the UI thread.
        /// </summary>
        private void SummaryList_PageLoaded(object sender, EventArgs e)
        {
            Log.Debug("SummaryListAdapter  SummaryList_PageLoaded");
            m_Activity.RunOnUiThread(() =>
            {
                NotifyDataSetChanged();
            });
        }

        #region Adapter Implementations
        /// <summary>
        /// Total number of values in the summary list
        /// </summary>
        public override int ItemCount => (SummaryList.m_TotalRecords != -1) ? SummaryList.m_TotalRecords : SummaryList.Count();

        /// <summary>
        /// One view type for every position, using the layout id as its value; _ViewType in
        /// OnCreateViewHolder is therefore not consulted.
        /// </summary>
        public override int GetItemViewType(int _Position)
        {
            return Resource.Layout.view_summarylist_item;
        }

        /// <summary>
        /// Bind view holder and summary list item
        /// </summary>
        /// <param name="_Holder"></param>
        /// <param name="_Position"></param>
        public override void OnBindViewHolder(RecyclerView.ViewHolder _Holder, int _Position)
        {
            Log.Debug("SummaryListAdapter  OnBindViewHolder");
            // The cast assumes holders come from OnCreateViewHolder below; GetAt supplies the item
            // for this position.
            m_Activity.RunOnUiThread(() =>
            {
                SummaryListItemViewHolder holder = (SummaryListItemViewHolder)_Holder;
                holder.Bind(SummaryList.GetAt(_Position), _Position);
            });
        }

        /// <summary>
        /// Create new view holder
        /// Handle item selection events
        /// </summary>
        /// <param name="_Parent"></param>
        /// <param name="_ViewType"></param>
        /// <returns></returns>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup _Parent, int _ViewType)
        {
            Log.Debug("SummaryListAdapter  OnCreateViewHolder");
            // The lambda below assigns this local; when RunOnUiThread is called on the UI thread,
            // the lambda runs immediately and the assignment happens before the return.
            SummaryListItemViewHolder viewHolder = null;
            m_Activity.RunOnUiThread(() =>
            {
                // Passing false for attachToRoot lets the parent's layout parameters apply while
                // the RecyclerView itself adds the view.
                var l_ItemView = LayoutInflater.From(_Parent.Context).Inflate(Resource.Layout.view_summarylist_item, _Parent, false);
                // The holder receives the private click callbacks, so row taps flow back into this
                // adapter's events.
                viewHolder = new SummaryListItemViewHolder(l_ItemView, OnItemClick, OnItemLongClick);
            });
            return viewHolder;
        }

        /// <summary>
        /// Click event
        /// </summary>
        /// <param name="_ISummaryListItem"></param>
        private void OnItemClick(ISummaryListItem _ISummaryListItem)
        {
            Log.Debug("SummaryListAdapter  OnItemClick");
            // When no handler is attached, the null-conditional call skips raising the event.
            ItemClick?.Invoke(this, _ISummaryListItem);
        }

        /// <summary>
        /// Long click event
        /// </summary>
        /// <param name="_ISummaryListItem"></param>
        private void OnItemLongClick(ISummaryListItem _ISummaryListItem)
        {
            Log.Debug("SummaryListAdapter  OnItemLongClick");
            ItemLongClick?.Invoke(this, _ISummaryListItem);
        }

        #endregion Adapter Implementations
    }
}
