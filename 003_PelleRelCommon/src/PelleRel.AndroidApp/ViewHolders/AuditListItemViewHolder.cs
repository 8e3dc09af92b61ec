/*
 * Fills a RecyclerView row for an audit list. The constructor caches the row's child views and
 * routes click and long-click on the card to the supplied callbacks. Bind writes description and
 * barcode for any ISummaryListItem, then, when the item is also an IAssetAuditSummary, sets an
 * audited or not-audited status icon and the audit details. Each detail block is shown only when
 * its value has text, so a row collapses to the fields an item actually has.
 */
using System;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using AndroidX.RecyclerView.Widget;
using PelleRel.Common.Interfaces;

namespace PelleRel.AndroidApp.ViewHolders
{
    public class AuditListItemViewHolder : RecyclerView.ViewHolder
    {
        #region Private properties

        View m_ListItemView;

        // views 
        ImageView m_ImageStatus;

        TextView m_Description;
        TextView m_Barcode;

        RelativeLayout m_BarcodeLayout;
        RelativeLayout m_DateTimeLayout;
        RelativeLayout m_LocationLayout;
        RelativeLayout m_PersonLayout;
        RelativeLayout m_CostCentreLayout;
        RelativeLayout m_RFIDLayout;

        // details
        TextView m_AuditDateTime;
        TextView m_LocationText;
        TextView m_PersonText;
        TextView m_CostCentreText;
        TextView m_RFID;

        /// <summary>
        /// Holds the bound item only as IAssetAuditSummary and is the value handed to both
        /// callbacks, so a bound item of another type leaves it null and clicks then pass null.
        /// </summary>
        IAssetAuditSummary m_AuditListItem;

        #endregion

        #region Ctor

        public AuditListItemViewHolder(View _ItemView, Action<ISummaryListItem> _ClickListener, Action<ISummaryListItem> _LongClickListener)
            : base(_ItemView)
        {
            // Locate and cache view references
            m_ListItemView = _ItemView.FindViewById<View>(Resource.Id.cardViewListItem);

            m_BarcodeLayout = _ItemView.FindViewById<RelativeLayout>(Resource.Id.barcode_layout);
            m_DateTimeLayout = _ItemView.FindViewById<RelativeLayout>(Resource.Id.date_time_layout);
            m_LocationLayout = _ItemView.FindViewById<RelativeLayout>(Resource.Id.location_layout);
            m_PersonLayout = _ItemView.FindViewById<RelativeLayout>(Resource.Id.person_layout);
            m_CostCentreLayout = _ItemView.FindViewById<RelativeLayout>(Resource.Id.cost_centre_layout);
            m_RFIDLayout = _ItemView.FindViewById<RelativeLayout>(Resource.Id.rfid_layout);
            m_Description = _ItemView.FindViewById<TextView>(Resource.Id.description_text);
            m_ImageStatus = _ItemView.FindViewById<ImageView>(Resource.Id.image_status);
            m_Barcode = _ItemView.FindViewById<TextView>(Resource.Id.barcode_Text);

            m_AuditDateTime = _ItemView.FindViewById<TextView>(Resource.Id.audit_date_time_text);
            m_LocationText = _ItemView.FindViewById<TextView>(Resource.Id.location_text);
            m_PersonText = _ItemView.FindViewById<TextView>(Resource.Id.person_text);
            m_CostCentreText = _ItemView.FindViewById<TextView>(Resource.Id.cost_centre_text);
            m_RFID = _ItemView.FindViewById<TextView>(Resource.Id.rfid_text);

            // The handlers read the field when the click happens, so a recycled holder reports
            // whichever item was bound last.
            m_ListItemView.Click += (sender, e) => _ClickListener(m_AuditListItem);
            m_ListItemView.LongClick += (sender, e) => _LongClickListener(m_AuditListItem);
        }

        #endregion
        #region Public Methods

        public void Bind(ISummaryListItem _SummaryListItem, int _Position)
        {
            m_Description.Text = _SummaryListItem.Description;
            m_Barcode.Text = _SummaryListItem.Barcode;
            // The 'as' cast yields null instead of throwing for other summary types; the rest of
            // Bind reads this field behind null checks.
            m_AuditListItem = _SummaryListItem as IAssetAuditSummary;

            if (m_AuditListItem != null)
            {
                // Audited items get a green-white record icon and others a yellow focus icon;
                // SrcIn paints the colour over the drawable's opaque pixels and keeps its
                // transparent ones.
                if (m_AuditListItem.Audited)
                {
                    Color colorRes = new Color(ContextCompat.GetColor(m_ImageStatus.Context, Resource.Color.greenWhite));

                    m_ImageStatus.SetImageResource(Resource.Drawable.record_circle_outline);
                    m_ImageStatus.SetColorFilter(colorRes, PorterDuff.Mode.SrcIn);
                }
                else
                {
                    Color colorRes = new Color(ContextCompat.GetColor(m_ImageStatus.Context, Resource.Color.yellowFade));

                    m_ImageStatus.SetImageResource(Resource.Drawable.focus_auto);
                    m_ImageStatus.SetColorFilter(colorRes, PorterDuff.Mode.SrcIn);
                }

                // These detail texts are written only for audit summaries; for other types they
                // keep their earlier text, but the null-conditional checks below hide their
                // layouts.
                m_AuditDateTime.Text = m_AuditListItem.LastAuditDateDisplay;
                m_LocationText.Text = m_AuditListItem.LocationDisplay;
                m_PersonText.Text = m_AuditListItem.PersonDisplay;
                m_CostCentreText.Text = m_AuditListItem.CostCentreDisplay;
                m_RFID.Text = _SummaryListItem.RFID;
            }

            m_BarcodeLayout.Visibility = string.IsNullOrEmpty(_SummaryListItem.Barcode) ? ViewStates.Gone : ViewStates.Visible;

            // Year 1 is the year of DateTime.MinValue, so an item whose audit date was never set
            // hides the date row even when its display text is non-empty.
            m_DateTimeLayout.Visibility = (!string.IsNullOrEmpty(m_AuditListItem?.LastAuditDateDisplay) && m_AuditListItem.LastAuditDate.Year != 1)
                ? ViewStates.Visible
                : ViewStates.Gone;

            m_LocationLayout.Visibility = string.IsNullOrEmpty(m_AuditListItem?.LocationDisplay) ? ViewStates.Gone : ViewStates.Visible;
            m_PersonLayout.Visibility = string.IsNullOrEmpty(m_AuditListItem?.PersonDisplay) ? ViewStates.Gone : ViewStates.Visible;
            m_CostCentreLayout.Visibility = string.IsNullOrEmpty(m_AuditListItem?.CostCentreDisplay) ? ViewStates.Gone : ViewStates.Visible;

            // RFID uses IsNullOrWhiteSpace, so whitespace-only values are hidden, while the fields
            // above hide only null or empty text.
            m_RFIDLayout.Visibility = string.IsNullOrWhiteSpace(_SummaryListItem.RFID) ? ViewStates.Gone : ViewStates.Visible;
        }
        #endregion
    }
}
