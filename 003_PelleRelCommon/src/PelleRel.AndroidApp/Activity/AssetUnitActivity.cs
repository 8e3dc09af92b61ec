/*
 * Shows the detail fields of one entity, identified by the "EntityCode" intent extra, and acts as
 * the view for an AssetUnitPresenter that receives this activity. OnCreate builds the presenter,
 * titles the toolbar from it and hosts a PresentationFieldFragment over the presenter's DetailSet
 * fields. OnStart then asks the presenter to populate those fields. Home, back and save are
 * forwarded to the presenter on the UI thread. The presenter calls back through the IAssetUnitView
 * members to refresh rows, show snackbars, progress and confirmation dialogs, and close the
 * screen.
 */
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using AndroidX.Fragment.App;
using BRARENEX.AndroidBase;
using BRARENEX.AndroidBase.Helpers;
using BRARENEX.MobileBase.PresentationFields;
using PelleRel.Common;
using PelleRel.Common.Diagnostics;
using PelleRel.Common.LocalModel;
using PelleRel.Common.Presentation;
using PelleRel.Common.Views;
using System.Threading.Tasks;
using static Android.Widget.TextView;

namespace PelleRel.AndroidApp.Activity
{
    [Android.App.Activity(Label = "", Theme = "@style/AppTheme.NoActionBar", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.KeyboardHidden)]
    public class AssetUnitActivity : AppCompatActivity, IAssetUnitView
    {
        #region Fields

        private Toolbar m_Toolbar;
        private Android.Widget.RelativeLayout m_RelativeLayout;
        private PresentationFieldFragment m_Fragment;
        /// <summary>
        /// Captured in OnPrepareOptionsMenu, so SetSaveButtonVisibility depends on the menu having
        /// been prepared first.
        /// </summary>
        private IMenuItem m_SaveItem;
        /// <summary>
        /// Read from the starting intent and passed to the presenter as is; it is null when the
        /// extra is absent.
        /// </summary>
        private string m_EntityCode;
        private AssetUnitPresenter m_Presenter;

        #endregion

        /// <summary>
        /// The presenter is built before the toolbar and the fragment because both read from it:
        /// the toolbar takes its title and the fragment takes its field list.
        /// </summary>
        protected override void OnCreate(Bundle _SavedInstanceState)
        {
            base.OnCreate(_SavedInstanceState);

            // set view
            SetContentView(Resource.Layout.activity_assetunit);

            // get intent params
            m_EntityCode = Intent.GetStringExtra("EntityCode");

            // presenter
            m_Presenter = new AssetUnitPresenter(this, m_EntityCode);

            // layout
            m_RelativeLayout = FindViewById<Android.Widget.RelativeLayout>(Resource.Id.AssetUnitActivityRelativeLayout);

            // toolbar
            m_Toolbar = FindViewById<Toolbar>(Resource.Id.PelleRelToolbar);
            if (m_Toolbar != null)
            {
                m_Toolbar.SetTitleTextColor(Color.White);
                m_Toolbar.Title = m_Presenter.GetToolbarTitle();
                SetSupportActionBar(m_Toolbar);
                // Enables the up arrow, whose taps arrive in OnOptionsItemSelected as
                // Android.Resource.Id.Home.
                SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            }

            // fragment for presentation fields
            m_Fragment = new PresentationFieldFragment(new PresentationFieldAdapter(m_Presenter.DetailSet.PresentationFields), true);
            // The adapter wraps the same DetailSet field list the presenter edits, so
            // NotifyDataSetChanged and NotifyIndexOfDataSetChanged redraw rows from that shared
            // list.
            SupportFragmentManager.BeginTransaction().Add(Resource.Id.AssetUnitActivityMainFrameLayout, m_Fragment).Commit();
        }

        /// <summary>
        /// Population runs on every start, including when the activity returns to the foreground,
        /// not just after OnCreate.
        /// </summary>
        protected override void OnStart()
        {
            base.OnStart();

            m_Presenter.ActionPopulateAllFields();
        }

        public override void OnRequestPermissionsResult(int _RequestCode, string[] _Permissions, Android.Content.PM.Permission[] _GrantResults)
        {
            Log.Debug(nameof(AssetUnitActivity) + ' ' + nameof(OnRequestPermissionsResult));

            base.OnRequestPermissionsResult(_RequestCode, _Permissions, _GrantResults);
        }

        public override bool OnCreateOptionsMenu(IMenu _Menu)
        {
            Log.Debug(nameof(AssetUnitActivity) + ' ' + nameof(OnCreateOptionsMenu) + ' ');

            MenuInflater.Inflate(Resource.Menu.menu_asset_unit, _Menu);

            return base.OnCreateOptionsMenu(_Menu);
        }

        public override bool OnPrepareOptionsMenu(IMenu _Menu)
        {
            Log.Debug(nameof(AssetUnitActivity) + ' ' + nameof(OnPrepareOptionsMenu));

            // The save item is hidden each time the menu is prepared; the null-conditional covers
            // a menu that lacks this item.
            m_SaveItem = _Menu.FindItem(Resource.Id.PelleRelUpdateEntityActivityMenuSave);
            m_SaveItem?.SetVisible(false);

            return base.OnPrepareOptionsMenu(_Menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem _MenuItem)
        {
            Log.Debug(nameof(AssetUnitActivity) + ' ' + nameof(OnOptionsItemSelected));

            switch (_MenuItem.ItemId)
            {
                case Android.Resource.Id.Home:
                {
                    // The confirmation task is started but not awaited, so this handler returns
                    // straight away.
                    RunOnUiThread(() => m_Presenter.ActionDiscardChangesConfirmationAsync());
                    break;
                }
                case Resource.Id.PelleRelUpdateEntityActivityMenuSave:
                {
                    // The lambda is async void, so OnOptionsItemSelected returns before the save
                    // finishes.
                    RunOnUiThread(async () =>
                    {
                        CurrentFocus?.ClearFocus();
                        await m_Presenter.ActionSaveAsync();
                    });
                    break;
                }
            }

            // The base call runs for every item, including the two handled above.
            return base.OnOptionsItemSelected(_MenuItem);
        }

        /// <summary>
        /// A visible camera fragment takes priority: back hides it and stops at the first match.
        /// Only when none is visible does back open the discard confirmation.
        /// </summary>
        public override void OnBackPressed()
        {
            Log.Debug(nameof(AssetUnitActivity) + ' ' + nameof(OnBackPressed));

            var _Fragments = FragmentManager.Fragments;
            if (_Fragments != null)
            {
                foreach (var _Fragment in _Fragments)
                {
                    if (_Fragment is GoogleMobileVisionFragment _CameraFragment && _CameraFragment.IsVisible)
                    {
                        _CameraFragment.HideCamera();
                        return;
                    }
                }
            }

            RunOnUiThread(() => m_Presenter.ActionDiscardChangesConfirmationAsync());
        }

        #region Implemented Interfaces

        #region IAssetUnitView

        public void ShowSnackBar(string _Message)
        {
            Log.Debug(nameof(AssetUnitActivity) + ' ' + nameof(ShowSnackBar) + $" Message:{_Message}");

            // The snackbar is anchored to the activity's root RelativeLayout.
            SnackBar.ShowSnackBar(m_RelativeLayout, _Message, 0);
        }

        public void NotifyDataSetChanged()
        {
            Log.Debug(nameof(AssetUnitActivity) + ' ' + nameof(NotifyDataSetChanged) + ' ');

            m_Fragment.NotifyDataSetChanged();
        }

        public void NotifyIndexOfDataSetChanged(int _Index)
        {
            Log.Debug(nameof(AssetUnitActivity) + ' ' + nameof(NotifyIndexOfDataSetChanged) + $" Index:{_Index}");

            // The index refers to a position in the DetailSet field list shown by the fragment.
            m_Fragment.NotifyItemChanged(_Index);
        }

        public void NotifyShowProgressDialog()
        {
            Log.Debug(nameof(AssetUnitActivity) + ' ' + nameof(NotifyShowProgressDialog) + ' ');

            // Marshalled to the UI thread, so the presenter can request the progress dialog from
            // any thread.
            RunOnUiThread(() => ProgressPopupDialog.Show(this, Labeller.Get(MainMenuLabels.Saving)));
        }

        public void NotifyDismissProgressDialog()
        {
            Log.Debug(nameof(AssetUnitActivity) + ' ' + nameof(NotifyDismissProgressDialog) + ' ');

            RunOnUiThread(() => ProgressPopupDialog.Dismiss());
        }

        public void ActionBarcodeCapture(BasePresentationField _Field, int _Position)
        {
            Log.Debug(nameof(AssetUnitActivity) + ' ' + nameof(ActionBarcodeCapture) + ' ');
        }

        public async Task<bool> NotifyShowDialogAsync(string _DialogTitle, string _DialogMessage, string _DialogPositiveButtonLabel, string _DialogNegativeButtonLabel)
        {
            Log.Debug(nameof(AssetUnitActivity) + ' ' + nameof(NotifyShowDialogAsync));

            // Completes when the custom dialog's task completes and passes its bool result through
            // unchanged.
            var _Result = await DisplayCustomDialog.Show(this, _DialogTitle, _DialogMessage, _DialogPositiveButtonLabel, _DialogNegativeButtonLabel);
            return _Result;
        }

        public void NavigateBack()
        {
            Log.Debug(nameof(AssetUnitActivity) + ' ' + nameof(NavigateBack) + ' ');

            // Finish ends the activity without setting a result.
            Finish();
        }

        #endregion

        #endregion

        public void SetSaveButtonVisibility(bool _Visible)
        {
            m_SaveItem.SetVisible(_Visible);
        }

        public void PlaySound(bool _IsPositive)
        {
            // Plays the accept sound for a positive outcome and the deny sound otherwise.
            var _Player = Android.Media.MediaPlayer.Create(this, _IsPositive ? Resource.Raw.accept : Resource.Raw.deny);
            // Create can return null, so the handler and Start are guarded. The player releases
            // itself once playback completes.
            if (_Player != null) _Player.Completion += (_Sender, _Args) => _Player.Release();

            _Player?.Start();
        }
    }
}
