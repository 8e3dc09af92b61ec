/*
 * Runs an RFID audit screen on top of RfidSearchActivity. It builds an audit presenter from the
 * expected count in the launching intent and wires the buttons and presenter tag events to
 * handlers. It shows chips for the location, person and cost centre that the presenter marks as
 * applied. Select disconnects the reader, returns GetResult to the caller and closes the screen.
 * The nested request and response classes write and read intent extras under fixed keys, so each
 * CreateIntent and its matching Intent constructor must keep the same key strings.
 */
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using BRARENEX.AndroidBase.RFID;
using BRARENEX.MobileBase.RFID;
using Java.Lang;
using PelleRel.AndroidApp.Helpers;
using PelleRel.Common.Diagnostics;
using PelleRel.Common.LocalModel;
using PelleRel.Common.Presentation;
using Google.Android.Material.Chip;
using System.Collections.Generic;
using System.Linq;
using static BRARENEX.AndroidBase.Resource;
using static MobileBase.ListSelectionType;
using BRARENEX.AndroidBase.Helpers;

namespace PelleRel.AndroidApp.Activity
{
    [Android.App.Activity(ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize, Theme = "@style/AppTheme.NoActionBar")]
    public class RfidAuditActivity : RfidSearchActivity
    {
        /// <summary>
        /// The handlers are attached after base.OnCreate, so m_ButtonSelect, m_ButtonReconnect and
        /// m_Presenter must be non-null by then or these lines throw.
        /// </summary>
        protected override void OnCreate(Bundle _SavedInstanceState)
        {
            PelleRel.Common.Diagnostics.Log.Debug("RfidAuditActivity OnCreate ");
            base.OnCreate(_SavedInstanceState);
            m_ButtonSelect.Click += ButtonSelect_Click;
            m_ButtonReconnect.Click += ButtonReconnect_Click;
            m_Presenter.TagLongPressed += Presenter_TagLongPressed;
            m_Presenter.TagSelected += Presenter_TagSelected;
        }

        void ButtonReconnect_Click(object _Sender, System.EventArgs _E)
        {
            Log.Debug("RfidAuditActivity ButtonReconnect_Click ");
            m_Presenter.ActionAttemptToConnectDevice();
            // The status text is set as soon as the connect request is made, whatever the outcome
            // of the attempt.
            m_TextStatus.Text = "Trying to connect";
        }

        protected override void CreatePresenter(Intent _Intent)
        {
            Log.Debug("RfidAuditActivity CreatePresenter ");
            // This reads the activity's Intent property, not the _Intent parameter, and only
            // ExpectedCount from it reaches the presenter.
            var lIntentRequestData = new IntentRequestData(Intent);
            m_Presenter = new RfidAuditPresenter(this, lIntentRequestData.ExpectedCount);
        }

        void ButtonSelect_Click(object _Sender, System.EventArgs _E)
        {
            Log.Debug("RfidAuditActivity ButtonSelect_Click ");
            // The reader is disconnected before the result is set and the activity finishes.
            m_Presenter.ActionAttemptToDisconnectDevice();
            SetResult(Android.App.Result.Ok, GetResult());
            Finish();
        }

        void Presenter_TagSelected(object _Sender, System.EventArgs _E)
        {
            // The sender is expected to be the tag view model; any other sender gives null and the
            // toast then shows no text.
            var lRfidTag = (_Sender as RfidTagViewModel);
            Toast.MakeText(this, lRfidTag?.TagIdHex, ToastLength.Short).Show();
        }

        void Presenter_TagLongPressed(object _Sender, System.EventArgs _E)
        {
            // The direct cast throws if the sender is not an RfidTagViewModel, while the
            // presenter's as-cast just skips the call when the presenter is of another type.
            Log.Debug("RfidAuditActivity Presenter_TagLongPressed ");
            (m_Presenter as RfidAuditPresenter)?.ActionRfidTagLongPressed((RfidTagViewModel)_Sender);
        }

        protected override void OnResume()
        {
            Log.Debug("RfidAuditActivity OnResume ");
            base.OnResume();
            // Chips are rebuilt on every resume, after the base resume has run.
            ReloadChips();
        }

        public void ReloadChips()
        {
            Log.Debug("RfidAuditActivity ReloadChips ");
            // Clearing first stops repeated calls from stacking duplicate chips. The later casts
            // need m_Presenter to be an RfidAuditPresenter or they throw.
            m_ChipGroup?.RemoveAllViews();

            var lProperties = (m_Presenter as RfidAuditPresenter).GetRfidAuditProperties();

            // A chip is added only when the code is non-empty and its Apply flag is set. For
            // example, a LocationCode with ApplyLocation false gives no location chip. The chip
            // text is the looked-up description and Tag keeps the raw code.
            if (!string.IsNullOrEmpty(lProperties.LocationCode)
               && lProperties.ApplyLocation)
            {
                Log.Debug("RfidAuditActivity ReloadChips ...doing LocationCode");
                var lChip = new Chip(this);
                lChip.Text = (m_Presenter as RfidAuditPresenter).GetDescription<Locations>(lProperties.LocationCode);
                lChip.Tag = lProperties.LocationCode;
                lChip.ChipIcon = ResourceHelper.GetDrawable(this, Resource.Drawable.ic_place_24dp);
                m_ChipGroup?.AddView(lChip);
            }

            if (!string.IsNullOrEmpty(lProperties.PersonCode)
               && lProperties.ApplyPerson)
            {
                Log.Debug("RfidAuditActivity ReloadChips ...doing PersonCode");
                var lChip = new Chip(this);
                lChip.Text = (m_Presenter as RfidAuditPresenter).GetDescription<People>(lProperties.PersonCode);
                lChip.Tag = lProperties.PersonCode;
                lChip.ChipIcon = ResourceHelper.GetDrawable(this, Resource.Drawable.ic_perm_identity_24dp);
                m_ChipGroup?.AddView(lChip);
            }

            if (!string.IsNullOrEmpty(lProperties.CostCentreCode)
               && lProperties.ApplyCostCentre)
            {
                Log.Debug("RfidAuditActivity ReloadChips ...doing CostCentreCode");
                var lChip = new Chip(this);
                lChip.Text = (m_Presenter as RfidAuditPresenter).GetDescription<CostCentres>(lProperties.CostCentreCode);
                lChip.Tag = lProperties.CostCentreCode;
                lChip.ChipIcon = ResourceHelper.GetDrawable(this, Resource.Drawable.ic_business_center_24dp);
                m_ChipGroup?.AddView(lChip);
            }
        }

        public override bool OnCreateOptionsMenu(IMenu _Menu)
        {
            Log.Debug("RfidAuditActivity OnCreateOptionsMenu ");
            MenuInflater.Inflate(BRARENEX.AndroidBase.Resource.Menu.menu_rfid, _Menu);
            return true;
        }

        public override bool OnOptionsItemSelected(IMenuItem _MenuItem)
        {
            Log.Debug("RfidAuditActivity OnOptionsItemSelected ");
            // Home finishes the activity, and both branches still fall through to the base
            // handler.
            if (_MenuItem.ItemId == Android.Resource.Id.Home)
            {
                Finish();
            }
            else if (_MenuItem.ItemId == BRARENEX.AndroidBase.Resource.Id.action_info)
            {
                // The info action shows the presenter's colour legend in a snackbar anchored to
                // the tag list.
                SnackBar.ShowSnackBarWithAction(m_RecyclerView, (m_Presenter as RfidAuditPresenter).ColorInformationMessage, "Ok");
            }
            return base.OnOptionsItemSelected(_MenuItem);
        }

        public override void NavigateToCreateEntity(RfidTagViewModel _Tag)
        {
            // The base handling runs first, then EditActivity is opened with an empty entity code,
            // the enum's default value as text and the scanned tag's hex id.
            base.NavigateToCreateEntity(_Tag);
            var lIntent = new Intent(this, typeof(EditActivity));
            lIntent.PutExtra("EntityCode", string.Empty);
            lIntent.PutExtra("EntityType", default(GalmeVio.G.Entities).ToString());
            lIntent.PutExtra("EntityRfid", _Tag.TagIdHex);
            StartActivity(lIntent);
        }

        /// <summary>
        /// The parameterless constructor gives empty strings and Single; the Intent constructor
        /// replaces every field from the extras.
        /// </summary>
        public class IntentRequestData
        {
            public string Caption { get; set; } = "";
            public MobileBase.ListSelectionType SelectionType { get; set; } = Single;
            public int ExpectedCount { get; set; }

            public string LocationCode { get; set; } = "";
            public string PersonCode { get; set; } = "";
            public string CostCentreCode { get; set; } = "";

            public IntentRequestData() { }

            public IntentRequestData(Intent _Intent)
            {
                // GetStringExtra returns null for an absent key, so missing string extras become
                // null, not the empty-string defaults.
                Caption = _Intent.GetStringExtra("Caption");

                // An absent SelectionType extra gives the enum's zero value, not the Single
                // property default.
                SelectionType = (MobileBase.ListSelectionType)_Intent.GetIntExtra("SelectionType", default);

                ExpectedCount = _Intent.GetIntExtra("ExpectedCount", default);

                LocationCode = _Intent.GetStringExtra("LocationCode");
                PersonCode = _Intent.GetStringExtra("PersonCode");
                CostCentreCode = _Intent.GetStringExtra("CostCentreCode");
            }

            public Intent CreateIntent(Context _Context)
            {
                // The intent targets RfidAuditActivity directly, and its keys match those read by
                // the Intent constructor.
                var lIntent = new Intent(_Context, typeof(RfidAuditActivity));

                lIntent.PutExtra("Caption", Caption);
                lIntent.PutExtra("SelectionType", (int)SelectionType);
                lIntent.PutExtra("ExpectedCount", ExpectedCount);
                lIntent.PutExtra("LocationCode", LocationCode);
                lIntent.PutExtra("PersonCode", PersonCode);
                lIntent.PutExtra("CostCentreCode", CostCentreCode);

                return lIntent;
            }
        }

        /// <summary>
        /// Carries the tags selected on this screen back to the caller.
        /// </summary>
        internal class IntentResponseData
        {
            public List<string> Tags { get; set; }
            public string Tag { get; set; }

            public IntentResponseData() { }

            public IntentResponseData(Intent _Intent)
            {
                // This expects a Tags extra, because ToList on the null list of an absent key
                // throws.
                Tags = _Intent.GetStringArrayListExtra("Tags").ToList();
                Tag = _Intent.GetStringExtra("Tag");
            }

            public Intent CreateIntent()
            {
                // A result intent has no target component; the caller reads it through SetResult
                // and the IntentResponseData constructor, using the same two keys.
                var lIntent = new Intent();

                lIntent.PutStringArrayListExtra("Tags", Tags);
                lIntent.PutExtra("Tag", Tag);

                return lIntent;
            }
        }
    }
}
