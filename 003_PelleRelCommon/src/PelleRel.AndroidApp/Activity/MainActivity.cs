/*
 * Shows the main menu as a list of buttons plus a sync bar, and hands every tap, toolbar menu
 * choice and back press to MainPresenter, which answers through the IMainView methods below to
 * open other screens, refresh the menu, show a snackbar or dialog, or update the sync bar.
 * OnCreate builds the views, presenter, adapter and fragment in that order; OnResume reloads the
 * presenter, welcome text and sync-bar status each time the screen comes back; OnPause drops the
 * presenter's fetch subscriptions. Callbacks that touch views wrap their work in RunOnUiThread, so
 * they also work when called off the UI thread.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using Google.Android.Material.Snackbar;
using BRARENEX.AndroidBase;
using BRARENEX.AndroidBase.Helpers;
using BRARENEX.MobileBase.PresentationFields;
using MobileBase;
using PelleRel.Common.Diagnostics;
using PelleRel.Common.Presentation;
using PelleRel.Common.Views;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;

namespace PelleRel.AndroidApp.Activity
{
    /// <summary>
    /// The main menu: one button per job the user's rights allow, and the sync bar
    /// </summary>
    [Android.App.Activity(Label = "", MainLauncher = true, Theme = "@style/AppTheme.NoActionBar", ScreenOrientation = ScreenOrientation.Portrait)]
    public class MainActivity : AppCompatActivity, IMainView
    {
        /// <summary>
        /// Created in OnCreate and used by every later callback, which relies on the Android
        /// lifecycle running OnCreate first.
        /// </summary>
        private MainPresenter                   m_Presenter;
        private PresentationFieldAdapter        m_MenuButtonAdapter;
        private PresentationFieldFragment       m_Fragment;
        private View                            m_Layout;
        private TextView                        m_Text_Message;
        private LinearLayout                    m_SyncBar;
        private ImageView                       m_SyncBar_Icon;
        private TextView                        m_SyncBar_Title;
        private TextView                        m_SyncBar_SubTitle;
        private TextView                        m_SyncBar_Status;

        /// <summary>
        /// True after one back press; a second press while it is still true logs out, and OnResume
        /// clears it.
        /// </summary>
        private bool                            m_BackPressed;

        protected override void OnCreate(Bundle? _SavedInstanceState)
        {
            base.OnCreate(_SavedInstanceState);

            Log.Debug("MainActivity OnCreate ");

            SetContentView(Resource.Layout.activity_main);

            // The ! operators only silence null warnings; if an ID were missing from
            // activity_main, the null would show up later as a null reference when the view is
            // first used, not here.
            var toolbar = FindViewById<Toolbar>(Resource.Id.toolbar)!;
            toolbar.SetTitle(Resource.String.app_name);
            SetSupportActionBar(toolbar);

            m_Layout            = FindViewById<View>(Resource.Id.activity_main_detailcontainer)!;
            m_Text_Message      = FindViewById<TextView>(Resource.Id.message)!;
            m_SyncBar           = FindViewById<LinearLayout>(Resource.Id.sync_bar)!;
            m_SyncBar_Icon      = FindViewById<ImageView>(Resource.Id.sync_bar_icon)!;
            m_SyncBar_Title     = FindViewById<TextView>(Resource.Id.sync_bar_title)!;
            m_SyncBar_SubTitle  = FindViewById<TextView>(Resource.Id.sync_bar_subtitle)!;
            m_SyncBar_Status    = FindViewById<TextView>(Resource.Id.sync_bar_status)!;

            // The presenter must exist before the adapter, which is built from the presenter's
            // Buttons list.
            m_Presenter = new MainPresenter(this);

            m_MenuButtonAdapter = new PresentationFieldAdapter(m_Presenter.Buttons);
            m_MenuButtonAdapter.ItemClick += MenuButtonAdapter_ItemClick;

            m_Fragment = new PresentationFieldFragment(m_MenuButtonAdapter, true, false);
            // Replace removes any fragment already in the detail container, and Commit schedules
            // the transaction rather than running it at once.
            SupportFragmentManager.BeginTransaction().Replace(Resource.Id.activity_main_detailcontainer, m_Fragment).Commit();

            // Tapping the sync bar does the same as the sync status item in the options menu.
            m_SyncBar.Click += (_Sender, _E) => m_Presenter.ActionNavigateToSyncStatus();
        }

        /// <summary>
        /// The as cast gives null for any field that is not a MenuButtonPresentationField, and that
        /// null is passed to ButtonClick unchanged; the ?. keeps the log line from throwing on a
        /// null field.
        /// </summary>
        private void MenuButtonAdapter_ItemClick(object _Sender, FoundationPresentationField _Field)
        {
            Log.Debug("MainActivity MenuButtonAdapter_ItemClick " + _Field?.FieldId);

            // Vibration is triggered before the click is handled, so feedback comes whatever
            // ButtonClick then does.
            m_Presenter.ActionVibrate();
            m_Presenter.ButtonClick(_Field as MenuButtonPresentationField);
        }

        protected override void OnResume()
        {
            base.OnResume();

            Log.Debug("MainActivity OnResume ");

            // Clearing the flag means a single back press made before leaving the screen does not
            // count toward logout on return.
            m_BackPressed = false;

            // Load runs first so the next two lines read the presenter after it has reloaded.
            m_Presenter.Load();
            m_Text_Message.Text = m_Presenter.WelcomeMessage;
            m_Presenter.ActionUpdateSyncBarStatus();
        }

        protected override void OnPause()
        {
            Log.Debug("MainActivity OnPause ");

            base.OnPause();

            m_Presenter.UnSubscribeFetchEvents();
        }

        public override bool OnCreateOptionsMenu(IMenu? _Menu)
        {
            // MenuInflater is asserted non-null; the items of menu_main are the ones
            // OnOptionsItemSelected switches on.
            MenuInflater!.Inflate(Resource.Menu.menu_main, _Menu);
            return base.OnCreateOptionsMenu(_Menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem _Item)
        {
            Log.Debug("MainActivity OnOptionsItemSelected ");

            // These case labels need the four IDs to be compile-time constants with distinct
            // values; any other item ID falls through to the base call. Sync log opens directly,
            // while the other three go through the presenter.
            switch (_Item.ItemId)
            {
                case Resource.Id.action_sync_status:
                    m_Presenter.ActionNavigateToSyncStatus();
                    break;
                case Resource.Id.action_sync_log:
                    NavigateToSyncLog();
                    break;
                case Resource.Id.action_settings:
                    m_Presenter.ActionSettingsOptionSelected();
                    break;
                case Resource.Id.action_logout:
                    m_Presenter.ActionLogoutOptionSelected();
                    break;
            }

            // Returns the base result even for items handled above.
            return base.OnOptionsItemSelected(_Item);
        }

        /// <summary>
        /// base.OnBackPressed is never called, so Back never closes this activity by itself: the
        /// first press only sets the flag and asks the presenter for a message, the second asks the
        /// presenter to log out.
        /// </summary>
        public override void OnBackPressed()
        {
            Log.Debug("MainActivity OnBackPressed ");

            if (m_BackPressed)
            {
                m_Presenter.ActionLogoutOptionSelected();
            }
            else
            {
                m_BackPressed = true;
                m_Presenter.ActionShowBackPressedMessage();
            }
        }

        #region IMainView implementation

        /// <summary>
        /// Buttons is read inside the lambda, so the adapter gets whatever list the presenter holds
        /// when the UI thread runs the block, and the fragment then redraws from it.
        /// </summary>
        public void UpdateMenu()
        {
            Log.Debug("MainActivity UpdateMenu ");

            RunOnUiThread(() =>
            {
                m_MenuButtonAdapter.DetailFields = m_Presenter.Buttons;
                m_Fragment.NotifyDataSetChanged();
            });
        }

        public void NavigateToSettings()
        {
            Log.Debug("MainActivity NavigateToSettings ");

            StartActivity(new Intent(this, typeof(SettingsActivity)));
        }

        public void NavigateToLogin()
        {
            Log.Debug("MainActivity NavigateToLogin ");

            StartActivity(new Intent(this, typeof(LoginActivity)));
        }

        /// <summary>
        /// The entity type travels as the EntityType extra, so SummaryListActivity has to read the
        /// same key.
        /// </summary>
        public void NavigateToList(string _EntityType)
        {
            Log.Debug("MainActivity NavigateToList " + _EntityType);

            var intent = new Intent(this, typeof(SummaryListActivity));
            intent.PutExtra("EntityType", _EntityType);
            StartActivity(intent);
        }

        public void NavigateToAuditProperties()
        {
            Log.Debug("MainActivity NavigateToAuditProperties ");

            StartActivity(new Intent(this, typeof(AuditPropertiesActivity)));
        }

        public void NavigateToAudit()
        {
            Log.Debug("MainActivity NavigateToAudit ");

            StartActivity(new Intent(this, typeof(AssetAuditActivity)));
        }

        public void NavigateToSyncLog()
        {
            Log.Debug("MainActivity NavigateToSyncLog ");

            StartActivity(new Intent(this, typeof(SyncLogActivity)));
        }

        public void NavigateToSyncStatus()
        {
            Log.Debug("MainActivity NavigateToSyncStatus ");

            StartActivity(new Intent(this, typeof(SyncStatusActivity)));
        }

        public void NavigateToAssetUnits()
        {
            Log.Debug("MainActivity NavigateToAssetUnits ");

            StartActivity(new Intent(this, typeof(AssetUnitActivity)));
        }

        public void NavigateToStockTransfer()
        {
            Log.Debug("MainActivity NavigateToStockTransfer ");

            StartActivity(new Intent(this, typeof(StockTransferActivity)));
        }

        public void NavigateToStockManagement()
        {
            Log.Debug("MainActivity NavigateToStockManagement ");

            StartActivity(new Intent(this, typeof(StockManagementActivity)));
        }

        public void ShowSnackBar(string _Message)
        {
            Log.Debug("MainActivity - ShowSnackBar. Message=" + _Message);

            // The snackbar is anchored on m_Layout, the detail container that holds the menu
            // fragment.
            RunOnUiThread(() => SnackBar.ShowSnackBar(m_Layout, _Message, Snackbar.LengthLong));
        }

        public void NotifyUpdateProgressBar(string _TitleText, string _SubTitleText, string _StatusText, string _IconName)
        {
            Log.Debug($"MainActivity NotifyUpdateProgressBar {_TitleText} {_SubTitleText} {_StatusText} {_IconName}");

            RunOnUiThread(() =>
            {
                m_SyncBar_Title.Text        = _TitleText;
                m_SyncBar_SubTitle.Text     = _SubTitleText;
                m_SyncBar_Status.Text       = _StatusText;
                // A null or empty status hides the status line with Gone so it takes no space; any
                // non-empty text shows it.
                m_SyncBar_Status.Visibility = string.IsNullOrEmpty(_StatusText) ? ViewStates.Gone : ViewStates.Visible;
                // The icon is found by drawable name at run time, e.g. "cloud_complete" resolves
                // to the drawable of that name; GetIdentifier returns 0 when no drawable has that
                // name.
                m_SyncBar_Icon.SetImageResource(Resources.GetIdentifier(_IconName, "drawable", PackageName));
            });
        }

        public async Task<bool> NotifyShowDialogAsync(string _DialogTitle,
            string _DialogMessage,
            string _DialogPositiveButtonLabel,
            string _DialogNegativeButtonLabel,
            IconType _IconType = IconType.Error)
        {
            Log.Debug("MainActivity NotifyShowDialogAsync " + _DialogMessage);

            // Awaits the shared dialog helper and returns its bool; the last two arguments are
            // fixed to false and an empty string for every call from this screen.
            return await DisplayCustomDialog.Show(this, _DialogTitle, _DialogMessage, _DialogPositiveButtonLabel, _DialogNegativeButtonLabel, _IconType, false, "");
        }

        #endregion
    }
}
