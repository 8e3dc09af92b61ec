/*
 * Runs a stock management screen that scans barcodes or takes typed ones, hands each code to a
 * StockManagementPresenter, and shows audit and adjustment tabs plus a properties panel. The
 * presenter is created first in OnCreate, and its title, property fields and sets fill the views
 * and fragments. A code from the camera detector or the text box goes through
 * ProcessScannedBarcode. That method runs the presenter's search on the UI thread and waits for it
 * through a TaskCompletionSource. The presenter then calls back through the IStockManagementView
 * members to refresh rows, play sounds, show dialogs or ask for an outcome. The m_ScannerListening
 * flag controls whether camera frames are used, and m_PropertiesOpen and m_Expanded track the
 * panel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Gms.Vision;
using Android.Gms.Vision.Barcodes;
using Android.Graphics;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using Google.Android.Material.Chip;
using Google.Android.Material.Tabs;
using BRARENEX.AndroidBase;
using BRARENEX.AndroidBase.Helpers;
using BRARENEX.MobileBase.Interface;
using BRARENEX.MobileBase.PresentationFields;
using PelleRel.AndroidApp.Helpers;
using PelleRel.Common;
using PelleRel.Common.Diagnostics;
using PelleRel.Common.LocalModel;
using PelleRel.Common.Presentation;
using PelleRel.Common.Utils;
using PelleRel.Common.Views;
using AndroidX.ViewPager.Widget;
using AndroidX.Fragment.App;
using AndroidFragment = AndroidX.Fragment.App.Fragment;


namespace PelleRel.AndroidApp.Activity
{
    [Activity(Label = "", Theme = "@style/AppTheme.NoActionBar", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize, ScreenOrientation = ScreenOrientation.Portrait)]
    public class StockManagementActivity : AppCompatActivity, IStockManagementView, ISurfaceHolderCallback, Detector.IProcessor
    {
        /// <summary>
        /// True while the properties panel is shown. NavigateToOrDismissProperties flips it, and
        /// OnBackPressed reads it to decide whether back closes the panel or asks to discard
        /// changes.
        /// </summary>
        private bool m_PropertiesOpen;
        /// <summary>
        /// SlideAction's own show/hide flag. It starts false, matching the properties fragment
        /// being added hidden in OnCreate, and is flipped together with m_PropertiesOpen.
        /// </summary>
        private bool m_Expanded;
        private StockManagementPresenter m_Presenter;

        private TextView m_ToolbarTitle;
        private TextView m_ProgressTextView;
        private PresentationFieldFragment m_PropertiesFieldFragment;

        private RelativeLayout m_TabRelativeLayout;
        private ImageButton m_CameraButton;
        private ImageButton m_BarcodeButton;
        private EditText m_ManualBarcodeEditText;
        private RelativeLayout m_ViewScanAreaRelativeLayout;
        private RelativeLayout m_ProgressAreaRelativeLayout;
        private ChipGroup m_ChipGroup;
        /// <summary>
        /// One entry per tab. NotifyIndexOfDataSetChanged finds a tab here by its set's SetType to
        /// refresh the right fragment.
        /// </summary>
        private List<PresentationSetTab> m_Tabs;
        private PresentationSetAdapter m_TabPageAdapter;
        private TabLayout m_TabLayout;
        private ViewPager m_TabPager;
        private int m_TabPosition;
        private int m_TabIcon;


        /// <summary>
        /// Set to the completion source of the most recent search started by ProcessScannedBarcode.
        /// </summary>
        private TaskCompletionSource<bool> m_TaskCompletionSourceProcessScanned;
        /// <summary>
        /// Outcomes of the popup now on screen. The index of the clicked item is looked up in this
        /// array.
        /// </summary>
        private Outcome[] m_Outcomes;


        private BRARENEX.AndroidBase.Helpers.FloatingButtonFragment m_FloatingButtonAddStock;



        private SurfaceView m_SurfaceView;
        private BarcodeDetector m_BarcodeDetector;
        private CameraSource m_CameraSource;
        /// <summary>
        /// Request code for the camera permission prompt, matched again in
        /// OnRequestPermissionsResult.
        /// </summary>
        private const int c_RequestCameraPermissionID = 1001;


        /// <summary>
        /// Gates ReceiveDetections. It is cleared in manual entry mode and while a search runs, and
        /// set again in camera mode and after each search ends.
        /// </summary>
        private bool m_ScannerListening;
        /// <summary>
        /// Starts non-null so the popup handlers always have a source to complete.
        /// PresentOutcomesForResult replaces it for each popup.
        /// </summary>
        private TaskCompletionSource<Outcome> m_TaskCompletionSourceOutcome = new TaskCompletionSource<Outcome>();

        /// <summary>
        /// These two fields debounce camera scans: the same stripped value seen again within 3
        /// seconds of the last accepted scan is ignored.
        /// </summary>
        private string m_LastScannedValue = string.Empty;
        private DateTime m_LastScannedTimestamp = DateTime.MinValue;



        protected override void OnCreate(Bundle _SavedInstanceState)
        {
            base.OnCreate(_SavedInstanceState);
            Log.Debug("StockManagementActivity OnCreate ");
            // The presenter must exist before the views are filled, because the title, property
            // fields and tab sets below are all read from it.
            m_Presenter = new StockManagementPresenter(this);
            SetContentView(Resource.Layout.activity_stockmanagement);
            var toolbar = FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);
            SetSupportActionBar(toolbar);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            m_ToolbarTitle = FindViewById<TextView>(Resource.Id.toolbar_title);

            m_SurfaceView = FindViewById<SurfaceView>(Resource.Id.surfaceView);

            m_ViewScanAreaRelativeLayout = FindViewById<RelativeLayout>(Resource.Id.viewScanAreaRelativeLayout);
            m_ProgressAreaRelativeLayout = FindViewById<RelativeLayout>(Resource.Id.progressAreaRelativeLayout);
            m_BarcodeButton = FindViewById<ImageButton>(Resource.Id.barcodeButton);
            m_CameraButton = FindViewById<ImageButton>(Resource.Id.cameraButton);
            m_ManualBarcodeEditText = FindViewById<EditText>(Resource.Id.manualBarcodeEditText);
            m_ProgressTextView = FindViewById<TextView>(Resource.Id.progressTextView);


            m_ChipGroup = FindViewById<ChipGroup>(Resource.Id.chipGroup);
            m_TabRelativeLayout = FindViewById<RelativeLayout>(Resource.Id.tabRelativeLayout);
            m_TabLayout = FindViewById<TabLayout>(Resource.Id.tabs);
            m_TabPager = FindViewById<ViewPager>(Resource.Id.pager);

            m_ToolbarTitle.Text = m_Presenter.Title;

            m_BarcodeButton.Click += BarcodeButton_Click;
            m_CameraButton.Click += CameraButton_Click;

            m_ManualBarcodeEditText.EditorAction += ManualBarcodeEditText_EditorAction;

            // The camera source feeds frames to the detector, and SetProcessor(this) makes the
            // detector deliver its results to ReceiveDetections.
            m_BarcodeDetector = new BarcodeDetector.Builder(this).SetBarcodeFormats(BarcodeFormat.AllFormats).Build();
            m_CameraSource = new CameraSource.Builder(this, m_BarcodeDetector).SetAutoFocusEnabled(true).Build();

            // The camera is started from SurfaceCreated, only once the surface exists and the
            // camera permission is granted.
            m_SurfaceView.Holder.AddCallback(this);
            m_BarcodeDetector.SetProcessor(this);

            m_ScannerListening = true;


            // The properties fragment lists the presenter's PropertyFields. It is added and hidden
            // in the same transaction, so the panel starts closed.
            m_PropertiesFieldFragment = new PresentationFieldFragment(new PresentationFieldAdapter(m_Presenter.PropertyFields), false, false);
            m_FloatingButtonAddStock = new FloatingButtonFragment(Resource.Drawable.fab_plus_icon, Resource.Color.blue_A700, this);
            m_FloatingButtonAddStock.ClickFloatingButton += FloatingButtonAddStock_ClickFloatingButton;

            SupportFragmentManager
                .BeginTransaction()
                .Commit();

            SupportFragmentManager
                .BeginTransaction()
                .Add(Resource.Id.floatingButtonAddStock, m_FloatingButtonAddStock)
                .Add(Resource.Id.propertyEditFragmentContainer, m_PropertiesFieldFragment)
                .Hide(m_PropertiesFieldFragment)
                .Commit();

            // Two tabs, audit and adjustment. Each has its own field fragment over its
            // presentation set, and the enum name is used as the tag.
            m_Tabs = new List<PresentationSetTab>
            {
                new PresentationSetTab
                {
                    Tag = Constants.ViewEditTabsType.audit.ToString(),
                    PresentationSet = m_Presenter.AuditSet,
                    Icon = Resource.Drawable.audit_icon,
                    Label = Labeller.Get(MainMenuLabels.audit),
                    Fragment = new PresentationFieldFragment(new PresentationFieldAdapter(m_Presenter.AuditSet.PresentationFields), true, false)
                },


                new PresentationSetTab
                {
                    Tag = Constants.ViewEditTabsType.adjustment.ToString(),
                    PresentationSet = m_Presenter.AdjustmentSet,
                    Icon = Resource.Drawable.stock_adjustment_icon,
                    Label = Labeller.Get(MainMenuLabels.stock_adjustment),
                    Fragment = new PresentationFieldFragment(new PresentationFieldAdapter(m_Presenter.AdjustmentSet.PresentationFields), true, false)
                }
            };

            m_TabPageAdapter = new PresentationSetAdapter(this, this.SupportFragmentManager, m_Tabs);
            m_TabPager.Adapter = m_TabPageAdapter;
            // SetupWithViewPager creates the tabs from the adapter, so ReCalculateTabsMenu must
            // run after it to see the real TabCount.
            m_TabLayout.SetupWithViewPager(m_TabPager);

            ReCalculateTabsMenu();
            ReloadChips();
        }

        private void FloatingButtonAddStock_ClickFloatingButton(object _Sender, EventArgs _E)
        {
            Log.Debug("StockManagementActivity FloatingButtonAddStock_ClickFloatingButton");
            // Creating stock is left entirely to the presenter. It may call back into
            // NavigateToCreateEntity.
            m_Presenter.ActionCreateStock();
            
        }

        public override bool OnCreateOptionsMenu(IMenu _Menu)
        {
            Log.Debug("StockManagementActivity OnCreateOptionsMenu");
            this.MenuInflater.Inflate(Resource.Menu.menu_stock_management, _Menu);
            return true;
        }




        public override bool OnOptionsItemSelected(IMenuItem _MenuItem)
        {
            Log.Debug($"{nameof(StockManagementActivity)} {nameof(OnOptionsItemSelected)} ItemId={_MenuItem.ItemId}");
            switch (_MenuItem.ItemId)
            {
                // Home is routed through OnBackPressed, so the toolbar arrow follows the same
                // close-panel-or-confirm-discard logic as the back key.
                case Android.Resource.Id.Home:
                    OnBackPressed();
                    break;
                case Resource.Id.menu_properties:
                    m_Presenter.ActionNavigateToOrDismissProperties();
                    break;

                case Resource.Id.menu_save:
                    // The save runs in an async lambda, so this handler returns before the save
                    // ends. Focus is cleared first so no field stays focused during the save.
                    RunOnUiThread(async () => {
                        CurrentFocus?.ClearFocus();
                        await m_Presenter.ActionSaveAsync();
                    });
                    break;
                default:
                    break;
            }
            return base.OnOptionsItemSelected(_MenuItem);
        }

        public override void OnBackPressed()
        {
            Log.Debug("StockManagementActivity OnBackPressed ");
            // Back never calls base.OnBackPressed here. The activity closes only when the
            // presenter calls NavigateBack.
            if (m_PropertiesOpen)
            {
                m_Presenter.ActionNavigateToOrDismissProperties();
            }
            else
            {
                RunOnUiThread(() => m_Presenter.ActionDiscardChangesConfirmationAsync());
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
            // While no source area code is set, each resume toggles the properties panel through
            // the presenter.
            if (string.IsNullOrEmpty(m_Presenter.SourceAreaCode))
            {
                m_Presenter.ActionNavigateToOrDismissProperties();
            }

        }

        private void ReCalculateTabsMenu()
        {
            Log.Debug("StockManagementActivity ReCalculateTabsMenu ");

            // Tab texts come from the adapter's labels. One tab hides the strip entirely, and more
            // than five switch it to scrollable mode.
            for (int i = 0; i < m_TabLayout.TabCount; i++)
            {
                var tab = m_TabLayout.GetTabAt(i);
                tab?.SetText(m_TabPageAdapter.GetLabel(i));
            }
            if (m_TabLayout.TabCount == 1)
            {
                m_TabLayout.Visibility = ViewStates.Gone;
            }
            if (m_TabLayout.TabCount > 5)
            {
                m_TabLayout.TabMode = TabLayout.ModeScrollable;
            }
        }

        private void ManualBarcodeEditText_EditorAction(object _Sender, TextView.EditorActionEventArgs _Event)
        {
            Log.Debug("StockManagementActivity ManualBarcodeEditText_EditorAction ");
            var barcodeString = m_ManualBarcodeEditText.Text.Trim();

            // Only Next, Done or the Enter key trigger a search. When ActionId is Next or Done,
            // the || stops before _Event.Event is read.
            if (_Event != null)
            {
                if (!(_Event.ActionId == Android.Views.InputMethods.ImeAction.Next || _Event.ActionId == Android.Views.InputMethods.ImeAction.Done || _Event.Event.KeyCode == Keycode.Enter))
                {
                    return;
                }

            }

            // An empty or whitespace-only entry shows an error icon on the field and does not
            // start a search.
            if (string.IsNullOrEmpty(barcodeString))
            {
                m_ManualBarcodeEditText
                    .SetError("Please enter barcode!", ResourceHelper.GetDrawable(this, Resource.Drawable.illegal_character_glyph));
                return;
            }

            // The returned task is not awaited, so the keyboard is hidden and the text cleared at
            // once while the search still runs.
            ProcessScannedBarcode(barcodeString);
            (GetSystemService(InputMethodService) as InputMethodManager)
                .HideSoftInputFromWindow(m_ManualBarcodeEditText.WindowToken, 0);
            m_ManualBarcodeEditText.Text = string.Empty;
        }

        private void CameraButton_Click(object _Sender, EventArgs _E)
        {
            Log.Debug("StockManagementActivity CameraButton_Click ");
            ShowInLineCameraScanner();
        }

        private void BarcodeButton_Click(object _Sender, EventArgs _E)
        {
            Log.Debug("StockManagementActivity BarcodeButton_Click ");
            ShowManualBarcode();
        }


        /// <summary>
        /// Camera mode shows the preview and the switch-to-manual button, and turns detection back
        /// on.
        /// </summary>
        private void ShowInLineCameraScanner()
        {
            Log.Debug("StockManagementActivity ShowInLineCameraScanner ");
            m_SurfaceView.Visibility = ViewStates.Visible;

            m_BarcodeButton.Visibility = ViewStates.Visible;
            m_ScannerListening = true;
            m_CameraButton.Visibility = ViewStates.Gone;
            m_ManualBarcodeEditText.Visibility = ViewStates.Gone;
            m_ViewScanAreaRelativeLayout.Background = ResourceHelper.GetDrawable(this, Android.Resource.Color.Transparent);

            // Converts the dimension from pixels to dp and back to pixels. For example, 300 px at
            // density 2.0 (320 dpi) gives 150 dp, and 150 * 320 / 160 = 300 px. The cast
            // truncates, so 301 px gives 150 dp and then 300 px.
            int mDpH = (int)(Resources.GetDimension(Resource.Dimension.camera_scanner_height) / Resources.DisplayMetrics.Density);
            int pixelsH = mDpH * (int)Resources.DisplayMetrics.DensityDpi / 160;
            m_ViewScanAreaRelativeLayout.LayoutParameters.Height = pixelsH;
        }

        /// <summary>
        /// Manual mode hides the preview and clears m_ScannerListening, so frames the detector
        /// still delivers are ignored.
        /// </summary>
        private void ShowManualBarcode()
        {
            Log.Debug("StockManagementActivity ShowManualBarcode ");
            m_SurfaceView.Visibility = ViewStates.Gone;

            m_BarcodeButton.Visibility = ViewStates.Gone;

            m_ScannerListening = false;
            m_CameraButton.Visibility = ViewStates.Visible;
            m_ManualBarcodeEditText.Visibility = ViewStates.Visible;
            m_ViewScanAreaRelativeLayout.Background = ResourceHelper.GetDrawable(this, Resource.Drawable.search_window_rectangle);

            // Same pixel to dp to pixel round trip as in ShowInLineCameraScanner, using the manual
            // entry height.
            int mDpH = (int)(Resources.GetDimension(Resource.Dimension.manual_barcode_entry_height) / Resources.DisplayMetrics.Density);
            int pixelsH = mDpH * (int)Resources.DisplayMetrics.DensityDpi / 160;
            m_ViewScanAreaRelativeLayout.LayoutParameters.Height = pixelsH;
        }


        protected override void OnActivityResult(int _RequestCode, [GeneratedEnum] Result _ResultCode, Intent _Data)
        {
            Log.Debug("StockManagementActivity OnActivityResult");
            // Request code 1 matches the StartActivityForResult call in NavigateToTreePicker. The
            // returned Position is the property row index sent with that request, and it is
            // bounds-checked before use.
            if (_ResultCode == Result.Ok && _RequestCode == 1)
            {
                var responseData = new PelleRelTreePickerActivity.IntentResponseData(_Data);
                if (responseData.Position >= 0 && responseData.Position < m_Presenter.PropertyFields.Count)
                {
                    var selectableEntityPresentationField = (SelectableEntityPresentationField)m_Presenter.PropertyFields[responseData.Position];
                    // Only a pick for the LocationCode field is applied. Results for any other
                    // field are dropped.
                    if (selectableEntityPresentationField.FieldId.Equals("LocationCode"))
                    {
                        m_Presenter.UpdateLocationPropertyAndNotifyFieldChanged(responseData.SelectedItemCode);
                    }

                }
            }
            base.OnActivityResult(_RequestCode, _ResultCode, _Data);
        }




        private void Chip_LongClick(object _Sender, View.LongClickEventArgs _E)
        {
            Log.Debug("StockManagementActivity Chip_LongClick");
            var chip = (Chip)_Sender;
            // The chip's Tag holds the FieldId set in ReloadChips. If no selectable field has that
            // id, the long click does nothing.
            if (!(m_Presenter.PropertyFields.FirstOrDefault(_F => _F.FieldId.Equals(chip?.Tag?.ToString())) is SelectableEntityPresentationField field))
            {
                return;
            }

            Log.Debug(nameof(StockManagementActivity) + " " + nameof(Chip_LongClick) + " ...selected " + chip?.Tag);
            // Passes the chip's index within the chip group, not its index in PropertyFields.
            field.OnPickerSelected(m_ChipGroup.IndexOfChild(chip));
        }

        /// <summary>
        /// Used by both the camera path and the text box path. The camera path blocks on the
        /// returned task, so no new frame is handled until the search ends.
        /// </summary>
        protected async Task ProcessScannedBarcode(string _Barcode)
        {

            Log.Debug("StockManagementActivity ProcessScannedBarcode Barcode " + _Barcode);
            // Cleared before the search so detections that arrive meanwhile are skipped.
            m_ScannerListening = false;
            bool searchResult = false;
            try
            {
                var taskCompletionSource = new TaskCompletionSource<bool>();
                m_TaskCompletionSourceProcessScanned = taskCompletionSource;

                // The search and progress text run on the UI thread. Its result or exception is
                // handed back through the completion source, so the await below rethrows a search
                // failure to the caller.
                RunOnUiThread(async () => {
                    try
                    {
                        m_ProgressAreaRelativeLayout.Visibility = ViewStates.Visible;
                        m_ProgressTextView.Text = "Searching for barcode '" + _Barcode + "'";

                        searchResult = await m_Presenter.ActionSearch(_Barcode);
                        taskCompletionSource.SetResult(searchResult);
                    }
                    catch (Exception ex)
                    {
                        taskCompletionSource.SetException(ex);
                    }
                });

                await taskCompletionSource.Task;
            }
            finally
            {
                // Runs on success and on failure: the progress area is hidden and detection is
                // turned back on.
                RunOnUiThread(() => m_ProgressAreaRelativeLayout.Visibility = ViewStates.Gone);
                m_ScannerListening = true;
            }
        }


        public void ReloadChips()
        {
            Log.Debug("StockManagementActivity ReloadChips");
            // Rebuilds the chips from scratch. Every property field is cast to
            // SelectableEntityPresentationField, so any other field type throws an
            // InvalidCastException here.
            m_ChipGroup?.RemoveAllViews();

            foreach (var presentationField in m_Presenter.PropertyFields)
            {
                var presentationFieldAsSelectableEntity = (SelectableEntityPresentationField)presentationField;
                var selectableAsListAsEntity = presentationFieldAsSelectableEntity.Value as IListableEntity;
                // The chip text is the entity description. It is null when Value is not an
                // IListableEntity.
                var description = selectableAsListAsEntity?.Description;

                // Fields with no display value, or not checked, get no chip.
                if (string.IsNullOrEmpty(presentationFieldAsSelectableEntity.DisplayValue) ||
                    !presentationFieldAsSelectableEntity.Checked)
                {
                    continue;
                }

                var chip = new Chip(this)
                {
                    Text = description,
                    Checkable = false,
                    Tag = presentationFieldAsSelectableEntity.FieldId,
                };

                chip.LongClick += Chip_LongClick;

                // Only a LocationCode field is added to the group, with the location icon. Chips
                // built for other field ids are never shown.
                switch (presentationFieldAsSelectableEntity.FieldId)
                {
                    case "LocationCode":
                        Log.Debug(nameof(StockManagementActivity) + " " + nameof(ReloadChips) + " ...doing LocationCode");
                        chip.ChipIcon = ResourceHelper.GetDrawable(this, Resource.Drawable.location_icon);
                        m_ChipGroup?.AddView(chip);
                        break;
                    default:
                        break;
                }
            }
        }



        /// <summary>
        /// Shows the properties fragment with a fade and hides the tabs, or the reverse. Invisible
        /// keeps the tab area's space in the layout, unlike Gone.
        /// </summary>
        private void SlideAction()
        {
            Log.Debug($"{nameof(StockManagementActivity)} {nameof(SlideAction)} Expanded = {m_Expanded}");
            if (!m_Expanded)
            {
                SupportFragmentManager
                    .BeginTransaction()
                    .SetCustomAnimations(Android.Resource.Animator.FadeIn, Android.Resource.Animator.FadeOut)
                    .Show(m_PropertiesFieldFragment)
                    .Commit();

                m_TabRelativeLayout.Visibility = ViewStates.Invisible;

                m_Expanded = true;
            }
            else
            {
                SupportFragmentManager
                    .BeginTransaction()
                    .Hide(m_PropertiesFieldFragment)
                    .Commit();


                m_TabRelativeLayout.Visibility = ViewStates.Visible;

                m_Expanded = false;
            }
        }


        public override void OnRequestPermissionsResult(int _RequestCode, string[] _Permissions, [GeneratedEnum] Permission[] _GrantResults)
        {

            if (_RequestCode == c_RequestCameraPermissionID)
            {
                // Acts only on a grant. The permission is checked again, and if it still reads as
                // not granted the prompt is repeated. A denial leaves the camera off.
                if (_GrantResults.Length > 0 && _GrantResults[0] == Permission.Granted)
                {
                    if (ContextCompat.CheckSelfPermission(ApplicationContext, Manifest.Permission.Camera) != Permission.Granted)
                    {
                        ActivityCompat.RequestPermissions(this, new[] { Manifest.Permission.Camera }, c_RequestCameraPermissionID);
                        return;
                    }
                    try
                    {
                        StartCamera();
                    }
                    catch (InvalidOperationException)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Start and Stop run on a thread-pool thread, so these methods return before the camera
        /// has actually started or stopped.
        /// </summary>
        private void StartCamera()
        {
            Task.Run(() =>
            {
                m_CameraSource.Start(m_SurfaceView.Holder);
            });
        }
        private void StopCamera()
        {
            Task.Run(() =>
            {
                m_CameraSource.Stop();
            });
        }


        public void SurfaceChanged(ISurfaceHolder _Holder, [GeneratedEnum] Format _Format, int _Width, int _Height)
        {

        }

        /// <summary>
        /// Called when the preview surface is ready. Without the camera permission it asks for it,
        /// and OnRequestPermissionsResult starts the camera after a grant.
        /// </summary>
        public void SurfaceCreated(ISurfaceHolder _Holder)
        {
            if (ContextCompat.CheckSelfPermission(ApplicationContext, Manifest.Permission.Camera) != Permission.Granted)
            {
                ActivityCompat.RequestPermissions(this, new[] { Manifest.Permission.Camera }, c_RequestCameraPermissionID);
                return;
            }
            try
            {
                StartCamera();
            }
            catch (InvalidOperationException)
            {
            }
        }

        /// <summary>
        /// The camera is stopped whenever the preview surface goes away.
        /// </summary>
        public void SurfaceDestroyed(ISurfaceHolder _Holder)
        {
            StopCamera();
        }



        /// <summary>
        /// Called by the detector on its own thread for each processed frame. Only the first
        /// detected barcode is looked at, and only when its bounding box top is below 240.
        /// </summary>
        public void ReceiveDetections(Detector.Detections _Detections)
        {
            if (m_ScannerListening)
            {
                try
                {
                    Android.Util.SparseArray arr = _Detections.DetectedItems;
                    if (arr.Size() != 0)
                    {
                        Barcode barcode = (Barcode)arr.ValueAt(0);
                        Rect rect = barcode.BoundingBox;
                        // Unprintable characters are removed before the value is compared or
                        // searched.
                        var stripValue = BRARENEX.MobileBase.BarcodeHelper.StripUnprintable(barcode.RawValue);
                        if (rect.Top < 240)
                        {
                            // Debounce trace: value A accepted at t=0s. A again at t=2s is skipped
                            // because 0+3 >= 2 and the values match. A at t=4s is accepted because
                            // 3 < 4. A different value is accepted at once. The timestamp moves
                            // only when a scan is accepted.
                            if (!(m_LastScannedTimestamp.AddSeconds(3) >= DateTime.Now && stripValue == m_LastScannedValue))
                            {
                                m_LastScannedValue = stripValue;
                                m_LastScannedTimestamp = DateTime.Now;
                                try
                                {
                                    Log.Debug("StockManagementActivity ReceiveDetections Scanned Value =  " + stripValue);

                                    // Blocks the detector thread until the presenter's search
                                    // finishes. Any search failure is logged here and not
                                    // rethrown.
                                    ProcessScannedBarcode(stripValue).Wait();
                                }
                                catch (Exception ex)
                                {
                                    Log.Exception(ex);
                                }
                            }

                        }
                    }
                }

                catch (Exception ex)
                {
                    // Errors from reading the detections are only logged, so one bad frame does
                    // not stop scanning.
                    Log.Debug("StockManagementActivity ReceiveDetections ignored exception " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Required by Detector.IProcessor. Nothing needs releasing here.
        /// </summary>
        public void Release()
        {

        }

        #region IStockManagementView Support Methods
        void IStockManagementView.NavigateToTreePicker(SelectableEntityPresentationField _SelectableEntityField, int _Position)
        {
            var treeViewData = new PelleRelTreePickerActivity.IntentRequestData
            {
                EntityType = _SelectableEntityField.EntityType,
                FieldType = _SelectableEntityField.FieldType,
                FieldLabel = _SelectableEntityField.Label,
                SelectedCode = _SelectableEntityField.Value == null ? string.Empty : _SelectableEntityField.ItemCode,
                Position = _Position,
                SelectionType = MobileBase.TreeSelectionType.SelectLeaf
            };
            var intent = treeViewData.CreateIntent(this);

            // Request code 1 is what OnActivityResult checks before applying the picked item.
            StartActivityForResult(intent, 1);
        }

        void IStockManagementView.NotifyPropertyDataChangedAt(int _Index)
        {
            Log.Debug($"{nameof(StockManagementActivity)} {nameof(IStockManagementView.NotifyPropertyDataChangedAt)} Index:{_Index}");
            // Refreshes the changed property row and rebuilds the chips, since a chip shows that
            // field's value.
            m_PropertiesFieldFragment.NotifyItemChanged(_Index);
            ReloadChips();
        }

        void IStockManagementView.NotifyDataSetChanged()
        {
            Log.Debug($"{nameof(StockManagementActivity)} {nameof(IStockManagementView.NotifyIndexOfDataSetChanged)}");
            // Refreshes every tab's fragment, not just the visible one.
            foreach (var tab in m_Tabs)
            {
                tab.Fragment.NotifyDataSetChanged();
            }
        }

        void IStockManagementView.NotifyIndexOfDataSetChanged(string _SetType, int _Index)
        {
            Log.Debug($"{nameof(StockManagementActivity)} {nameof(IStockManagementView.NotifyIndexOfDataSetChanged)} Index:{_Index}");
            // Find returns null when no tab has this SetType, and the next line would then throw a
            // NullReferenceException.
            var presentationSetTab = m_Tabs.Find(_T => _T.PresentationSet.SetType.Equals(_SetType));

            presentationSetTab.Fragment.NotifyItemChanged(_Index);
        }

        #endregion

        #region IView Support Methods
        public void PlayBarcodeScannedSound()
        {
            Log.Debug("StockManagementActivity PlayBarcodeScannedSound");
            RunOnUiThread(() =>
            {
                // Each call creates a new player, which releases itself when the sound finishes.
                var player = MediaPlayer.Create(this, Resource.Raw.beep);
                player.Completion += (_Sender, _Args) => player.Release();
                player.Start();
            });
        }

        public void PlayBarcodeNotFoundSound()
        {
            Log.Debug("StockManagementActivity PlayBarcodeNotFoundSound");
            RunOnUiThread(() =>
                {
                    var player = MediaPlayer.Create(this, Resource.Raw.barcode_not_found);
                    player.Completion += (_Sender, _Args) => player.Release();
                    player.Start();
                });
        }

        public void PromptMessage(string _Message, Constants.MessageType _MessageType)
        {
            Log.Debug("StockManagementActivity PromptMessage");
            RunOnUiThread(() =>
                {
                    // The snackbar is anchored to the camera preview view.
                    SnackBar.ShowSnackBar(m_SurfaceView, _Message, Google.Android.Material.Snackbar.Snackbar.LengthShort);
                });
        }

        public void NotifyDismissProgressDialog()
        {
            Log.Debug("StockManagementActivity NotifyDismissProgressDialog ");
            RunOnUiThread(() => BRARENEX.AndroidBase.Helpers.ProgressPopupDialog.Dismiss());
        }

        public void ShowWaitingProgressDialog()
        {
            RunOnUiThread(() =>
            {
                // The IsShowing check keeps repeated calls from opening a second progress dialog.
                if (!BRARENEX.AndroidBase.Helpers.ProgressPopupDialog.IsShowing)
                {
                    BRARENEX.AndroidBase.Helpers.ProgressPopupDialog.Show(this, Labeller.Get(MainMenuLabels.progress_message_wait));
                }
            });
        }

        public void NavigateBack()
        {
            Log.Debug("StockManagementActivity NavigateBack ");
            Finish();
        }

        public async Task<bool> NotifyShowDialogAsync(string _DialogTitle, string _DialogMessage, string _DialogPositiveButtonLabel, string _DialogNegativeButtonLabel, MobileBase.IconType _IconType = MobileBase.IconType.question)
        {
            Log.Debug("StockManagementActivity NotifyShowDialogAsync");
            var result = await DisplayCustomDialog.Show(this, _DialogTitle, _DialogMessage, _DialogPositiveButtonLabel,
                _DialogNegativeButtonLabel, _IconType);
            return result;
        }


        public void NavigateToOrDismissProperties()
        {
            RunOnUiThread(() => {
                // Runs on the UI thread so the fragment transaction and the flag flip stay
                // together. m_PropertiesOpen and m_Expanded change as a pair.
                SlideAction();
                m_PropertiesOpen = !m_PropertiesOpen;
            });
        }



        public async Task<Outcome> PresentOutcomesForResult(string _Title, string _Message, Outcome[] _Outcomes)
        {
            Log.Debug($"{nameof(StockManagementActivity)} PresentOutcomesForResult {_Title} {_Message} AuditOutcome size={_Outcomes.Length}");

            var titles = _Outcomes.Select(_Outcome => _Outcome.Title).ToList();
            var messages = _Outcomes.Select(_Outcome => _Outcome.Message).ToList();
            // The icon list has two entries, whatever the number of outcomes.
            var icons = new List<int>
            {
                Resource.Drawable.ic_delete_black_24dp,
                Resource.Drawable.location_icon,

            };


            var popupListViewFragment = new PopupListViewFragment(titles, messages, icons, this, _Title, _Message);
            popupListViewFragment.ItemClick += PopupListViewFragment_ItemClick;
            popupListViewFragment.NegativeButtonClick += PopupListViewFragment_NegativeButtonClick;
            popupListViewFragment.Show(FragmentManager, "Stock");



            // A new source is made for each popup. The caller waits until one of the two popup
            // handlers completes it.
            m_TaskCompletionSourceOutcome = new TaskCompletionSource<Outcome>();
            m_Outcomes = _Outcomes;

            var o = await m_TaskCompletionSourceOutcome.Task;
            return o;
        }


        public void NavigateToCreateEntity(string _Title, string _EntityType, string _PrefillBarcode)
        {
            // Starts the edit screen for a new entity with an empty code and the scanned barcode
            // prefilled. No result is awaited from it.
            var editActivityIntent = new Intent(this, typeof(EditActivity));
            editActivityIntent.PutExtra("EntityCode", string.Empty);
            editActivityIntent.PutExtra("EntityType", _EntityType);
            editActivityIntent.PutExtra("EntityBarcode", _PrefillBarcode);
            editActivityIntent.PutExtra("IsNewAuditAsset", true);
            StartActivity(editActivityIntent);
        }


        private void PopupListViewFragment_NegativeButtonClick(object _Sender, DialogClickEventArgs _E)
        {
            RunOnUiThread( () => m_ProgressAreaRelativeLayout.Visibility = ViewStates.Gone);
            // Cancelling gives the waiting presenter a null outcome. A completion source can be
            // completed only once, and a second SetResult on it throws InvalidOperationException.
            m_TaskCompletionSourceOutcome.SetResult(null);
        }

        private void PopupListViewFragment_ItemClick(object _Sender, DialogClickEventArgs _E)
        {
            // The clicked row index selects the outcome from m_Outcomes, in the same order as the
            // titles shown.
            m_TaskCompletionSourceOutcome.SetResult(m_Outcomes[_E.Which]);
        }
        #endregion
    }
}
