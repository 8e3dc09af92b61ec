/*
 * Fills one row of a RecyclerView sync log from an EntityUpdate record. The constructor looks up
 * the row's child views once and wires click and long-click to the supplied callbacks. Bind maps
 * the record's request status to an icon, tint and label, maps its action to a summary caption,
 * and copies its codes, timestamp and last error into text views. Because holders are reused
 * across rows, the click handlers read the m_EntityUpdate field at click time, so they report
 * whatever Bind set last.
 */
using System;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using GalmeVio;
using GalmeVio.UI.Mobile;
using PelleRel.Common.Interfaces;
using PelleRel.Common.LocalModel;

namespace PelleRel.AndroidApp.Holders
{
    public class SyncLogViewHolder : RecyclerView.ViewHolder
    {
        #region Private Attributes

        View m_View;

        string m_EntityCode;
        /// <summary>
        /// Set by each Bind and read by both click handlers; it is null until the first Bind, so a
        /// click before binding passes null to the callbacks.
        /// </summary>
        EntityUpdate m_EntityUpdate;

        #endregion

        #region Public Properties

        public ImageView SyncStateIcon { get; set; }

        public TextView SyncStateIconText { get; set; }

        public TextView SyncSummaryOpText { get; set; }

        public TextView SyncSummaryText { get; set; }

        public TextView SyncTimeText { get; set; }

        public TextView SyncDateText { get; set; }

        public TextView SyncJobLastError { get; set; }

        #endregion

        #region Constructors

        public SyncLogViewHolder(View _View, Action<EntityUpdate> _Action, Action<EntityUpdate> _LongAction)
            : base(_View)
        {
            m_View = _View;

            SyncStateIcon = _View.FindViewById<ImageView>(Resource.Id.sync_status_icon);
            SyncStateIconText = _View.FindViewById<TextView>(Resource.Id.sync_status_icon_text);
            SyncSummaryOpText = _View.FindViewById<TextView>(Resource.Id.sync_summary_op_text);
            SyncSummaryText = _View.FindViewById<TextView>(Resource.Id.sync_summary_text);
            SyncTimeText = _View.FindViewById<TextView>(Resource.Id.sync_time);
            SyncDateText = _View.FindViewById<TextView>(Resource.Id.sync_date);
            SyncJobLastError = _View.FindViewById<TextView>(Resource.Id.sync_last_job_error);

            // The lambdas close over the field rather than a parameter, so after the holder is
            // rebound to another position a click reports the newly bound record.
            _View.Click += (sender, e) => _Action(m_EntityUpdate);

            _View.LongClick += (sender, e) => _LongAction(m_EntityUpdate);
        }

        #endregion

        #region Public Methods

        public void Bind(EntityUpdate _EntityUpdate, in int _Position)
        {
            m_EntityUpdate = _EntityUpdate;

            // Submitted and Processed share the uploaded look, and Unprocessed and Error share the
            // error look. Unknown, and any value without a case, changes nothing, so the icon and
            // label keep whatever an earlier Bind on this reused holder set.
            switch (_EntityUpdate.RequestStatus)
            {
                case RequestStatusEnum.Unknown: break;
                case RequestStatusEnum.Pending:
                    SyncStateIcon.SetImageResource(Resource.Drawable.clock);
                    SyncStateIcon.SetColorFilter(Color.DarkBlue);
                    SyncStateIconText.Text = "Pending";
                    break;
                case RequestStatusEnum.Submitted:
                case RequestStatusEnum.Processed:
                    SyncStateIcon.SetImageResource(Resource.Drawable.cloud_complete);
                    SyncStateIcon.SetColorFilter(Color.Green);
                    SyncStateIconText.Text = "Uploaded";
                    break;
                case RequestStatusEnum.FailedToSubmit:
                    SyncStateIcon.SetImageResource(Resource.Drawable.cloud_error);
                    SyncStateIcon.SetColorFilter(Color.Red);
                    SyncStateIconText.Text = "Failed";
                    break;
                case RequestStatusEnum.Unprocessed:
                case RequestStatusEnum.Error:
                    SyncStateIcon.SetImageResource(Resource.Drawable.alert_circle_outline);
                    SyncStateIcon.SetColorFilter(Color.Red);
                    SyncStateIconText.Text = "Error";
                    break;
            }

            // Entity-specific actions prefix the entity name, so an EntityEdit update whose Entity
            // is Asset shows "Asset Edited"; other actions show a fixed caption. An action without
            // a case leaves the previous caption in place.
            switch (_EntityUpdate.PellerelAction)
            {
                case G.PelleRelAction.EntityCreate:
                    SyncSummaryOpText.Text = _EntityUpdate.Entity + " Create";
                    break;

                case G.PelleRelAction.EntityEdit:
                    SyncSummaryOpText.Text = _EntityUpdate.Entity + " Edited";
                    break;

                case G.PelleRelAction.EntityBarcodeChanged:
                    SyncSummaryOpText.Text = _EntityUpdate.Entity + " Barcode Changed";
                    break;

                case G.PelleRelAction.ListRequest:
                    SyncSummaryOpText.Text = "List";
                    break;

                case G.PelleRelAction.AssetAudited:
                    SyncSummaryOpText.Text = "Audited";
                    break;

                case G.PelleRelAction.AssetUnitEdited:
                    SyncSummaryOpText.Text = "Asset Units Updated";
                    break;

                case G.PelleRelAction.AssetIssue:
                    SyncSummaryOpText.Text = "Asset Issue";
                    break;

                case G.PelleRelAction.AssetReturn:
                    SyncSummaryOpText.Text = "Asset Return";
                    break;

                case G.PelleRelAction.StockIssue:
                    SyncSummaryOpText.Text = "Stock Issue";
                    break;

                case G.PelleRelAction.StockReturn:
                    SyncSummaryOpText.Text = "Stock Return";
                    break;

                case G.PelleRelAction.Error:
                    SyncSummaryOpText.Text = "Error";
                    break;

                case G.PelleRelAction.NewAttachment:
                    SyncSummaryOpText.Text = _EntityUpdate.Entity + " Attachment";
                    break;
            }

            // The tag falls back to an empty string, so anything reading it gets a non-null value
            // even when no server job code is set.
            SyncStateIcon.Tag = _EntityUpdate.ServerJobCode ?? "";
            // Shows the entity code when present and the phone code otherwise; an empty entity
            // code counts as missing.
            SyncSummaryText.Text = string.IsNullOrEmpty(_EntityUpdate.EntityCode) ? _EntityUpdate.PhoneCode : _EntityUpdate.EntityCode;
            // ToLocalTime treats a value of unspecified kind as UTC and leaves a local-kind value
            // unchanged. The time line uses a 12-hour clock with a designator, so 14:05:09 local
            // time shows as 02:05:09 PM in a culture whose designator is PM.
            SyncDateText.Text = _EntityUpdate.ActualDateTime.ToLocalTime().ToString("dd/MM/yyyy");
            SyncTimeText.Text = _EntityUpdate.ActualDateTime.ToLocalTime().ToString("hh:mm:ss tt");
            SyncJobLastError.Text = _EntityUpdate.LastError;
            // The error line is collapsed rather than made invisible when empty, so rows without
            // an error take no space for it.
            if (string.IsNullOrEmpty(_EntityUpdate.LastError))
                SyncJobLastError.Visibility = ViewStates.Gone;
            else
                SyncJobLastError.Visibility = ViewStates.Visible;
        }

        #endregion
    }
}
