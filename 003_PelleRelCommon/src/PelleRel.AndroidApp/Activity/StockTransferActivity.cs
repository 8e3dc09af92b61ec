/*
 * Runs the stock transfer screen: it creates a StockTransferPresenter, shows the presenter's
 * presentation fields in a hosted fragment, and implements IStockTransferView so the presenter can
 * call back to refresh rows, show dialogs, snackbars and sounds, or close the screen. Save, Home
 * and Back are passed to the presenter, which decides what happens next. The
 * DetailSet.PresentationFields list is shared by the fragment's adapter and by the tree picker
 * result handling, so every index and position here is a position in that list. The callbacks use
 * m_Presenter and m_Fragment, which exist only after OnCreate, and the save item, which is
 * captured when the menu is prepared.
 */
using System;
using System.Threading.Tasks;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Media;
using Android.OS;
using Android.Runtime;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using AndroidX.ConstraintLayout.Widget;
using AndroidX.Fragment.App;
using BRARENEX.AndroidBase;
using BRARENEX.AndroidBase.Helpers;
using BRARENEX.MobileBase.PresentationFields;
using PelleRel.AndroidApp.Helpers;
using PelleRel.Common.Diagnostics;
using PelleRel.Common.LocalModel;
using PelleRel.Common.Presentation;
using PelleRel.Common.Views;
using MobileBase;
using Android.Views;
using R = PelleRel.AndroidApp.Resource;

namespace PelleRel.AndroidApp.Activity
{
    /// <summary>
    /// The screen is locked to portrait, and it handles orientation and screen size changes itself,
    /// so the activity and its presenter are not recreated when these change.
    /// </summary>
    [Android.App.Activity(Label = "", Theme = "@style/AppTheme.NoActionBar", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class StockTransferActivity : AppCompatActivity, IStockTransferView
    {
        #region Private Fields

        /// <summary>
        /// Created in OnCreate with this activity as its view, and kept for the activity's whole
        /// life.
        /// </summary>
        private StockTransferPresenter m_Presenter;
        private Toolbar m_Toolbar;
        private PresentationFieldFragment m_Fragment;
        /// <summary>
        /// Set in OnPrepareOptionsMenu and used later by SetSaveButtonVisibility to show or hide
        /// the save action.
        /// </summary>
        private IMenuItem m_SaveItem;
        private ConstraintLayout m_ConstraintLayout;
        #endregion Private Fields

        #region Overrides


        protected override void OnCreate(Bundle _SavedInstanceState)
        {
            base.OnCreate(_SavedInstanceState);
            Log.Debug($"{GetType().Name} OnCreate");
            // The presenter is built before the toolbar and fragment because both read from it:
            // the toolbar title and the field list.
            m_Presenter = new StockTransferPresenter(this);
            SetContentView(R.Layout.activity_stock_transfer);

            m_Toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
            if (m_Toolbar != null)
            {
                m_Toolbar.SetTitleTextColor((int)Color.White);
                m_Toolbar.Title = m_Presenter.GetToolbarTitle();
                SetSupportActionBar(m_Toolbar);
                // This shows the Home (up) arrow, whose click OnOptionsItemSelected passes to the
                // presenter's discard confirmation.
                SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            }
            m_ConstraintLayout = FindViewById<ConstraintLayout>(Resource.Id.ClLayout);
            // The adapter wraps the presenter's field list itself, so when the presenter changes
            // that list, the NotifyDataSetChanged or NotifyIndexOfDataSetChanged callbacks redraw
            // the rows.
            m_Fragment = new PresentationFieldFragment(new PresentationFieldAdapter(m_Presenter.DetailSet.PresentationFields), true);
            SupportFragmentManager.BeginTransaction().Add(Resource.Id.FragControlContainer, m_Fragment).Commit();
        }

        public override void OnRequestPermissionsResult(int _RequestCode, string[] _Permissions, Permission[] _GrantResults)
        {
            Log.Debug($"{GetType().Name} OnRequestPermissionsResult");
            base.OnRequestPermissionsResult(_RequestCode, _Permissions, _GrantResults);
        }
        public override bool OnCreateOptionsMenu(IMenu _Menu)
        {
            Log.Debug($"{GetType().Name} OnCreateOptionsMenu ");
            MenuInflater.Inflate(Resource.Menu.menu_stock_transfer, _Menu);
            return base.OnCreateOptionsMenu(_Menu);
        }

        public override bool OnPrepareOptionsMenu(IMenu _Menu)
        {
            Log.Debug($"{GetType().Name} OnPrepareOptionsMenu");
            // The save item starts hidden each time the menu is prepared. The presenter turns it
            // on through SetSaveButtonVisibility, which uses the reference captured here.
            m_SaveItem = _Menu.FindItem(Resource.Id.action_save);
            m_SaveItem?.SetVisible(false);
            return base.OnPrepareOptionsMenu(_Menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem _MenuItem)
        {
            Log.Debug($"{GetType().Name} OnOptionsItemSelected");
            switch (_MenuItem.ItemId)
            {
                case Android.Resource.Id.Home:
                    // Up navigation does not close the screen directly. The presenter asks about
                    // unsaved changes and calls NavigateBack if the screen should close.
                    RunOnUiThread(() => { m_Presenter.ActionDiscardChangesConfirmationAsync(); });
                    break;
                case Resource.Id.action_save:
                    RunOnUiThread(async () => 
                    {
                        // Clearing focus first ends any field edit still in progress, so its value
                        // can be committed before the presenter saves.
                        CurrentFocus?.ClearFocus();
                        await m_Presenter.ActionSaveAsync();
                    });
                    break;
            }
            return base.OnOptionsItemSelected(_MenuItem);
        }

        public override void OnBackPressed()
        {
            Log.Debug($"{GetType().Name} OnBackPressed ");
            // base.OnBackPressed is not called, so the system Back key does not finish the
            // activity. Only the presenter's confirmation flow, through NavigateBack, closes it.
            RunOnUiThread(() => { m_Presenter.ActionDiscardChangesConfirmationAsync(); });
        }

        protected override void OnActivityResult(int _RequestCode, [GeneratedEnum] Android.App.Result _ResultCode, Intent _Data)
        {
            Log.Debug($"{GetType().Name} {nameof(OnActivityResult)} _RequestCode:{_RequestCode} ");
            // Request code 1 is the code NavigateToTreePicker uses, so only results from the tree
            // picker are handled here.
            if (_ResultCode == Android.App.Result.Ok && _RequestCode == 1)
            {
                Log.Debug($"{GetType().Name} {nameof(OnActivityResult)} _RequestCode:{_RequestCode} OK and getting treepicker data");
                var responseData = new PelleRelTreePickerActivity.IntentResponseData(_Data);
                // The returned position is checked against the current field list before the cast
                // and selection, so an out-of-range position is ignored. For example, a position
                // of 3 is used only when the list holds at least four fields.
                if (responseData.Position >= 0 && responseData.Position < m_Presenter.DetailSet.PresentationFields.Count)
                {
                    ((SelectableEntityPresentationField)m_Presenter.DetailSet.PresentationFields[responseData.Position]).SelectItem(responseData.SelectedItemCode, true);
                }
            }
            base.OnActivityResult(_RequestCode, _ResultCode, _Data);
        }
        #endregion Overrides
        #region Public Methods

        public void ActionBarcodeCapture(BasePresentationField _Field, int _Position)
        {
            Log.Debug($"{GetType().Name} ActionBarcodeCapture ");
        }

        public void NotifyIndexOfDataSetChanged(int _Index)
        {
            Log.Debug($"{GetType().Name} {nameof(NotifyIndexOfDataSetChanged)} Index:{_Index}");
            // Only the row at the field list index is redrawn, on the UI thread, because the
            // presenter may call this from another thread.
            RunOnUiThread(() => {  m_Fragment.NotifyItemChanged(_Index); });
        }
        public void SetSaveButtonVisibility(bool _Visible)
        {
            Log.Debug($"{GetType().Name} {nameof(NavigateBack)} Visibility - {_Visible}");
            // m_SaveItem must already be set by OnPrepareOptionsMenu when this runs.
            RunOnUiThread(() => { m_SaveItem.SetVisible(_Visible); });
        }
        #endregion Public Methods


        #region IStockTransferView implementation


        public void NavigateBack()
        {
            Log.Debug($"{GetType().Name} NavigateBack ");
            // Finishing the activity returns to the previous screen.
            Finish();
        }

        public void NotifyShowProgressDialog()
        {
            Log.Debug($"{GetType().Name} NotifyShowProgressDialog ");
            RunOnUiThread(() =>
            {
                // The dialog is shown only if it is not already showing, so repeated calls while
                // work is running do not stack dialogs.
                if (!ProgressPopupDialog.IsShowing)
                {
                    ProgressPopupDialog.Show(this, Labeller.Get<MainMenuLabels>(MainMenuLabels.Synchronizing));
                }
            });
        }

        public void NotifyDismissProgressDialog()
        {
            Log.Debug($"{GetType().Name} NotifyDismissProgressDialog ");
            RunOnUiThread(() =>
            {
                ProgressPopupDialog.Dismiss();
            });
        }

        public void NotifyDataSetChanged()
        {
            Log.Debug($"{GetType().Name} NotifyDataSetChanged ");
            RunOnUiThread(() =>
            {
                m_Fragment.NotifyDataSetChanged();
            });
        }

        public void ShowSnackBar(string _Message)
        {
            Log.Debug($"{GetType().Name} ShowSnackBar Message:" + _Message);
            // The snackbar is anchored to the root ConstraintLayout found in OnCreate.
            SnackBar.ShowSnackBar(m_ConstraintLayout, _Message);
        }
        public async Task<bool> NotifyShowDialogAsync(string _DialogTitle,
            string _DialogMessage,
            string _DialogPositiveButtonLabel,
            string _DialogNegativeButtonLabel,
            IconType _IconType = IconType.Success)
        {
            Log.Debug($"{GetType().Name} NotifyShowDialogAsync");
            // The result is the user's answer from the custom dialog, passed back to the
            // presenter.
            var _Response = await DisplayCustomDialog.Show(this, _DialogTitle, _DialogMessage, _DialogPositiveButtonLabel, _DialogNegativeButtonLabel, _IconType);
            return _Response;
        }

        public void NavigateToTreePicker(SelectableEntityPresentationField _Field, int _Position)
        {
            Log.Debug($"{GetType().Name} NavigateToTreePicker EntityType:" + _Field.EntityType);
            var intentRequestData = new PelleRelTreePickerActivity.IntentRequestData
            {
                EntityType = _Field.EntityType,
                FieldType = _Field.FieldType,
                FieldLabel = _Field.Label,
                SelectedCode = _Field.Value == null ? string.Empty : _Field.ItemCode,
                Position = _Position,
                SelectionType = TreeSelectionType.SmallItem
            };
            StartActivityForResult(intentRequestData.CreateIntent(this), 1);
        }

        public void PlaySound(bool _IsPositive)
        {
            Log.Debug($"{GetType().Name} {nameof(NavigateToTreePicker)} _IsPositive:{_IsPositive}");
            var mediaPlayer = MediaPlayer.Create(this, _IsPositive ? R.Raw.MessageBeep : R.Raw.ErrorBeep);
            // The player releases itself when playback ends. If MediaPlayer.Create returns null,
            // no handler is attached and nothing plays.
            if (mediaPlayer != null) mediaPlayer.Completion += (_Sender, _Args) => mediaPlayer.Release();
            mediaPlayer?.Start();
        }
        #endregion
    }
}
