/*
 * Shows the presenter's audit property fields for editing and reports back whether they were
 * saved. OnCreate builds the presenter with this activity as its view, hosts a
 * PresentationFieldFragment over PropertyFields and labels the apply button from the presenter.
 * Choosing an entity field opens the tree picker for a result with request code 1, and the
 * returned code is written into the field at the returned position. The presenter ends the screen
 * through NotifyFinished.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using AndroidX.Fragment.App;
using BRARENEX.AndroidBase;
using BRARENEX.MobileBase.PresentationFields;
using PelleRel.Common;
using PelleRel.Common.Diagnostics;
using PelleRel.Common.Presentation;
using PelleRel.Common.Views;

namespace PelleRel.AndroidApp.Activity
{
    [Android.App.Activity(Label = "", Theme = "@style/AppTheme.NoActionBar", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.KeyboardHidden)]
    public class AuditPropertiesActivity : AppCompatActivity, IAuditPropertiesView
    {
        #region Properties

        private TextView m_Toolbar_Title;
        private Button m_ButtonApply;
        private AuditPropertiesPresenter m_Presenter;
        private PresentationFieldFragment m_AuditFieldFragment;

        #endregion

        protected override void OnCreate(Bundle _SavedInstanceState)
        {
            base.OnCreate(_SavedInstanceState);

            // set view
            SetContentView(Resource.Layout.activity_auditproperties);

            m_Presenter = new AuditPropertiesPresenter(this);

            // layout
            var _ToolBar = FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.PelleRelToolbar);
            SetSupportActionBar(_ToolBar);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            m_Toolbar_Title = FindViewById<TextView>(Resource.Id.AssetModelToolBarTitle);
            m_Toolbar_Title.Text = "Audit Properties";

            m_ButtonApply = FindViewById<Button>(Resource.Id.buttonStartAudit);
            m_ButtonApply.Enabled = true;
            m_ButtonApply.Click += ButtonApply_Click;

            m_AuditFieldFragment = new PresentationFieldFragment(new PresentationFieldAdapter(m_Presenter.PropertyFields), false);
            // The label also refreshes in NotifyDataChangedAt, so it tracks field changes.
            m_ButtonApply.Text = m_Presenter.GetButtonText();

            // add fragment to activity
            SupportFragmentManager.BeginTransaction().Add(Resource.Id.AssetModelAuditPropertiesMainFrameLayout, m_AuditFieldFragment).Commit();
        }

        #region Overridden from Parent

        public override bool OnOptionsItemSelected(IMenuItem _MenuItem)
        {
            Log.Info($"{nameof(AuditPropertiesActivity)} OnOptionsItemSelected; ItemId={_MenuItem.ItemId}");

            switch (_MenuItem.ItemId)
            {
                case Android.Resource.Id.Home:
                {
                    // Closing is left to the presenter.
                    m_Presenter.ActionClose();
                    break;
                }
            }

            return base.OnOptionsItemSelected(_MenuItem);
        }

        #endregion

        #region Implemented Interfaces

        #region IAuditPropertiesView

        /// <summary>
        /// Position travels through the picker and back so the result can be matched to the field
        /// that launched it. SelectedCode is empty when the field has no value.
        /// </summary>
        public void NavigateToTreePicker(SelectableEntityPresentationField _SelectableEntityField, int _Position)
        {
            var _IntentRequestData = new PelleRelTreePickerActivity.IntentRequestData
            {
                EntityType = _SelectableEntityField.EntityType,
                FieldType = _SelectableEntityField.FieldType,
                FieldLabel = _SelectableEntityField.Label,
                SelectedCode = _SelectableEntityField.Value == null ? string.Empty : _SelectableEntityField.ItemCode,
                Position = _Position,
                SelectionType = MobileBase.TreeSelectionType.Full
            };

            // Request code 1 must match the check in OnActivityResult.
            StartActivityForResult(_IntentRequestData.CreateIntent(this), 1);
        }

        protected override void OnActivityResult(int _RequestCode, [GeneratedEnum] Result _ResultCode, Intent _Data)
        {
            // Cancelled results and other request codes fall straight through to the base call.
            if (_ResultCode == Result.Ok && _RequestCode == 1)
            {
                var _IntentResponseData = new PelleRelTreePickerActivity.IntentResponseData(_Data);
                // Out-of-range positions are ignored. For example, with 4 property fields a
                // returned position of 4 or -1 changes nothing. The cast relies on the row at that
                // position being the selectable field that opened the picker.
                if (_IntentResponseData.Position >= 0 && _IntentResponseData.Position < m_Presenter.PropertyFields.Count)
                {
                    ((SelectableEntityPresentationField)m_Presenter.PropertyFields[_IntentResponseData.Position]).SelectItem(_IntentResponseData.SelectedItemCode, true);
                }
            }

            base.OnActivityResult(_RequestCode, _ResultCode, _Data);
        }

        public void NotifyDataChangedAt(int _Index)
        {
            m_AuditFieldFragment.NotifyItemChanged(_Index);
            // The button text is recomputed whenever a row changes, because the presenter derives
            // it from the fields.
            m_ButtonApply.Text = m_Presenter.GetButtonText();
        }

        public void NotifyCheckboxChangedAt(int _Index)
        {
        }

        public void NotifyFinished(bool _DidSave)
        {
            // The result is always Ok; callers read the "DidSave" extra to tell a save from a
            // plain close.
            SetResult(Result.Ok, new Intent().PutExtra("DidSave", _DidSave));
            Finish();
        }

        public override void OnBackPressed()
        {
            Log.Info($"{nameof(AuditPropertiesActivity)} OnBackPressed");
            // The presenter is told first, then the base handler performs the usual back
            // navigation.
            m_Presenter.ActionClose();
            base.OnBackPressed();
        }

        #endregion

        #endregion

        private void ButtonApply_Click(object _Sender, EventArgs _E)
        {
            Log.Info($"{nameof(AuditPropertiesActivity)} Apply Audit Properties");
            // Saving is delegated to the presenter, which reports completion through
            // NotifyFinished.
            m_Presenter.ActionSave();
        }
    }
}
