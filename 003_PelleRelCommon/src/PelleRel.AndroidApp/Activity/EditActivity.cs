/*
 * Runs the edit screen for one entity. OnCreate reads the intent extras, builds an EditPresenter
 * that owns the data and every action, and binds seven tabs, one per presenter set, to a
 * ViewPager. The activity implements IEditView, so the presenter calls back into it to refresh
 * tabs and toolbar, show dialogs and snack bars, start child screens and finish. The scanner
 * receiver is registered only between OnResume and OnPause, and its scans go to the presenter's
 * GlobalScan. Child screens are started with request codes, and OnActivityResult routes their
 * results back into the presenter. A successful save fills IntentResponseData, sets it as this
 * activity's result and finishes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Media;
using Android.Net;
using Android.OS;
using Android.Preferences;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using AndroidX.Core.Content;
using AndroidX.Fragment.App;
using AndroidX.ViewPager.Widget;
using Google.Android.Material.Tabs;
using BRARENEX.AndroidBase;
using BRARENEX.AndroidBase.Helpers;
using BRARENEX.AndroidBase.RFID;
using BRARENEX.MobileBase;
using BRARENEX.MobileBase.PresentationFields;
using Java.IO;
using PelleRel.AndroidApp.Helpers;
using PelleRel.Common.Utils;
using PelleRel.Common.Settings;
using PelleRel.Common.Diagnostics;
using PelleRel.Common.Interfaces;
using PelleRel.Common.LocalModel;
using PelleRel.Common.Views;
using Xamarin.Essentials;
using static PelleRel.Common.LocalModel.Labeller;

namespace PelleRel.AndroidApp.Activity
{
    /// <summary>
    /// Because orientation and screen-size changes are declared here, Android sends them to the
    /// running activity instead of recreating it, so fields such as m_TabPosition keep their
    /// values.
    /// </summary>
    [Android.App.Activity ( Label = "", Theme = "@style/AppTheme.NoActionBar", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize )]
    public class EditActivity : AppCompatActivity, IEditView
    {
        /// <summary>
        /// Assigned only at the end of OnCreate, after every view and the presenter exist, so it
        /// refers to the most recently created edit screen.
        /// </summary>
        public static EditActivity Instance;

        /// <summary>
        /// Wraps the scanner listener chosen in AppSettings. It is registered in OnResume and
        /// unregistered in OnPause, and its ScanAction event is handled by OnScanAction.
        /// </summary>
        ScannerHelper m_Receiver;

        /// <summary>
        /// Created once in OnCreate from the intent extras. Toolbar text, every tab's presentation
        /// set and every menu or button action read from it, so it must exist before the tabs are
        /// built.
        /// </summary>
        private PelleRel.Common.Presentation.EditPresenter m_Presenter;

        /// <summary>
        /// Holds all seven tabs in a fixed order. Only tabs with Visible set are shown, so a tab
        /// position counts within that visible subset, not within this list.
        /// </summary>
        private List<PresentationSetTab> m_Tabs;

        private PresentationSetAdapter m_TabPageAdapter;

        private TabLayout m_TabLayout;

        private ViewPager m_TabPager;

        /// <summary>
        /// Filled from intent extras in OnCreate and passed to the presenter; m_FolderCode comes
        /// from the "RelatedItemCode" extra.
        /// </summary>
        private string m_EntityCode,
            m_EntityBarcode,
            m_EntityRfid,
            m_FolderCode,
            m_EntityType,
            m_ActionCode;

        /// <summary>
        /// Cached in OnPrepareOptionsMenu. It is null when the edit menu was not inflated, which is
        /// why every use goes through ?.
        /// </summary>
        IMenuItem m_EditItem;

        IMenuItem m_SaveItem;

        /// <summary>
        /// Read from the "IsNewAuditAsset" extra, false when that extra is absent, and passed
        /// through to the presenter.
        /// </summary>
        private bool IsNewAuditAsset { get; set; }

        /// <summary>
        /// Anchor view for every snack bar this screen shows.
        /// </summary>
        RelativeLayout m_RelativeLayout;

        /// <summary>
        /// Main floating button plus three action buttons (camera, photos, new audit). Which of
        /// them show depends on the selected tab and on whether the entity may be updated.
        /// </summary>
        private FloatingButtonFragment m_FloatingButtonSpeedDialFragment;

        /// <summary>
        /// m_TabPosition is the index of the last selected tab among the visible tabs and stays 0
        /// until a tab is selected. m_TabIcon keeps the last icon looked up and keeps its old value
        /// when the adapter is empty.
        /// </summary>
        private int m_TabPosition,
            m_TabIcon;

        private AndroidX.AppCompat.Widget.Toolbar m_Toolbar;

        /// <summary>
        /// Extra keys that the locate-tag screen is started with, shared by both RFID locate
        /// methods.
        /// </summary>
        private const string c_TagId = "TagId";

        private const string c_TagDescription = "TagDescription";

        /// <summary>
        /// Request codes that OnActivityResult dispatches on. Creating and editing an action both
        /// use c_RequestActionCreate.
        /// </summary>
        private const int c_RequestTreePicker = 1;

        private const int c_RequestAssetCreate = 2;

        private const int c_RequestActionCreate = 3;

        private const int c_RequestRfidTag = 1005;

        /// <summary>
        /// Order matters here. The presenter must exist before the toolbar, which takes its title
        /// from it, and before the tabs, which take its sets. The adapter must be set before
        /// SetupWithViewPager. The receiver is created here but only registered in OnResume.
        /// </summary>
        protected override void OnCreate ( Android.OS.Bundle _SavedInstanceState )
        {
            base.OnCreate ( _SavedInstanceState );
            Log.Debug ( "EditActivity OnCreate m_EntityType: " + m_EntityType );

            SetContentView ( Resource.Layout.activity_edit );

            m_RelativeLayout = FindViewById<RelativeLayout> ( Resource.Id.relative_layout_alert_edit_contaner_MC );

            // A missing extra yields null from GetStringExtra, and that null is passed on to the
            // presenter unchanged.
            m_EntityCode = Intent.GetStringExtra ( "EntityCode" );
            m_FolderCode = Intent.GetStringExtra ( "RelatedItemCode" );
            m_EntityBarcode = Intent.GetStringExtra ( "EntityBarcode" );
            m_EntityRfid = Intent.GetStringExtra ( "EntityRfid" );
            m_EntityType = Intent.GetStringExtra ( "EntityType" );
            m_ActionCode = Intent.GetStringExtra ( "ActionCode" );
            IsNewAuditAsset = Intent.GetBooleanExtra ( "IsNewAuditAsset", false );

            Log.Debug ( " *** vars after unpack payload bundle ***" );
            Log.Debug ( " m_EntityCode: " + m_EntityCode );
            Log.Debug ( " m_FolderCode: " + m_FolderCode );
            Log.Debug ( " m_EntityBarcode: " + m_EntityBarcode );
            Log.Debug ( " m_EntityRfid: " + m_EntityRfid );
            Log.Debug ( " m_EntityType: " + m_EntityType );
            Log.Debug ( " m_ActionCode: " + m_ActionCode );

            // This case is only logged; construction continues with the same type string.
            if ( m_EntityType.Equals ( "FieldType_SelectableEntity" ) )
                Log.Debug ( "EditActivity OnCreate m_EntityType: " + m_EntityType + " **** Error: Cannot determine entity type ***" );

            // The RFID value is the last constructor argument, although its field is declared
            // before the folder code.
            m_Presenter = new PelleRel.Common.Presentation.EditPresenter ( this, m_EntityCode, m_EntityBarcode, m_FolderCode,
                m_EntityType, m_ActionCode, IsNewAuditAsset, m_EntityRfid );

            m_Toolbar = FindViewById<AndroidX.AppCompat.Widget.Toolbar> ( Resource.Id.pellerel_toolbar );
            // ActionRefreshToolbar later recomputes the same title and subtitle from the
            // presenter.
            m_Toolbar.Title = m_Presenter.GetToolbarTitle ();
            m_Toolbar.SetTitleTextColor ( Color.White );
            m_Toolbar.Subtitle = m_Presenter.GetToolbarSubTitle ();

            SetSupportActionBar ( m_Toolbar );
            // Enables the Up arrow, which OnOptionsItemSelected handles as
            // Android.Resource.Id.Home by finishing.
            SupportActionBar.SetDisplayHomeAsUpEnabled ( true );

            m_TabLayout = FindViewById<TabLayout> ( Resource.Id.pellerel_tabs );
            m_TabPager = FindViewById<ViewPager> ( Resource.Id.pellerel_viewpager );

            // Each tab pairs a presenter set with a PresentationFieldFragment over an adapter of
            // that set's fields. The notes, safety note and service note tabs pass false as an
            // extra fragment argument.
            m_Tabs = new List<PresentationSetTab> ()
            {
                new PresentationSetTab ()
                {
                    // The tag is the enum member name as text. ActionRefreshTabsMenu finds the
                    // preset tab by comparing against this string.
                    Tag = Constants.ViewEditTabsType.details.ToString (),
                    PresentationSet = m_Presenter.DetailSet,
                    Icon = Resource.Drawable.settings,
                    Fragment = new PresentationFieldFragment ( new PresentationFieldAdapter ( m_Presenter.DetailSet.PresentationFields ) )
                },

                new PresentationSetTab ()
                {
                    Tag = Constants.ViewEditTabsType.preset.ToString (),
                    PresentationSet = m_Presenter.PresetSet,
                    Icon = Resource.Drawable.lightning,
                    Fragment = new PresentationFieldFragment ( new PresentationFieldAdapter ( m_Presenter.PresetSet.PresentationFields ) )
                },

                new PresentationSetTab ()
                {
                    Tag = Constants.ViewEditTabsType.notes.ToString (),
                    PresentationSet = m_Presenter.NotesSet,
                    Icon = Resource.Drawable.notes,
                    Fragment = new PresentationFieldFragment ( new PresentationFieldAdapter ( m_Presenter.NotesSet.PresentationFields ), false )
                },

                new PresentationSetTab ()
                {
                    Tag = Constants.ViewEditTabsType.attach.ToString (),
                    PresentationSet = m_Presenter.AttachmentSet,
                    Icon = Resource.Drawable.photos,
                    Fragment = new PresentationFieldFragment ( new PresentationFieldAdapter ( m_Presenter.AttachmentSet.PresentationFields ) )
                },

                new PresentationSetTab ()
                {
                    Tag = Constants.ViewEditTabsType.actions.ToString (),
                    PresentationSet = m_Presenter.ActionsSet,
                    Icon = Resource.Drawable.engineer,
                    Fragment = new PresentationFieldFragment ( new PresentationFieldAdapter ( m_Presenter.ActionsSet.PresentationFields ) )
                },

                new PresentationSetTab ()
                {
                    Tag = Constants.ViewEditTabsType.safetynote.ToString (),
                    PresentationSet = m_Presenter.SafetySet,
                    Icon = Resource.Drawable.safetynote,
                    Fragment = new PresentationFieldFragment ( new PresentationFieldAdapter ( m_Presenter.SafetySet.PresentationFields ), false )
                },

                new PresentationSetTab ()
                {
                     Tag = Constants.ViewEditTabsType.servicenote.ToString (),
                     PresentationSet = m_Presenter.ServiceSet,
                     Icon = Resource.Drawable.servicenote,
                     Fragment = new PresentationFieldFragment ( new PresentationFieldAdapter ( m_Presenter.ServiceSet.PresentationFields ), false )
                },
            };

            // The adapter gets the full tab list and decides which pages exist. The ViewPager's
            // pages and the tab titles come from it.
            m_TabPageAdapter = new PresentationSetAdapter ( this, SupportFragmentManager, m_Tabs );
            m_TabPager.Adapter = m_TabPageAdapter;

            // SetupWithViewPager builds one tab per adapter page. TabSelected is hooked afterwards
            // so that changing tabs reconfigures the floating buttons.
            m_TabLayout.SetupWithViewPager ( m_TabPager );
            m_TabLayout.TabSelected += TabLayout_TabSelected;

            // Labels the tabs from the adapter and switches to scrolling tabs when there are more
            // than five.
            ReCalculateTabsMenu ();

            // Action buttons are camera, photos and new audit. Action 1 takes a photo, action 2
            // picks a photo and action 3 creates an action, each through the handlers below.
            m_FloatingButtonSpeedDialFragment = new FloatingButtonFragment ( Resource.Drawable.fab_dots, Resource.Drawable.camera, Resource.Drawable.photos, Resource.Drawable.newAudit, (Context)this, false, Resource.Color.mediumOrange );
            m_FloatingButtonSpeedDialFragment.ClickFloatingButton += FloatingButtonSpeedDialFragmentOnClickFloatingButton;
            m_FloatingButtonSpeedDialFragment.ClickFloatingAction1Button += FloatingButtonSpeedDialFragment_ClickFloatingAction1Button;
            m_FloatingButtonSpeedDialFragment.ClickFloatingAction2Button += FloatingButtonSpeedDialFragment_ClickFloatingAction2Button;
            m_FloatingButtonSpeedDialFragment.ClickFloatingAction3Button += FloatingButtonSpeedDialFragment_ClickFloatingAction3Button;

            // The floating button fragment is layered into the container that also holds the view
            // pager.
            SupportFragmentManager.BeginTransaction ().Add ( Resource.Id.pellerel_viewpager_container, m_FloatingButtonSpeedDialFragment ).Commit ();

            Instance = this;
            m_Receiver = new ScannerHelper ( AppSettings.Instance.ScannerListener );
            m_Receiver.ScanAction += OnScanAction;

            // AdjustPan shifts the window to keep the focused field visible when the keyboard
            // opens, instead of resizing the layout.
            Window.SetSoftInputMode ( SoftInput.AdjustPan );
        }

        /// <summary>
        /// The main button creates an action only when it is not in speed-dial mode, which
        /// TabLayout_TabSelected sets on the actions tab. In speed-dial mode this handler does
        /// nothing.
        /// </summary>
        void FloatingButtonSpeedDialFragmentOnClickFloatingButton ( object _Sender, EventArgs _E )
        {
            Log.Debug ( "EditActivity FloatingButtonSpeedDialFragmentOnClickFloatingButton " );
            if ( m_FloatingButtonSpeedDialFragment.IsSpeedDial == false )
            {
                m_Presenter.ActionCreateAction ();
            }
        }

        /// <summary>
        /// GetTabAt may return null, hence ?. on each lookup. The mode is only ever switched to
        /// scrollable here; for example, seven visible tabs give scrollable, but dropping later to
        /// four does not switch it back.
        /// </summary>
        void ReCalculateTabsMenu ()
        {
            Log.Debug ( "EditActivity ReCalculateTabsMenu " );
            for ( var _I = 0; _I < m_TabLayout.TabCount; _I++ )
                m_TabLayout.GetTabAt ( _I )?.SetText ( m_TabPageAdapter.GetText ( _I ) );

            if ( m_TabLayout.TabCount > 5 )
                m_TabLayout.TabMode = TabLayout.ModeScrollable;
        }

        /// <summary>
        /// Starts the same presenter action that the main button starts outside speed-dial mode.
        /// </summary>
        void FloatingButtonSpeedDialFragment_ClickFloatingAction3Button ( object _Sender, EventArgs _E )
        {
            Log.Debug ( "EditActivity FloatingButtonSpeedDialFragment_ClickFloatingAction3Button " );
            m_Presenter.ActionCreateAction ();
        }

        /// <summary>
        /// Picks an existing photo through the presenter. The async void handler lets the UI event
        /// return while the pick runs.
        /// </summary>
        private async void FloatingButtonSpeedDialFragment_ClickFloatingAction2Button ( object _Sender, EventArgs _E )
        {
            Log.Debug ( "EditActivity FloatingButtonSpeedDialFragment_ClickFloatingAction2Button " );
            await m_Presenter.ActionPickPhoto ();
        }

        /// <summary>
        /// Takes a new photo through the presenter.
        /// </summary>
        private async void FloatingButtonSpeedDialFragment_ClickFloatingAction1Button ( object _Sender, EventArgs _E )
        {
            Log.Debug ( "EditActivity FloatingButtonSpeedDialFragment_ClickFloatingAction1Button " );
            await m_Presenter.ActionClickPhoto ();
        }

        /// <summary>
        /// The tab position counts only visible tabs, so the list is filtered before ElementAt. For
        /// example, with the preset tab hidden, position 1 maps to the notes tab.
        /// </summary>
        private void TabLayout_TabSelected ( object _Sender, TabLayout.TabSelectedEventArgs _Args )
        {
            Log.Debug ( "EditActivity TabLayout_TabSelected " );

            var _Tab = m_Tabs.Where ( _T => _T.Visible == true ).ElementAt ( _Args.Tab.Position );
            // The position is stored before the update check, so OnOptionsItemSelected and
            // SetFABVisibilityDependingOnTabs know the current tab even when updates are not
            // allowed.
            m_TabPosition = _Args.Tab.Position;

            // When updates are not allowed, the floating buttons keep whatever state they already
            // had.
            if ( m_Presenter.IsEntityUpdateAllowed () == false )
                return;

            // Actions shows one plain button. Attachments shows a speed dial with camera and
            // photos but not new audit. Any other set makes the main button Invisible, which hides
            // it but keeps its layout space, and hides all actions.
            switch ( _Tab.PresentationSet.SetType )
            {
                case "setTypeActions":
                    m_FloatingButtonSpeedDialFragment.IsSpeedDial = false;
                    m_FloatingButtonSpeedDialFragment.SetButtonVisibility ( ViewStates.Visible );
                    m_FloatingButtonSpeedDialFragment.SetFabAction1ButtonVisibility ( ViewStates.Gone );
                    m_FloatingButtonSpeedDialFragment.SetFabAction2ButtonVisibility ( ViewStates.Gone );
                    m_FloatingButtonSpeedDialFragment.SetFabAction3ButtonVisibility ( ViewStates.Gone );
                    break;

                case "setTypeAttachments":
                    m_FloatingButtonSpeedDialFragment.IsSpeedDial = true;
                    m_FloatingButtonSpeedDialFragment.SetButtonVisibility ( ViewStates.Visible );
                    m_FloatingButtonSpeedDialFragment.SetFabAction1ButtonVisibility ( ViewStates.Visible );
                    m_FloatingButtonSpeedDialFragment.SetFabAction2ButtonVisibility ( ViewStates.Visible );
                    m_FloatingButtonSpeedDialFragment.SetFabAction3ButtonVisibility ( ViewStates.Gone );
                    break;

                default:
                    m_FloatingButtonSpeedDialFragment.IsSpeedDial = false;
                    m_FloatingButtonSpeedDialFragment.SetButtonVisibility ( ViewStates.Invisible );
                    m_FloatingButtonSpeedDialFragment.SetFabAction1ButtonVisibility ( ViewStates.Gone );
                    m_FloatingButtonSpeedDialFragment.SetFabAction2ButtonVisibility ( ViewStates.Gone );
                    m_FloatingButtonSpeedDialFragment.SetFabAction3ButtonVisibility ( ViewStates.Gone );
                    break;
            }
        }

        /// <summary>
        /// Chooses by the icon of the tab at m_TabPosition, not by set type. The engineer icon
        /// (actions tab) and photos icon (attachments tab) show the main button; any other icon
        /// sets it Gone.
        /// </summary>
        public void SetFABVisibilityDependingOnTabs ()
        {
            if ( m_TabPageAdapter.Count != 0 )
                m_TabIcon = m_TabPageAdapter.GetIcon ( m_TabPosition );
            switch ( m_TabIcon )
            {
                case Resource.Drawable.engineer:
                    m_FloatingButtonSpeedDialFragment.SetButtonVisibility ( ViewStates.Visible );
                    break;

                case Resource.Drawable.photos:
                    m_FloatingButtonSpeedDialFragment.SetButtonVisibility ( ViewStates.Visible );
                    break;

                default:
                    m_FloatingButtonSpeedDialFragment.SetButtonVisibility ( ViewStates.Gone );
                    break;
            }
        }

        /// <summary>
        /// Runs on every resume, so default field values are re-applied each time the screen
        /// returns to the front.
        /// </summary>
        protected override void OnResume ()
        {
            base.OnResume ();
            Log.Debug ( "EditActivity OnResume" );
            try
            {
                m_Presenter.PopulateDefaultValueForFieldsIfNeeded ();
                // The broadcast action to listen for comes from a string resource, so the receiver
                // only gets intents carrying that action.
                var _Filter = new IntentFilter ( Resources.GetString ( Resource.String.action_scanner_receiver ) );
                RegisterReceiver ( m_Receiver, _Filter );

                // Claiming is skipped when no scanner listener is configured.
                if ( m_Receiver.ScannerType != "scannerListener_none" )
                    m_Receiver.ClaimScanner ( this );
            }
            catch ( Exception _Ex )
            {
                Log.Exception ( _Ex );
            }
        }

        /// <summary>
        /// Results are forwarded to Xamarin.Essentials and the permissions plugin so that their
        /// pending permission requests complete, then to the base class.
        /// </summary>
        public override void OnRequestPermissionsResult ( int _RequestCode, string[] _Permissions, [GeneratedEnum] Android.Content.PM.Permission[] _GrantResults )
        {
            Log.Debug ( "EditActivity OnRequestPermissionsResult" );
            Platform.OnRequestPermissionsResult ( _RequestCode, _Permissions, _GrantResults );
            Plugin.Permissions.PermissionsImplementation.Current.OnRequestPermissionsResult ( _RequestCode, _Permissions, _GrantResults );

            base.OnRequestPermissionsResult ( _RequestCode, _Permissions, _GrantResults );

        }

        /// <summary>
        /// Mirrors OnResume: the receiver is unregistered and the scanner released whenever the
        /// screen leaves the front.
        /// </summary>
        protected override void OnPause ()
        {
            base.OnPause ();
            Log.Debug ( "EditActivity OnPause" );
            UnregisterReceiver ( m_Receiver );
            if ( m_Receiver.ScannerType != "scannerListener_none" )
                m_Receiver.ReleaseScanner ( this );
        }

        /// <summary>
        /// The configured listener decides which extra holds the barcode; with any other listener
        /// the barcode stays empty. The value is stripped of unprintable characters and passed to
        /// GlobalScan only when the presenter is not read-only.
        /// </summary>
        void OnScanAction ( object _Sender, ReceiverDataEventArgs _EventArgs )
        {
            Log.Debug ( "EditActivity OnScanAction" );
            if ( _EventArgs.Data != null )
            {
                var _Barcode = string.Empty;
                // Blocks the calling thread for 100 ms before the barcode is read.
                System.Threading.Thread.Sleep ( 100 );

                if ( AppSettings.Instance.ScannerListener == "scannerListener_honeywell" )
                    _Barcode = _EventArgs.Data.GetStringExtra ( "data" );
                else if ( AppSettings.Instance.ScannerListener == "scannerListener_zebra" )
                    _Barcode = _EventArgs.Data.GetStringExtra ( Resources.GetString ( Resource.String.intent_barcode_extra ) );


                var _CurrentFocus = CurrentFocus;
                if ( _CurrentFocus == CurrentFocus && !m_Presenter.ReadOnly )
                    m_Presenter.GlobalScan ( BRARENEX.MobileBase.BarcodeHelper.StripUnprintable ( _Barcode ) );
            }
        }

        /// <summary>
        /// Unlike OnScanAction, this passes the intent's data string to GlobalScan without
        /// stripping characters and without checking ReadOnly.
        /// </summary>
        public void DisplayResult ( Intent _Intent )
        {
            Log.Debug ( "EditActivity DisplayResult " );
            System.Threading.Thread.Sleep ( 100 );
            var _Barcode = _Intent.DataString;

            var _CurrentFocus = CurrentFocus;
            if ( _CurrentFocus == CurrentFocus )
                m_Presenter.GlobalScan ( _Barcode );
        }

        /// <summary>
        /// The menu is inflated only when the entity may be updated. Otherwise the edit and save
        /// items do not exist, and the cached menu items become null.
        /// </summary>
        public override bool OnCreateOptionsMenu ( IMenu _Menu )
        {
            Log.Debug ( "EditActivity OnCreateOptionsMenu " );
            if ( m_Presenter.IsEntityUpdateAllowed () )
                MenuInflater.Inflate ( Resource.Menu.menu_edit, _Menu );
            return base.OnCreateOptionsMenu ( _Menu );
        }

        /// <summary>
        /// Runs each time the menu is prepared. Create mode shows only Save. Any other mode shows
        /// Edit and hides the floating button until Edit is pressed.
        /// </summary>
        public override bool OnPrepareOptionsMenu ( IMenu _Menu )
        {
            Log.Debug ( "EditActivity OnPrepareOptionsMenu" );
            m_EditItem = _Menu.FindItem ( Resource.Id.action_edit );
            m_SaveItem = _Menu.FindItem ( Resource.Id.action_save );

            if ( m_Presenter.OperationMode == Constants.OperationMode.Create )
            {
                m_EditItem?.SetVisible ( false );
                m_SaveItem?.SetVisible ( true );
            }
            else
            {
                m_EditItem?.SetVisible ( true );
                m_SaveItem?.SetVisible ( false );
                m_FloatingButtonSpeedDialFragment.SetButtonVisibility ( ViewStates.Gone );
            }
            return base.OnPrepareOptionsMenu ( _Menu );
        }

        public override bool OnOptionsItemSelected ( IMenuItem _MenuItem )
        {
            Log.Debug ( "EditActivity OnOptionsItemSelected" );
            PresentationSetTab _Selected = null;
            try
            {
                // ElementAt throws when m_TabPosition is at or beyond the number of visible tabs,
                // for example after tabs were hidden by a refresh.
                _Selected = m_Tabs.Where ( _T => _T.Visible == true ).ElementAt ( m_TabPosition );
            }
            catch ( Exception _Ex )
            {
                Log.Error ( "EditActivity OnOptionsItemSelected Error: " + _Ex.Message );
                ShowSnackBar ( "Error: Failed to determine the correct 'Return to Tab'" );
                // Returning false here also skips Home, so the Up arrow does not finish the screen
                // while the tab lookup fails.
                return false;
            }

            switch ( _MenuItem.ItemId )
            {
                case Android.Resource.Id.Home:
                    Finish ();
                    break;

                // Edit swaps the menu items, shows the floating button for the current tab and
                // then puts the presenter into edit mode.
                case Resource.Id.action_edit:
                    m_EditItem?.SetVisible ( false );
                    m_SaveItem?.SetVisible ( true );
                    SetFABVisibilityDependingOnTabs ();
                    m_Presenter?.ActionEdit ();
                    break;

                case Resource.Id.action_save:
                    // The save runs asynchronously: break is reached at once while the save
                    // continues. Focus is cleared first. On failure the menu stays in save state;
                    // on success it returns to view state with the floating button hidden.
                    RunOnUiThread ( async () =>
                    {
                        CurrentFocus?.ClearFocus ();

                        var ( _Success, _SavedEntity ) = await m_Presenter.ActionSaveAsync ();
                        if ( !_Success )
                            return;

                        m_EditItem?.SetVisible ( true );
                        m_SaveItem?.SetVisible ( false );
                        m_FloatingButtonSpeedDialFragment.SetButtonVisibility ( ViewStates.Gone );
                    } );

                    break;

            }

            return base.OnOptionsItemSelected ( _MenuItem );
        }

        /// <summary>
        /// Looks in the framework FragmentManager, not SupportFragmentManager, for a visible camera
        /// fragment; if one is found, the back press only hides the camera. Base OnBackPressed is
        /// never called, so the screen closes only if the presenter, after its discard
        /// confirmation, navigates back.
        /// </summary>
        public override void OnBackPressed ()
        {
            Log.Debug ( "EditActivity OnBackPressed" );
            var _Fragments = FragmentManager.Fragments;

            if ( _Fragments != null )
            {
                foreach ( var _Fragment in _Fragments )
                {
                    if ( _Fragment is GoogleMobileVisionFragment _MobileVisionFragment )
                    {
                        if ( _MobileVisionFragment.IsVisible )
                        {
                            _MobileVisionFragment.HideCamera ();
                            return;
                        }
                    }
                }
            }

            RunOnUiThread ( () => m_Presenter.ActionDiscardChangesConfirmationAsync () );
        }

        /// <summary>
        /// Posts to the UI thread, so the presenter may call it from any thread. Every tab fragment
        /// is refreshed, visible or not.
        /// </summary>
        public void NotifyDataSetChanged ()
        {
            Log.Debug ( "EditActivity NotifyDataSetChanged " );
            RunOnUiThread ( () =>
            {
                foreach ( var _Tab in m_Tabs )
                    _Tab.Fragment.NotifyDataSetChanged ();
            } );
        }

        /// <summary>
        /// Uses the first tab whose set type matches. An unknown set type is ignored, and the item
        /// refresh is applied only when that tab's fragment is visible.
        /// </summary>
        public void NotifyIndexOfDataSetChanged ( string _SetType, int _Index )
        {
            Log.Debug ( $"EditActivity NotifyIndexOfDataSetChanged SetType:{_SetType} Index:{_Index}" );
            RunOnUiThread ( () =>
            {
                var _Tab = m_Tabs.Find ( t => t.PresentationSet.SetType.Equals ( _SetType ) );
                if ( _Tab == null )
                    return;

                if ( _Tab.Fragment.IsVisible )
                    _Tab.Fragment.NotifyItemChanged ( _Index );
            } );
        }

        /// <summary>
        /// The field's position travels to the tree picker and comes back in its response, where
        /// OnActivityResult uses it to find the field in DetailSet. SelectedCode is empty when the
        /// field has no value yet.
        /// </summary>
        public void NavigateToTreePicker ( BRARENEX.MobileBase.PresentationFields.SelectableEntityPresentationField _Field, int _Position )
        {
            Log.Debug ( "EditActivity NavigateToTreePicker EntityType:" + _Field.EntityType );
            var _RequestData = new PelleRelTreePickerActivity.IntentRequestData
            {
                EntityType = _Field.EntityType,
                FieldType = _Field.FieldType,
                FieldLabel = _Field.Label,
                SelectedCode = _Field.Value == null ? string.Empty : _Field.ItemCode,
                Position = _Position,
                SelectionType = MobileBase.TreeSelectionType.Single
            };

            StartActivityForResult ( _RequestData.CreateIntent ( this ), c_RequestTreePicker );
        }

        /// <summary>
        /// Used after tab visibility changes. The adapter is rebuilt, the pager jumps to the first
        /// page, the tabs are relabelled and the preset tab's fields are refreshed.
        /// </summary>
        public void ActionRefreshTabsMenu ()
        {
            Log.Debug ( "EditActivity ActionRefreshTabsMenu " );
            RunOnUiThread ( () =>
            {
                m_TabPageAdapter.NotifyDataSetChanged ();
                m_TabPager.SetCurrentItem ( 0, true );
                ReCalculateTabsMenu ();

                var _Tab = m_Tabs.Find ( x => x.Tag.Equals ( Constants.ViewEditTabsType.preset.ToString () ) );
                _Tab?.Fragment.NotifyDataSetChanged ();
            } );
        }

        /// <summary>
        /// Recomputes the title and subtitle from the presenter on the UI thread.
        /// </summary>
        public void ActionRefreshToolbar ()
        {
            Log.Debug ( "EditActivity ActionRefreshToolbar " );
            RunOnUiThread ( () =>
            {
                m_Toolbar.Title = m_Presenter.GetToolbarTitle ();
                m_Toolbar.Subtitle = m_Presenter.GetToolbarSubTitle ();
            } );
        }

        /// <summary>
        /// Starts the locate screen with both the tag and its description.
        /// </summary>
        public void NavigateToRFIDLocate ( ISummaryListItem _SummaryListItem )
        {
            Log.Debug ( "EditActivity NavigateToRFIDLocate" );
            var _IntentLocateTag = new Intent ( this, typeof ( LocateTagActivity ) );
            _IntentLocateTag.PutExtra ( c_TagId, _SummaryListItem.RFID );
            _IntentLocateTag.PutExtra ( c_TagDescription, _SummaryListItem.Description );
            StartActivity ( _IntentLocateTag );
        }

        /// <summary>
        /// Only Ok results are handled; cancelled or failed child screens change nothing, and the
        /// base class is always called.
        /// </summary>
        protected override void OnActivityResult ( int _RequestCode, [GeneratedEnum] Result _ResultCode, Intent _Data )
        {
            Log.Debug ( $"{nameof ( EditActivity )} {nameof ( OnActivityResult )} _RequestCode:{_RequestCode} " );

            if ( _ResultCode == Result.Ok )
            {
                if ( _RequestCode == c_RequestTreePicker )
                {
                    Log.Debug ( $"{nameof ( EditActivity )} {nameof ( OnActivityResult )} _RequestCode:{_RequestCode} OK and getting treepicker data" );
                    var _ResponseData = new PelleRelTreePickerActivity.IntentResponseData ( _Data );

                    // The returned position is bounds-checked against DetailSet, and the field
                    // there must be a SelectableEntityPresentationField, or the cast throws.
                    if ( _ResponseData.Position >= 0 && _ResponseData.Position < m_Presenter.DetailSet.PresentationFields.Count )
                        ( ( BRARENEX.MobileBase.PresentationFields.SelectableEntityPresentationField ) m_Presenter.DetailSet.PresentationFields [ _ResponseData.Position ] ).SelectItem ( _ResponseData.SelectedItemCode, true );
                }

                // The result of an asset-creation screen started by NotifyCreateNewAsset is passed
                // to the presenter as code, description, condition and location.
                if ( _RequestCode == c_RequestAssetCreate )
                {
                    Log.Debug ( $"{nameof ( EditActivity )} {nameof ( OnActivityResult )} _RequestCode:{_RequestCode} OK and create asset" );
                    var _ResponseData = new IntentResponseData ( _Data );
                    m_Presenter.ActionPopulateAsset ( _ResponseData.EntityCode, _ResponseData.Description, _ResponseData.ConditionCode, _ResponseData.LocationCode );
                }

                // Used for both CreateAction and NavigateToActionEdit. Because of the else below,
                // the RFID branch is checked only when the code is not c_RequestActionCreate.
                if ( _RequestCode == c_RequestActionCreate )
                {
                    Log.Debug ( $"{nameof ( EditActivity )} {nameof ( OnActivityResult )} _RequestCode:{_RequestCode} OK and request action" );
                    var _ResponseData = new IntentResponseData ( _Data );

                    m_Presenter.ActionPopulateActionItem ( _ResponseData.EngineerCode, _ResponseData.ItemDateTime, _ResponseData.EntityCode, _ResponseData.Description );
                }
                else if ( _RequestCode == c_RequestRfidTag )
                {
                    var _ResponseData = new RfidAuditActivity.IntentResponseData ( _Data );
                    // Prefers the single Tag, then the first entry of Tags, then an empty string.
                    var _RfidTag = _ResponseData.Tag ?? _ResponseData.Tags [ 0 ] ?? string.Empty;
                    m_Presenter.ActionPopulateRfid ( _RfidTag );
                }
            }

            base.OnActivityResult ( _RequestCode, _ResultCode, _Data );
        }

        /// <summary>
        /// Shows a question-style dialog and returns its boolean answer to the awaiting presenter.
        /// </summary>
        public async Task<bool> NotifyShowDialogAsync ( string _DialogTitle, string _DialogMessage, string _DialogPositiveButtonLabel, string _DialogNegativeButtonLabel )
        {
            Log.Debug ( "EditActivity NotifyShowDialogAsync " );
            var _Response = await DisplayCustomDialog.Show ( this, _DialogTitle, _DialogMessage, _DialogPositiveButtonLabel, _DialogNegativeButtonLabel, MobileBase.IconType.Question, false );
            return _Response;
        }

        public void NavigateBack ()
        {
            Log.Debug ( "EditActivity NavigateBack " );
            Finish ();
        }

        /// <summary>
        /// Posted to the UI thread and anchored on m_RelativeLayout, with 0 as the duration
        /// argument.
        /// </summary>
        public void ShowSnackBar ( string _Message )
        {
            RunOnUiThread ( () =>
            {
                SnackBar.ShowSnackBar ( m_RelativeLayout, _Message, 0 );
            } );
        }

        /// <summary>
        /// Shows the wait dialog only when none is showing, so repeated calls do not stack dialogs;
        /// dismissing is unconditional.
        /// </summary>
        public void NotifyShowProgressDialog ()
        {
            Log.Debug ( "EditActivity NotifyShowProgressDialog " );
            RunOnUiThread ( () =>
            {
                if ( !ProgressPopupDialog.IsShowing )
                    ProgressPopupDialog.Show ( this, Get<MainMenuLabels> ( MainMenuLabels.PleaseWait_Msg ) );
            } );
        }

        public void NotifyDismissProgressDialog ()
        {
            Log.Debug ( "EditActivity NotifyDismissProgressDialog " );
            RunOnUiThread ( () => { ProgressPopupDialog.Dismiss (); } );
        }

        /// <summary>
        /// Starts another EditActivity for a new asset with the scanned barcode and an empty code.
        /// Its result comes back through c_RequestAssetCreate to ActionPopulateAsset.
        /// </summary>
        public void NotifyCreateNewAsset ( string _Barcode )
        {
            Log.Debug ( $"{nameof ( EditActivity )} {nameof ( NotifyCreateNewAsset )}" );
            var _RequestData = new IntentRequestData
            {
                EntityCode = string.Empty,
                EntityBarcode = _Barcode,
                EntityType = GalmeVio.G.Entities.enp_Asset.ToString (),
            };

            StartActivityForResult ( _RequestData.CreateIntent ( this ), c_RequestAssetCreate );
        }

        /// <summary>
        /// Shows the save message, looks up the saved entity by kind and packs it into the result
        /// read by the calling screen's OnActivityResult. Asset gives code, description, condition
        /// and location. Either action kind gives code, description, engineer and date text. Any
        /// other kind gives only the code. A lookup returning null leaves those fields null.
        /// </summary>
        public async void NotifyEntitySaveSuccessful ( string _EntityCode, string _EntityType )
        {
            Log.Debug ( $"{nameof ( EditActivity )} {nameof ( NotifyEntitySaveSuccessful )} _EntityCode : {_EntityCode} _EntityType : {_EntityType}" );
            // Converts the type name into an entity kind through the presenter's static helper, so
            // it can be compared with the entity constants below.
            var _EntityTypeEnum = PelleRel.Common.Presentation.EditPresenter.EntityKind ( GalmeVio.HcGlobalTools.GetEntityTypeFromName ( _EntityType ) );

            var _SaveOkMessage = Labeller.Get<MainMenuLabels> ( MainMenuLabels.SaveOk_Msg );

            RunOnUiThread ( () =>
            {
                SnackBar.ShowSnackBar ( m_RelativeLayout, _SaveOkMessage, 0 );
            } );

            IntentResponseData _ResponseData ;

            if ( _EntityTypeEnum == GalmeVio.G.Entities.Asset )
            {
                var _Asset = await m_Presenter.ActionSearchAsset ( _EntityCode );

                _ResponseData = new IntentResponseData
                {
                    EntityCode = _Asset?.Code,
                    Description = _Asset?.Description,
                    ConditionCode = _Asset?.ConditionCode,
                    LocationCode = _Asset?.LocationCode
                };
            }
            else if ( _EntityTypeEnum == GalmeVio.G.Entities.WorkOrderAction )
            {
                var _ActionItem = await m_Presenter.ActionSearchWorkOrderAction ( _EntityCode );

                _ResponseData = new IntentResponseData
                {
                    EntityCode = _ActionItem?.Code,
                    Description = _ActionItem?.Description,
                    EngineerCode = _ActionItem?.EngineerCode,
                    ItemDateTime = _ActionItem?.ActionDateTime.ToString ()
                };
            }
            else if ( _EntityTypeEnum == GalmeVio.G.Entities.ProblemAction )
            {
                var _ActionItem = await m_Presenter.ActionSearchProblemAction ( _EntityCode );

                _ResponseData = new IntentResponseData
                {
                    EntityCode = _ActionItem?.Code,
                    Description = _ActionItem?.Description,
                    EngineerCode = _ActionItem?.EngineerCode,
                    ItemDateTime = _ActionItem?.ActionDateTime.ToString ()
                };
            }
            else
            {
                _ResponseData = new IntentResponseData
                {
                    EntityCode = _EntityCode
                };
            }

            // The result intent has no target; SetResult hands it to whichever activity started
            // this one for a result.
            SetResult ( Result.Ok, _ResponseData.CreateIntent () );
            Finish ();
        }

        /// <summary>
        /// Starts a new EditActivity without a description; the result is handled with the
        /// c_RequestActionCreate code.
        /// </summary>
        public void CreateAction ( string _EntityCode, string _ActionCode, string _EntityType )
        {
            Log.Debug ( $"{nameof ( EditActivity )} {nameof ( CreateAction )}" );
            var _RequestData = new IntentRequestData
            {
                EntityCode = _EntityCode,
                ActionCode = _ActionCode,
                EntityType = _EntityType
            };

            StartActivityForResult ( _RequestData.CreateIntent ( this ), c_RequestActionCreate );
        }

        /// <summary>
        /// Same request code as CreateAction, so an edited action and a created action return
        /// through the same ActionPopulateActionItem path.
        /// </summary>
        public void NavigateToActionEdit ( string _EntityCode, string _ActionCode, string _EntityType, string _EntityDescription )
        {
            Log.Debug ( $"{nameof ( EditActivity )} {nameof ( NavigateToActionEdit )}" );
            var _RequestData = new IntentRequestData
            {
                EntityCode = _EntityCode,
                ActionCode = _ActionCode,
                EntityType = _EntityType,
                EntityDescription = _EntityDescription
            };

            StartActivityForResult ( _RequestData.CreateIntent ( this ), c_RequestActionCreate );
        }

        public void OpenFile ( string _FilePath )
        {
            Log.Debug ( "EditActivity OpenFile " );
            // The authority is the package name plus ".fileprovider" and must match a FileProvider
            // declared in the app manifest, or GetUriForFile throws.
            var _Uri = FileProvider.GetUriForFile ( this, ApplicationContext.PackageName + ".fileprovider", new File ( _FilePath ) );
            var _IntentFile = FileHelper.OpenFile ( _Uri );
            StartActivity ( _IntentFile );
        }

        public void ActionBarcodeCapture ( BasePresentationField _Field, int _Position )
        {
            Log.Debug ( $"EditActivity ActionBarcodeCapture Field = {_Field.Label}" );
        }

        /// <summary>
        /// The current field value is sent as the starting tag with single selection. The reply
        /// under c_RequestRfidTag is read as RfidAuditActivity.IntentResponseData and passed to
        /// ActionPopulateRfid.
        /// </summary>
        public void ActionRfidCapture ( BasePresentationField _Field, int _Position )
        {
            var _Data = new RfidSearchActivity.IntentRequestData
            {
                Caption = "RFID Capture",
                RfidTag = _Field.DisplayValue,
                SelectionType = MobileBase.ListSelectionType.Single
            };

            this.StartActivityForResult ( _Data.CreateIntent ( this ), c_RequestRfidTag );
        }

        /// <summary>
        /// Starts the locate screen with the field's value as the tag and no description.
        /// </summary>
        public void ActionRfidLocate ( BasePresentationField _Field, int _Position )
        {
            var _IntentLocateTag = new Intent ( this, typeof ( LocateTagActivity ) );
            _IntentLocateTag.PutExtra ( c_TagId, _Field.DisplayValue );
            StartActivity ( _IntentLocateTag );
        }

        /// <summary>
        /// Posted to the UI thread; false maps to Gone, which also frees the button's layout space.
        /// </summary>
        public void ActionSetFloatingActionButtonThreeVisibility ( bool _Visibility )
        {
            RunOnUiThread ( () => { m_FloatingButtonSpeedDialFragment.SetFabAction3ButtonVisibility ( _Visibility ? ViewStates.Visible : ViewStates.Gone ); } );
        }

        public void ActionSetFloatingActionButtonVisibility ( bool _Visibility )
        {
            RunOnUiThread ( () => { m_FloatingButtonSpeedDialFragment.SetButtonVisibility ( _Visibility ? ViewStates.Visible : ViewStates.Gone ); } );
        }


        /// <summary>
        /// A positive result plays beep_2 and any other plays beep_3. Create may return null, which
        /// is checked before use, and the player is released when playback completes.
        /// </summary>
        public void PlaySound ( bool _IsPositive )
        {
            var _Sound = MediaPlayer.Create ( this, _IsPositive ? Resource.Raw.beep_2 : Resource.Raw.beep_3 );
            if ( _Sound != null ) _Sound.Completion += ( _Sender, _Args ) => _Sound.Release ();
            _Sound?.Start ();
        }

        /// <summary>
        /// The extras used to start an EditActivity. Its keys are the same strings that OnCreate
        /// reads.
        /// </summary>
        internal class IntentRequestData
        {
            public IntentRequestData ()
            {

            }

            /// <summary>
            /// Reads back the same keys; IsNewAuditAsset defaults to false when absent.
            /// </summary>
            public IntentRequestData ( Intent _Intent )
            {
                EntityType = _Intent.GetStringExtra ( "EntityType" );
                EntityCode = _Intent.GetStringExtra ( "EntityCode" );
                ActionCode = _Intent.GetStringExtra ( "ActionCode" );
                EntityBarcode = _Intent.GetStringExtra ( "EntityBarcode" );
                EntityDescription = _Intent.GetStringExtra ( "EntityDescription" );
                RelatedItemCode = _Intent.GetStringExtra ( "RelatedItemCode" );
                IsNewAuditAsset = _Intent.GetBooleanExtra ( "IsNewAuditAsset", false );
            }

            public string EntityType { get; set; }
            public string EntityCode { get; set; }
            public string ActionCode { get; set; }
            public string EntityBarcode { get; set; }
            public string EntityDescription { get; set; }
            public string RelatedItemCode { get; set; }
            public bool IsNewAuditAsset { get; set; }

            /// <summary>
            /// Builds an explicit intent for EditActivity. Null properties are written as null
            /// extras.
            /// </summary>
            public Intent CreateIntent ( Context _Context )
            {
                var _Intent = new Intent ( _Context, typeof ( EditActivity ) );
                _Intent.PutExtra ( "EntityType", EntityType );
                _Intent.PutExtra ( "EntityCode", EntityCode );
                _Intent.PutExtra ( "ActionCode", ActionCode );
                _Intent.PutExtra ( "EntityBarcode", EntityBarcode );
                _Intent.PutExtra ( "EntityDescription", EntityDescription );
                _Intent.PutExtra ( "RelatedItemCode", RelatedItemCode );
                _Intent.PutExtra ( "IsNewAuditAsset", IsNewAuditAsset );
                return _Intent;
            }
        }

        /// <summary>
        /// The result extras of an EditActivity, written by NotifyEntitySaveSuccessful and read in
        /// OnActivityResult for asset and action requests.
        /// </summary>
        internal class IntentResponseData
        {
            public IntentResponseData ()
            {

            }

            /// <summary>
            /// A missing key gives null, and IsNewAuditAsset gives false.
            /// </summary>
            public IntentResponseData ( Intent _Intent )
            {
                EntityCode = _Intent.GetStringExtra ( "EntityCode" );
                Description = _Intent.GetStringExtra ( "Description" );
                ConditionCode = _Intent.GetStringExtra ( "ConditionCode" );
                LocationCode = _Intent.GetStringExtra ( "LocationCode" );
                EngineerCode = _Intent.GetStringExtra ( "EngineerCode" );
                ItemDateTime = _Intent.GetStringExtra ( "ItemDateTime" );
                IsNewAuditAsset = _Intent.GetBooleanExtra ( "IsNewAuditAsset", false );
            }

            public string EntityCode { get; set; }
            public string Description { get; set; }
            public string ConditionCode { get; set; }
            public string LocationCode { get; set; }
            public string EngineerCode { get; set; }
            public string ItemDateTime { get; set; }
            public bool IsNewAuditAsset { get; set; }

            /// <summary>
            /// Has no target component because it is used only as a SetResult payload.
            /// </summary>
            public Intent CreateIntent ()
            {
                var _Intent = new Intent ();
                _Intent.PutExtra ( "EntityCode", EntityCode );
                _Intent.PutExtra ( "Description", Description );
                _Intent.PutExtra ( "ConditionCode", ConditionCode );
                _Intent.PutExtra ( "LocationCode", LocationCode );
                _Intent.PutExtra ( "EngineerCode", EngineerCode );
                _Intent.PutExtra ( "ItemDateTime", ItemDateTime );
                _Intent.PutExtra ( "IsNewAuditAsset", IsNewAuditAsset );
                return _Intent;
            }
        }
    }
}
