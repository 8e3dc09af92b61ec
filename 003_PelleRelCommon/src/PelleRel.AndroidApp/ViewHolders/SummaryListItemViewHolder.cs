/*
 * Fills a generic summary row in a RecyclerView for any ISummaryListItem. The constructor caches
 * each text view together with its enclosing layout and wires click and long-click on the card to
 * the supplied callbacks. Bind copies each display value into its text view and collapses the
 * layout when the value is blank, tints the condition and status icons with colours the item
 * supplies, and adds a raised-date line for work order summaries. Every field but the raised date
 * is rewritten on each Bind, so a reused holder carries no earlier values into those views.
 */
using System;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using GalmeVio.UI.Mobile;
using PelleRel.Common.Diagnostics;
using PelleRel.Common.Interfaces;
using PelleRel.Common.Utils;

namespace PelleRel.AndroidApp.ViewHolders
{
    public class SummaryListItemViewHolder : RecyclerView.ViewHolder
    {
        #region Private properties

        View m_ListItemView;
        
        // views
        TextView m_Description;
        TextView m_Code;
        RelativeLayout m_CodeLayout;
        TextView m_Condition;
        ImageView m_ConditionIcon;
        RelativeLayout m_ConditionLayout;
        TextView m_Status;
        ImageView m_StatusIcon;
        RelativeLayout m_StatusLayout;
        
        TextView m_Barcode;
        RelativeLayout m_BarcodeLayout;

        TextView m_ServiceDateTime;
        RelativeLayout m_ServiceDateTimeLayout;

        TextView m_Priority;
        RelativeLayout m_PriorityLayout;

        TextView m_Location;
        RelativeLayout m_LocationLayout;

        TextView m_RFID;
        RelativeLayout m_RFIDLayout;

        TextView m_CostCentre;
        RelativeLayout m_CostCentreLayout;

        TextView m_RaisedDate;
        RelativeLayout m_RaisedDateLayout;

        /// <summary>
        /// The item from the latest Bind, which both click callbacks receive; null before the first
        /// Bind.
        /// </summary>
        ISummaryListItem m_SummaryListItem;

        #endregion

        #region Ctor

        public SummaryListItemViewHolder(View _ItemView, Action<ISummaryListItem> _ClickListener, Action<ISummaryListItem> _LongClickListener)
            : base(_ItemView)
        {
            // Constructor and Bind each log, so the debug log separates holder creations from
            // rebinds.
            Log.Debug("SummaryListItemViewHolder  ctor");

            // Locate and cache view references
            m_ListItemView = _ItemView.FindViewById<View>(Resource.Id.cardViewListItem);

            m_Description = _ItemView.FindViewById<TextView>(Resource.Id.description_text);
            m_Code = _ItemView.FindViewById<TextView>(Resource.Id.code_text);
            m_CodeLayout = _ItemView.FindViewById<RelativeLayout>(Resource.Id.code_layout);
            m_Condition = _ItemView.FindViewById<TextView>(Resource.Id.condition_text);
            m_ConditionIcon = _ItemView.FindViewById<ImageView>(Resource.Id.image_condition);
            m_ConditionLayout = _ItemView.FindViewById<RelativeLayout>(Resource.Id.condition_layout);
            m_Status = _ItemView.FindViewById<TextView>(Resource.Id.status_text);
            m_StatusIcon = _ItemView.FindViewById<ImageView>(Resource.Id.image_status);
            m_StatusLayout = _ItemView.FindViewById<RelativeLayout>(Resource.Id.status_layout);

            m_Barcode = _ItemView.FindViewById<TextView>(Resource.Id.barcode_Text);
            m_BarcodeLayout = _ItemView.FindViewById<RelativeLayout>(Resource.Id.barcode_layout);

            m_RFID = _ItemView.FindViewById<TextView>(Resource.Id.rfid_text);
            m_RFIDLayout = _ItemView.FindViewById<RelativeLayout>(Resource.Id.rfid_layout);

            m_ServiceDateTime = _ItemView.FindViewById<TextView>(Resource.Id.service_date_time_text);
            m_ServiceDateTimeLayout = _ItemView.FindViewById<RelativeLayout>(Resource.Id.service_date_time_layout);

            m_Priority = _ItemView.FindViewById<TextView>(Resource.Id.priority_text);
            m_PriorityLayout = _ItemView.FindViewById<RelativeLayout>(Resource.Id.priority_layout);

            m_Location = _ItemView.FindViewById<TextView>(Resource.Id.location_text);
            m_LocationLayout = _ItemView.FindViewById<RelativeLayout>(Resource.Id.location_layout);

            m_CostCentre = _ItemView.FindViewById<TextView>(Resource.Id.cost_centre_text);
            m_CostCentreLayout = _ItemView.FindViewById<RelativeLayout>(Resource.Id.cost_centre_layout);

            m_RaisedDate = _ItemView.FindViewById<TextView>(Resource.Id.raised_date_text);
            m_RaisedDateLayout = _ItemView.FindViewById<RelativeLayout>(Resource.Id.raised_date_layout);

            // Attaches a clickListener to the entire row view
            m_ListItemView.Click += (sender, e) => _ClickListener(m_SummaryListItem);
            // The handlers read m_SummaryListItem at click time, so after the holder is rebound
            // they pass the newly bound item.
            m_ListItemView.LongClick += (sender, e) => _LongClickListener(m_SummaryListItem);
        }

        #endregion

        #region Public Methods

        public void Bind(ISummaryListItem _SummaryListItem, int _Position)
        {
            Log.Debug("SummaryListItemViewHolder  Bind");

            m_SummaryListItem = _SummaryListItem;

            m_Description.Text = _SummaryListItem.Description;
            
            m_Code.Text = _SummaryListItem.Code;
            // Most fields collapse on null, empty or whitespace-only text; a layout set to Gone
            // takes no space, so the remaining lines close up.
            m_CodeLayout.Visibility = string.IsNullOrWhiteSpace(_SummaryListItem.Code) ? ViewStates.Gone : ViewStates.Visible;

            m_Condition.Text = _SummaryListItem.ConditionDisplay;
            // The item's colour is turned into a packed ARGB value and wrapped in an Android
            // Color; the tint is applied even when the condition layout ends up hidden.
            m_ConditionIcon.SetColorFilter(new Color(_SummaryListItem.ConditionColour.ToArgb()));
            m_ConditionLayout.Visibility = string.IsNullOrWhiteSpace(_SummaryListItem.ConditionDisplay) ? ViewStates.Gone : ViewStates.Visible;

            m_Status.Text = _SummaryListItem.StatusDisplay;
            m_StatusIcon.SetColorFilter(new Color(_SummaryListItem.StatusColour.ToArgb()));
            m_StatusLayout.Visibility = string.IsNullOrWhiteSpace(_SummaryListItem.StatusDisplay) ? ViewStates.Gone : ViewStates.Visible;
            
            m_Barcode.Text = _SummaryListItem.Barcode;
            m_BarcodeLayout.Visibility = string.IsNullOrWhiteSpace(_SummaryListItem.Barcode) ? ViewStates.Gone : ViewStates.Visible;

            m_RFID.Text = _SummaryListItem.RFID;
            m_RFIDLayout.Visibility = string.IsNullOrWhiteSpace(_SummaryListItem.RFID) ? ViewStates.Gone : ViewStates.Visible;

            m_ServiceDateTime.Text = _SummaryListItem.DateTimeDisplay;
            m_ServiceDateTimeLayout.Visibility = string.IsNullOrWhiteSpace(_SummaryListItem.DateTimeDisplay) ? ViewStates.Gone : ViewStates.Visible;

            m_Priority.Text = _SummaryListItem.PriorityDisplay;
            m_PriorityLayout.Visibility = string.IsNullOrWhiteSpace(_SummaryListItem.PriorityDisplay) ? ViewStates.Gone : ViewStates.Visible;

            m_Location.Text = _SummaryListItem.LocationDisplay;
            m_LocationLayout.Visibility = string.IsNullOrWhiteSpace(_SummaryListItem.LocationDisplay) ? ViewStates.Gone : ViewStates.Visible;

            m_CostCentre.Text = _SummaryListItem.CostCentreDisplay;
            // Cost centre uses IsNullOrEmpty, unlike the fields above, so whitespace-only text
            // still shows its row.
            m_CostCentreLayout.Visibility = string.IsNullOrEmpty(_SummaryListItem?.CostCentreDisplay) ? ViewStates.Gone : ViewStates.Visible;

            // Only IWorkOrderSummary items carry a raised date; the pattern match tests the type
            // and gives a typed variable in one step. A display value X becomes "Raised @ X", but
            // visibility tests the raw value, so an empty value hides the row even though the
            // prefixed text is not empty.
            if(_SummaryListItem is IWorkOrderSummary workOrder)
            {
                m_RaisedDate.Text = $"Raised @ {workOrder.DateRaisedDisplay}";
                m_RaisedDateLayout.Visibility = string.IsNullOrEmpty(workOrder.DateRaisedDisplay) ? ViewStates.Gone : ViewStates.Visible;
            }
            else
            {
                // For other item types only the layout is hidden; text from an earlier work order
                // stays in the view but is not shown.
                m_RaisedDateLayout.Visibility = ViewStates.Gone;
            }


        }

        #endregion
    }
}
