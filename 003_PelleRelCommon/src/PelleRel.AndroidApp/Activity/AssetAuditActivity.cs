/*
 * Runs the asset audit screen, which finds assets by barcode and shows the audited assets in a
 * list, with filter chips and a sort-and-filter panel. A barcode can come from three places:
 * camera frames passed to ReceiveDetections, hardware scanner broadcasts passed to OnScanAction,
 * or typed text in the edit box. Each of these goes through ProcessScannedBarcode, which runs the
 * presenter search on the UI thread. AssetAuditPresenter owns the list proxy and the property
 * fields, and calls back through the IAssetAuditView methods here. Picker and RFID screens report
 * back through OnActivityResult, which matches them by request code. OnResume and OnPause form a
 * pair: they subscribe to events, register the receiver and claim the scanner, then undo all
 * three.
 */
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
using AndroidX.Core.App;
using AndroidX.Core.Content;
using AndroidX.Fragment.App;
using Google.Android.Material.Chip;
using Google.Android.Material.Snackbar;
using BRARENEX.AndroidBase.Helpers;
using BRARENEX.MobileBase;
using BRARENEX.MobileBase.PresentationFields;
using PelleRel.AndroidApp.Fragment;
using PelleRel.AndroidApp.Helpers;
using PelleRel.Common;
using PelleRel.Common.Diagnostics;
using PelleRel.Common.Interfaces;
using PelleRel.Common.LocalModel;
using PelleRel.Common.Presentation;
using PelleRel.Common.Settings;
using PelleRel.Common.Utils;
using PelleRel.Common.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MobileBase;


namespace PelleRel.AndroidApp.Activity
{
    [Android.App.Activity(Label = "", Theme = "@style/ChipTheme", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class AssetAuditActivity : AndroidX.AppCompat.App.AppCompatActivity, ISurfaceHolderCallback, Android.Gms.Vision.Detector.IProcessor, IAssetAuditView, View.IOnClickListener
    {
        /// <summary>
        /// Worked out once, when the activity is built, from the RFID listener setting.
        /// ShowInLineCameraScanner reuses it, so the RFID button never appears when the setting is
        /// "rfidListener_none". ShowManualBarcode hides the button whatever this value is.
        /// </summary>
        readonly ViewStates m_IsRfidIconVisible = AppSettings.Instance.RfidListener == "rfidListener_none" ? ViewStates.Gone : ViewStates.Visible;

        TextView m_Toolbar_Title;
        TextView m_ProgressTextView;
        TextView m_AuditedCountTextView;
        SortAndFilterFragment m_SortAndFilterFragment;
        SummaryListFragment m_Fragment;
        AuditListAdapter m_AuditListAdapter;
        AssetAuditPresenter m_Presenter;

        ChipGroup m_ChipGroup;
        ImageButton m_CameraButton;
        ImageButton m_BarcodeButton;
        ImageButton m_RfidButton;
        EditText m_ManualBarcodeEditText;

        RelativeLayout m_ViewScanAreaRelativeLayout;
        RelativeLayout m_ProgressAreaRelativeLayout;

        ScannerHelper m_Receiver;

        /// <summary>
        /// Replaced on each call to ProcessScannedBarcode. The UI-thread search completes it, and
        /// the caller awaits it.
        /// </summary>
        TaskCompletionSource<bool> m_TaskCompletionSourceProcessScanned;
        /// <summary>
        /// Completed by the popup handlers with the chosen Outcome, or with null on Cancel.
        /// PresentOutcomesForResult and the error path in ReceiveDetections swap in a fresh
        /// instance.
        /// </summary>
        TaskCompletionSource<Outcome> m_TaskCompletionSourceAudit = new TaskCompletionSource<Outcome>();

        /// <summary>
        /// Holds the outcomes offered by the current popup. PopupListViewFragment_ItemClick indexes
        /// it by the clicked row, which matches the order the titles were built in.
        /// </summary>
        Outcome[] m_Outcomes;
        /// <summary>
        /// Debounce state for camera reads. A value equal to m_LastScannedValue is taken again only
        /// after 3 seconds have passed since m_LastScannedTimestamp.
        /// </summary>
        string m_LastScannedValue = string.Empty;
        DateTime m_LastScannedTimestamp = DateTime.MinValue;
        /// <summary>
        /// Toggled by FilterPressed to track whether the sort-and-filter panel is slid open, which
        /// decides the filter icon.
        /// </summary>
        bool FilterOpen { get; set; }
        /// <summary>
        /// Assigned in OnCreateOptionsMenu, so FilterPressed needs the menu to have been created
        /// before it runs.
        /// </summary>
        IMenuItem m_FilterItem;

        protected SurfaceView SurfaceView;
        protected BarcodeDetector BarcodeDetector;
        protected CameraSource CameraSource;
        const int c_RequestCameraPermissionID = 1001;
        /// <summary>
        /// Gates ReceiveDetections. It is true in camera mode and false in manual-entry mode and
        /// while ProcessScannedBarcode is searching.
        /// </summary>
        bool m_ScannerListening;

        /// <summary>
        /// Builds the views, the presenter, the camera pipeline, the scanner helper and the two
        /// fragments. Scanner broadcasts are not registered here; OnResume does that.
        /// </summary>
        protected override void OnCreate(Bundle _SavedInstanceState)
        {
            base.OnCreate(_SavedInstanceState);
            SetContentView(Resource.Layout.activity_assetaudit);

            // Created before the adapter, fragments and count text, because all of them read the
            // presenter's list proxy or AuditCountDisplay.
            m_Presenter = new AssetAuditPresenter(this);

            m_ChipGroup = FindViewById<ChipGroup>(Resource.Id.chipGroup);

            var toolBar = FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);
            SetSupportActionBar(toolBar);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            m_Toolbar_Title = FindViewById<TextView>(Resource.Id.toolbar_title);
            m_Toolbar_Title.Text = "Asset Audit";

            SurfaceView = FindViewById<SurfaceView>(Resource.Id.surfaceView);
            m_ViewScanAreaRelativeLayout = FindViewById<RelativeLayout>(Resource.Id.viewScanAreaRelativeLayout);
            m_ProgressAreaRelativeLayout = FindViewById<RelativeLayout>(Resource.Id.progressAreaRelativeLayout);
            m_ProgressTextView = FindViewById<TextView>(Resource.Id.progressTextView);

            m_BarcodeButton = FindViewById<ImageButton>(Resource.Id.barCodeButton);
            m_BarcodeButton.Click += BarcodeButton_Click;

            m_CameraButton = FindViewById<ImageButton>(Resource.Id.cameraButton);
            m_CameraButton.Click += CameraButton_Click;

            m_RfidButton = FindViewById<ImageButton>(Resource.Id.rfidButton);
            m_RfidButton.Visibility = m_IsRfidIconVisible;
            m_RfidButton.Click += RfidButton_Click;

            m_ManualBarcodeEditText = FindViewById<EditText>(Resource.Id.manualBarcodeEditText);
            m_ManualBarcodeEditText.EditorAction += ManualBarcodeEditText_EditorAction;

            m_AuditedCountTextView = FindViewById<TextView>(Resource.Id.auditedCountTextView);
            m_AuditedCountTextView.Text = (m_Presenter.AuditCountDisplay);


            // The detector accepts every barcode format. The CameraSource feeds it frames from a
            // camera that focuses on its own. The surface callback starts and stops the camera,
            // and SetProcessor routes every set of detections to ReceiveDetections.
            BarcodeDetector = new BarcodeDetector.Builder(this)
               .SetBarcodeFormats(BarcodeFormat.AllFormats).Build();
            CameraSource = new CameraSource.Builder(this, BarcodeDetector)
                .SetAutoFocusEnabled(true).Build();
            SurfaceView.Holder.AddCallback(this);
            BarcodeDetector.SetProcessor(this);
            // Camera mode is the starting state, so detections are accepted until
            // ShowManualBarcode or a running search turns this off.
            m_ScannerListening = true;

            // Listens for hardware scanner broadcasts of the configured type. Its ScanAction
            // raises OnScanAction once OnResume has registered it.
            m_Receiver = new ScannerHelper(AppSettings.Instance.ScannerListener);
            m_Receiver.ScanAction += OnScanAction;

            m_AuditListAdapter = new AuditListAdapter(m_Presenter.AssetSummaryListProxy, this);
            m_AuditListAdapter.ItemClick += AuditListAdapter_ItemClick;
            m_AuditListAdapter.ItemLongClick += AuditListAdapter_ItemLongClick;

            m_Fragment = new SummaryListFragment(m_AuditListAdapter, this);

            m_SortAndFilterFragment = new SortAndFilterFragment(m_Presenter.AssetSummaryListProxy, this);

            // Both fragments go into their containers in one transaction. The list fragment shows
            // audited items through m_AuditListAdapter, and the filter fragment works on the same
            // list proxy.
            SupportFragmentManager.BeginTransaction()
                .Add(Resource.Id.listFragment, m_Fragment)
                .Add(Resource.Id.sortAndFilterFragment, m_SortAndFilterFragment)
                .Commit();

            m_Fragment.NotifyDataSetChanged();
            // When a hardware scanner is configured, the screen starts in manual-entry mode: the
            // camera preview is hidden and the edit box shows scanned values. Clearing focus
            // leaves the box without an active cursor.
            if (AppSettings.Instance.ScannerListener != "scannerListener_none")
            {
                ShowManualBarcode();
                m_ManualBarcodeEditText.ClearFocus();
            }
        }


        /// <summary>
        /// Handles a hardware scanner broadcast. The barcode extra is read under the key for the
        /// configured scanner: "data" for Honeywell, a string resource for Zebra. Any other type
        /// leaves decodedData empty, so nothing is searched.
        /// </summary>
        void OnScanAction(object _Sender, ReceiverDataEventArgs _EventArgs)
        {
            Log.Debug("AssetAuditActivity OnScanAction ");
            if (_EventArgs.Data != null)
            {
                string decodedData = string.Empty;
                Thread.Sleep(100);
                if (AppSettings.Instance.ScannerListener == "scannerListener_honeywell")
                {
                    decodedData = _EventArgs.Data.GetStringExtra("data");
                }
                else if (AppSettings.Instance.ScannerListener == "scannerListener_zebra")
                {
                    decodedData = _EventArgs.Data.GetStringExtra(Resources.GetString(Resource.String.datawedge_intent_key_data));
                }
                // Posted to the UI thread because the edit box is updated here. The box shows the
                // value with unprintable characters stripped, while ProcessScannedBarcode receives
                // decodedData exactly as read.
                RunOnUiThread(() =>
                {
                    m_ManualBarcodeEditText.Text = BarcodeHelper.StripUnprintable(decodedData);
                    m_ManualBarcodeEditText.ClearFocus();
                    if (!string.IsNullOrEmpty(decodedData))
                    {
                        // Not awaited: the lambda returns while the search keeps running, and
                        // ProcessScannedBarcode handles its own progress overlay and listening
                        // flag.
                        ProcessScannedBarcode(decodedData);
                    }
                });
            }
        }

        /// <summary>
        /// Submits typed text. It goes ahead only for the Next or Done IME actions or the Enter
        /// key. Whitespace is trimmed first, so input of spaces alone counts as empty and shows the
        /// error instead.
        /// </summary>
        void ManualBarcodeEditText_EditorAction(object _Sender, TextView.EditorActionEventArgs _Event)
        {
            Log.Debug($"AssetAuditActivity ManualBarcodeEditText_EditorAction ");
            var barcode = m_ManualBarcodeEditText.Text.Trim();

            if (_Event != null && _Event.ActionId != ImeAction.Next && _Event.ActionId != ImeAction.Done && _Event.Event.KeyCode != Keycode.Enter)
                return;

            if (!string.IsNullOrEmpty(barcode))
            {
                // The search is started without awaiting. The keyboard is then hidden and the box
                // cleared right away, ready for the next entry.
                ProcessScannedBarcode(barcode);
                InputMethodManager imm = (InputMethodManager)GetSystemService(InputMethodService);
                imm.HideSoftInputFromWindow(m_ManualBarcodeEditText.WindowToken, 0);

                m_ManualBarcodeEditText.Text = string.Empty;
                return;
            }
            m_ManualBarcodeEditText.SetError("Please enter barcode!", ResourceHelper.GetDrawable(this, Resource.Drawable.ic_error));
        }

        void CameraButton_Click(object _Sender, EventArgs _E)
        {
            Log.Debug($"AssetAuditActivity CameraButton_Click ");
            ShowInLineCameraScanner();
        }

        void BarcodeButton_Click(object _Sender, EventArgs _E)
        {
            Log.Debug($"AssetAuditActivity BarcodeButton_Click ");
            ShowManualBarcode();
        }
        public void DismissProgressDialog()
        {
            Log.Debug("SummaryListActivity DismissProgressDialog ");
            RunOnUiThread(() => ProgressPopupDialog.Dismiss());
        }
        public void ShowWaitingProgressDialog()
        {
            RunOnUiThread(() => ProgressPopupDialog.Show(this, PelleRel.Common.LocalModel.Labeller.Get<MainMenuLabels>(MainMenuLabels.MainMenuItemLabel.AssetRfidAuditSelectViamanualTagEntry)));
        }

        /// <summary>
        /// Asks the presenter for the expected RFID count behind a waiting dialog. It then opens
        /// the RFID audit screen with request code 1005; OnActivityResult picks up the returned
        /// tags under that code.
        /// </summary>
        async void RfidButton_Click(object _Sender, EventArgs _E)
        {
            Log.Debug($"AssetAuditActivity RfidButton_Click ");
            ShowWaitingProgressDialog();

            var countTask = m_Presenter.GetRfidCount();
            var count = await countTask;

            DismissProgressDialog();

            var intentRequestData = new RfidAuditActivity.IntentRequestData
            {
                Caption = "Mass RFID Audit",
                SelectionType = ListSelectionType.Single,
                ExpectedCount = count
            };
            StartActivityForResult(intentRequestData.CreateIntent(this), 1005);
        }

        /// <summary>
        /// Switches to camera mode. The preview, barcode and RFID buttons are shown and detections
        /// are accepted again, while the camera button and edit box are hidden.
        /// </summary>
        private void ShowInLineCameraScanner()
        {
            Log.Debug($"AssetAuditActivity ShowInLineCameraScanner ");
            SurfaceView.Visibility = ViewStates.Visible;
            m_BarcodeButton.Visibility = ViewStates.Visible;
            m_RfidButton.Visibility = m_IsRfidIconVisible;
            m_ScannerListening = true;

            m_CameraButton.Visibility = ViewStates.Gone;
            m_ManualBarcodeEditText.Visibility = ViewStates.Gone;
            m_ViewScanAreaRelativeLayout.Background = ResourceHelper.GetDrawable(this, Android.Resource.Color.Transparent);
            // Converts the dimension to dp and back to pixels; the integer casts truncate.
            // Example: 301 px at density 2.0 (320 dpi) gives dp 150, then 150 * 320 / 160 = 300
            // px. The same steps run in ShowManualBarcode.
            var dp = (int)(Resources.GetDimension(Resource.Dimension.small_view_scan_area_size) / Resources.DisplayMetrics.Density);
            var pixelValue = dp * (int)Resources.DisplayMetrics.DensityDpi / 160;
            m_ViewScanAreaRelativeLayout.LayoutParameters.Height = pixelValue;
        }

        /// <summary>
        /// Switches to manual-entry mode. Hiding the SurfaceView destroys its surface, which calls
        /// SurfaceDestroyed and stops the camera. Showing it again brings SurfaceCreated and a
        /// restart.
        /// </summary>
        void ShowManualBarcode()
        {
            Log.Debug($"AssetAuditActivity ShowManualBarcode ");
            SurfaceView.Visibility = ViewStates.Gone;
            m_BarcodeButton.Visibility = ViewStates.Gone;
            m_RfidButton.Visibility = ViewStates.Gone;
            m_ScannerListening = false;
            m_CameraButton.Visibility = ViewStates.Visible;
            m_ManualBarcodeEditText.Visibility = ViewStates.Visible;
            m_ViewScanAreaRelativeLayout.Background = ResourceHelper.GetDrawable(this, Resource.Color.background_text_dark);
            var dp = (int)(Resources.GetDimension(Resource.Dimension.big_view_scan_area_size) / Resources.DisplayMetrics.Density);
            var pixelValue = dp * (int)Resources.DisplayMetrics.DensityDpi / 160;
            m_ViewScanAreaRelativeLayout.LayoutParameters.Height = pixelValue;
        }

        /// <summary>
        /// The presenter receives index 0 whatever the row's position; the item itself identifies
        /// the entry.
        /// </summary>
        async void AuditListAdapter_ItemLongClick(object _Sender, ISummaryListItem _SummaryListItem)
        {

            await m_Presenter.ActionListItemLongPressAuditAsync(_Index: 0, _SummaryListItem);
        }

        /// <summary>
        /// Shows the progress overlay while the presenter fetches the tapped asset, and hides it
        /// once the awaited call returns. If the call throws, the overlay stays visible.
        /// </summary>
        async void AuditListAdapter_ItemClick(object _Sender, ISummaryListItem _SummaryListItem)
        {
            Log.Debug($"AssetAuditActivity AuditListAdapter_ItemClick _SummaryListItem.Code={_SummaryListItem.Code}");
            RunOnUiThread(() =>
            {                
                m_ProgressAreaRelativeLayout.Visibility = ViewStates.Visible;
                m_ProgressTextView.Text = "Fetching asset '" + _SummaryListItem.Barcode + "'";
            });
            await m_Presenter.ActionListItemSelectedAtAsync(_Index: 0, _SummaryListItem);
            RunOnUiThread(() =>
            {                
                m_ProgressAreaRelativeLayout.Visibility = ViewStates.Gone;
            });
        }

        /// <summary>
        /// Only results marked Ok are handled. Request 1 comes from NavigateToTreePicker and 1005
        /// from RfidButton_Click; 5 is handled as a filter value picked for the sort-and-filter
        /// panel. The base method runs afterwards for every code.
        /// </summary>
        protected override async void OnActivityResult(int _RequestCode, [GeneratedEnum] Result _ResultCode, Intent _Data)
        {
            if (_ResultCode == Result.Ok)
            {
                if (_RequestCode == 1)
                {
                    var responseData = new PelleRelTreePickerActivity.IntentResponseData(_Data);
                    // The returned position is the PropertyFields index sent by
                    // NavigateToTreePicker. It is checked against the bounds before the cast and
                    // the dispatch on FieldId.
                    if (responseData.Position >= 0 && responseData.Position < m_Presenter.PropertyFields.Count)
                    {
                        var selectableField = (SelectableEntityPresentationField)m_Presenter.PropertyFields[responseData.Position];

                        if (selectableField.FieldId.Equals("LocationCode"))
                        {
                            PropertyPresentationFields.UpdateLocationPropertyAndNotifyFieldChanged(responseData.SelectedItemCode);
                        }
                        else if (selectableField.FieldId.Equals("PersonCode"))
                        {
                            PropertyPresentationFields.UpdatePersonPropertyAndNotifyFieldChanged(responseData.SelectedItemCode);
                        }
                        else if (selectableField.FieldId.Equals("CostCentreCode"))
                        {
                            PropertyPresentationFields.UpdateCostCentrePropertyAndNotifyFieldChanged(responseData.SelectedItemCode);
                        }
                    }
                }
                else if (_RequestCode == 1005)
                {
                    var responseData = new RfidAuditActivity.IntentResponseData(_Data);
                    var rfids = responseData.Tags;
                    // A null or empty tag list skips the presenter, so cancelling with no reads
                    // audits nothing.
                    if (rfids != null && rfids.Any())
                    {
                        await m_Presenter.ActionRfidAudit(rfids);
                    }

                }
                else if (_RequestCode == 5)
                {
                    var responseData = new PelleRelTreePickerActivity.IntentResponseData(_Data);

                    // Picks the filter set whose entity type matches the fragment's type, ignoring
                    // case, and whose subtype matches exactly.
                    var filterSet = m_Presenter.AssetSummaryListProxy.FilterProvider.AvailableFilterSets.FirstOrDefault(s => s.EntityType.Equals(m_SortAndFilterFragment.m_EntityType, StringComparison.OrdinalIgnoreCase) && s.SubEntityType == m_SortAndFilterFragment.m_EntitySubType);
                    var filterPresentationItem = new FilterPresentationItem(responseData.SelectedItemDisplayValue, responseData.SelectedItemCode);
                    // The fragment is notified, at the new item's index, only when Add reports
                    // that the item went in.
                    var filterAdded = filterSet.Add(filterPresentationItem);

                    if (filterAdded)
                    {
                        var index = filterSet.Items.IndexOf(filterPresentationItem);
                        m_SortAndFilterFragment.NotifyFilterAdded(filterSet, index);
                    }
                }
            }
            base.OnActivityResult(_RequestCode, _ResultCode, _Data);
        }

        /// <summary>
        /// Runs when a chip's close icon is tapped. The chip's Tag holds the field id, so the
        /// matching property is cleared with an empty code. The field is then un-highlighted and
        /// the chip is removed from the group.
        /// </summary>
        public void OnClick(View _View)
        {
            Chip chip = _View as Chip;

            //Repopulate relevant field
            if (chip.Tag?.ToString() == "LocationCode")
            {
                PropertyPresentationFields.UpdateLocationPropertyAndNotifyFieldChanged(string.Empty);
            }
            else if (chip.Tag?.ToString() == "PersonCode")
            {
                PropertyPresentationFields.UpdatePersonPropertyAndNotifyFieldChanged(string.Empty);
            }
            else if (chip.Tag?.ToString() == "CostCentreCode")
            {
                PropertyPresentationFields.UpdateCostCentrePropertyAndNotifyFieldChanged(string.Empty);
            }

            // Fields with other ids only lose their chip, and only if a field with that id exists.
            // Without one, the method returns before removing the view.
            var field = m_Presenter.PropertyFields.FirstOrDefault(f => f.FieldId.Equals(chip?.Tag.ToString())) as BasePresentationField;
            if (field == null)
                return;

            field.IsHighlighted = false;
            field.OnHighlightChanged();

            m_ChipGroup?.RemoveView(_View);
        }

        /// <summary>
        /// Paired with OnPause. The presenter's field events, the scanner receiver and the scanner
        /// claim are all taken here and given back there. The list refresh and chip rebuild pick up
        /// any changes made on other screens meanwhile.
        /// </summary>
        protected override void OnResume()
        {
            Log.Debug("AssetAuditActivity OnResume");
            base.OnResume();
            m_Presenter.ActionSubscribeToPropertyFieldEvents();
            m_Presenter.AssetSummaryListProxy.Refresh(true);
            ReloadChips();
            // The receiver only gets broadcasts whose action is the dataDecodeMessageReceived
            // string resource.
            var filter = new IntentFilter(Resources.GetString(Resource.String.dataDecodeMessageReceived));
            RegisterReceiver(m_Receiver, filter);
            if (m_Receiver.ScannerType != "scannerListener_none")
            {
                m_Receiver.ClaimScanner(this);
            }
        }

        protected override void OnPause()
        {
            Log.Debug("AssetAuditActivity OnPause");
            base.OnPause();
            m_Presenter.ActionUnsubscribeToPropertyFieldEvents();

            UnregisterReceiver(m_Receiver);
            if (m_Receiver.ScannerType != "scannerListener_none")
            {
                m_Receiver.ReleaseScanner(this);
            }
        }

        /// <summary>
        /// Rebuilds every chip from the presenter's property fields. Each field is cast to
        /// SelectableEntityPresentationField, so a field of any other type throws here. A chip is
        /// made when the field is checked and has a display value. It is added only for
        /// LocationCode, PersonCode or CostCentreCode, each with its own icon.
        /// </summary>
        public void ReloadChips()
        {
            Log.Debug("AssetAuditActivity ReloadChips");
            m_ChipGroup?.RemoveAllViews();
            foreach (var foundationField in m_Presenter.PropertyFields)
            {
                var selectableField = (SelectableEntityPresentationField)foundationField;
                var entity = selectableField.Value as BRARENEX.MobileBase.Interface.IListableEntity;
                // The chip text is the entity's Description, not DisplayValue; a field whose Value
                // is not an IListableEntity gets a chip with null text.
                var displayValue = entity?.Description;

                if (!string.IsNullOrEmpty(selectableField.DisplayValue) && selectableField.Checked == true)
                {
                    var chip = new Chip(this);
                    chip.Text = displayValue;
                    chip.Checkable = false;
                    chip.CloseIconVisible = true;
                    // The field id stored in Tag lets OnClick and Chip_LongClick find the field
                    // again.
                    chip.Tag = selectableField.FieldId;
                    chip.CloseIcon = this.Resources.GetDrawable(Resource.Drawable.ic_close, null);
                    chip.SetOnCloseIconClickListener(this);
                    chip.LongClick += Chip_LongClick;

                    if (selectableField.FieldId == "LocationCode")
                    {
                        Log.Debug("AssetAuditActivity ReloadChips ...doing LocationCode");
                        chip.ChipIcon = ResourceHelper.GetDrawable(this, Resource.Drawable.ic_legend_location);
                        m_ChipGroup?.AddView(chip);
                    }
                    if (selectableField.FieldId == "PersonCode")
                    {
                        Log.Debug("AssetAuditActivity ReloadChips ...doing PersonCode");
                        chip.ChipIcon = ResourceHelper.GetDrawable(this, Resource.Drawable.ic_person_tag_yellow);
                        m_ChipGroup?.AddView(chip);
                    }
                    if (selectableField.FieldId == "CostCentreCode")
                    {
                        Log.Debug("AssetAuditActivity ReloadChips ...doing CostCentreCode");
                        chip.ChipIcon = ResourceHelper.GetDrawable(this, Resource.Drawable.ic_legend_cost_centre);
                        m_ChipGroup?.AddView(chip);
                    }
                }
            }
        }

        /// <summary>
        /// Opens the field's picker through the field itself. The index passed is the chip's
        /// position in the chip group, which can differ from the field's index in PropertyFields
        /// when some fields have no chip.
        /// </summary>
        void Chip_LongClick(object _Sender, View.LongClickEventArgs _E)
        {
            Log.Debug("AssetAuditActivity Chip_LongClick");
            var chip = (Chip)_Sender;

            if (!(m_Presenter.PropertyFields.FirstOrDefault(f => f.FieldId.Equals(chip?.Tag?.ToString())) is SelectableEntityPresentationField selectableField))
                return;

            Log.Debug($"{"AssetAuditActivity"} {"Chip_LongClick"} ...selected {chip?.Tag}");
            selectableField.OnPickerSelected(m_ChipGroup.IndexOfChild(chip));
        }

        public override bool OnCreateOptionsMenu(IMenu _Menu)
        {
            Log.Debug("AssetAuditActivity OnCreateOptionsMenu");
            MenuInflater.Inflate(Resource.Menu.menu_audit_list, _Menu);
            m_FilterItem = _Menu.FindItem(Resource.Id.actionFilter);
            return true;
        }

        /// <summary>
        /// Home closes the screen, and properties goes to the presenter; both then fall through to
        /// the base method. Only the filter item returns true directly.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem _MenuItem)
        {
            Log.Debug("AssetAuditActivity OnOptionsItemSelected");
            Log.Info($"AssetAuditActivity OnOptionsItemSelected; ItemId={_MenuItem.ItemId}");
            switch (_MenuItem.ItemId)
            {
                case Android.Resource.Id.Home:
                    Finish();
                    break;
                case Resource.Id.action_properties:
                    m_Presenter.ActionPropertiesSelected();
                    break;
                case Resource.Id.actionFilter:
                    {
                        FilterPressed();
                        return true;
                    }

            }
            return base.OnOptionsItemSelected(_MenuItem);
        }

        /// <summary>
        /// Slides the panel and flips FilterOpen. The menu icon shows close while the panel is open
        /// and the filter icon while it is closed.
        /// </summary>
        public void FilterPressed()
        {
            Log.Debug("AssetAuditActivity FilterPressed");
            RunOnUiThread(() =>
            {
                m_SortAndFilterFragment.SlideAction();
                if (FilterOpen)
                {
                    FilterOpen = false;
                    m_FilterItem.SetIcon(Resource.Drawable.ic_filter_24dp);

                }
                else
                {
                    FilterOpen = true;
                    m_FilterItem.SetIcon(Resource.Drawable.ic_close);
                }
            });                     
        }

        /// <summary>
        /// The presenter hears about the back press before the base method finishes the activity.
        /// </summary>
        public override void OnBackPressed()
        {
            Log.Debug("AssetAuditActivity OnBackPressed");
            m_Presenter.ActionBack();
            base.OnBackPressed();
        }

        /// <summary>
        /// Turns off camera detections, runs the presenter search on the UI thread, and completes
        /// the completion source with the result or the exception. Awaiting that source lets a
        /// caller off the UI thread block with Wait until the search ends. The finally block hides
        /// the overlay and sets m_ScannerListening back to true, even after an exception.
        /// </summary>
        protected async Task ProcessScannedBarcode(string _Barcode)
        {
            Log.Debug("AssetAuditActivity ProcessScannedBarcode Barcode " + _Barcode);
            m_ScannerListening = false;

            bool searchResult = false;
            try
            {
                m_TaskCompletionSourceProcessScanned = new TaskCompletionSource<bool>();
                // When called on the UI thread, the lambda starts right away and runs up to its
                // first await.
                RunOnUiThread(async () =>
                {
                    try
                    {
                        m_ProgressAreaRelativeLayout.Visibility = ViewStates.Visible;
                        m_ProgressTextView.Text = "Searching for barcode '" + _Barcode + "'";
                        searchResult = await (m_Presenter.ActionSearch(_Barcode));
                        m_TaskCompletionSourceProcessScanned.TrySetResult(searchResult);
                    }
                    catch (Exception exception)
                    {
                        m_TaskCompletionSourceProcessScanned.TrySetException(exception);
                    }
                });

                // Rethrows any exception the search raised, after the finally block runs.
                await m_TaskCompletionSourceProcessScanned.Task;
            }
            finally
            {
                RunOnUiThread(() =>
                {
                    m_ProgressAreaRelativeLayout.Visibility = ViewStates.Gone;
                });
                m_ScannerListening = true;
            }
        }

        public void NotifyAuditRequestStarted(string _ForBarcode)
        {
            Log.Debug("AssetAuditActivity NotifyAuditRequestStarted " + _ForBarcode);
            RunOnUiThread(() =>
            {                
            });
        }

        public void NotifyAuditRequestEnded(string _ForBarcode)
        {
            Log.Debug("AssetAuditActivity NotifyAuditRequestEnded " + _ForBarcode);
            RunOnUiThread(() =>
            {                
            });
        }

        /// <summary>
        /// Both this and NotifyPropertyChangedAt rebuild every chip; the index is only logged.
        /// </summary>
        public void NotifyPropertiesChanged()
        {
            Log.Debug("AssetAuditActivity NotifyPropertiesChanged");
            RunOnUiThread(() => ReloadChips());
        }

        public void NotifyPropertyChangedAt(int _Index)
        {
            Log.Debug($"AssetAuditActivity NotifyPropertiesChangedAt {_Index}");
            RunOnUiThread(() => ReloadChips());
        }

        public void NotifyListChanged()
        {
            Log.Debug("AssetAuditActivity NotifyListChanged!");
            RunOnUiThread(() => { m_Fragment.NotifyDataSetChanged(); });
        }

        public void PlayBarcodeScannedSound()
        {
            Log.Debug("AssetAuditActivity PlayBarcodeScannedSound");
            RunOnUiThread(() =>
            {
                // Create returns null when the player cannot be made, and then no sound plays.
                // Otherwise the player releases itself once playback completes.
                // PlayBarcodeNotFoundSound works the same way with the negative beep.
                var player = MediaPlayer.Create(this, Resource.Raw.beep);
                if (player != null) player.Completion += (_Sender, _Args) => player.Release();
                player?.Start();
            });
        }

        public void PlayBarcodeNotFoundSound()
        {
            Log.Debug("AssetAuditActivity PlayBarcodeNotFoundSound");
            RunOnUiThread(() =>
            {
                var player = MediaPlayer.Create(this, Resource.Raw.beepnegative);
                if (player != null) player.Completion += (_Sender, _Args) => player.Release();
                player?.Start();
            });
        }

        public void PromptMessage(string _Message, Constants.MessageType _MessageType)
        {
            Log.Debug($"AssetAuditActivity PromptMessage {_Message}");
            // The SurfaceView serves as the anchor view for the snackbar.
            RunOnUiThread(() => { SnackBar.ShowSnackBar(SurfaceView, _Message, Snackbar.LengthShort); });
        }

        public async Task<bool> NotifyShowDialogAsync(string _DialogTitle, string _DialogMessage, string _DialogPositiveButtonLabel, string _DialogNegativeButtonLabel, IconType _IconType)
        {
            Log.Debug("AssetAuditActivity NotifyShowDialogAsync ");
            var result = await DisplayCustomDialog.Show(this, _DialogTitle, _DialogMessage, _DialogPositiveButtonLabel, _DialogNegativeButtonLabel, _IconType, false, "");
            return result;
        }

        /// <summary>
        /// Shows the outcomes as a popup list with a Cancel button and awaits the user's choice.
        /// The icon list is fixed at three drawables whatever the number of outcomes.
        /// </summary>
        [Obsolete]
        public async Task<Outcome> PresentOutcomesForResult(string _Title, string _Message, Outcome[] _Outcomes)
        {
            Log.Debug($"AssetAuditActivity PresentOutcomesForResult {_Title} {_Message} AuditOutcome size={_Outcomes.Length}");

            var outcomeTitles = _Outcomes.Select(outcome => outcome.Title).ToList();
            var outcomeMessages = _Outcomes.Select(outcome => outcome.Message).ToList();
            var icons = new List<int> { Resource.Drawable.ic_cube_green, Resource.Drawable.ic_legend_location, Resource.Drawable.ic_person_tag_yellow };

            var fragment = new PopupListViewFragment(outcomeTitles, outcomeMessages, icons, this, _Title: _Title , _SubTitle: _Message, _PositiveText: null, _NegativeText: "Cancel");
            fragment.ItemClick += PopupListViewFragment_ItemClick;
            fragment.NegativeButtonClick += PopupListViewFragment_NegativeButtonClick;
            fragment.Show(FragmentManager, "Audit");

            // A new source is made for each popup, and the two handlers below complete it.
            m_TaskCompletionSourceAudit = new TaskCompletionSource<Outcome>();
            m_Outcomes = _Outcomes;

            var result = await m_TaskCompletionSourceAudit.Task;
            return result;
        }

        private void PopupListViewFragment_NegativeButtonClick(object _Sender, DialogClickEventArgs _E)
        {
            RunOnUiThread(() =>
            {
                m_ProgressAreaRelativeLayout.Visibility = ViewStates.Gone;                
            });
            // Null means cancelled. SetResult throws if the source is already complete, so each
            // source takes a single answer.
            m_TaskCompletionSourceAudit.SetResult(null);
            return;
        }

        void PopupListViewFragment_ItemClick(object _Sender, DialogClickEventArgs _E)
        {            
            m_TaskCompletionSourceAudit.SetResult(m_Outcomes[_E.Which]);
        }

        public void NavigateToProperties()
        {
            var intent = new Intent(this, typeof(AuditPropertiesActivity));
            StartActivity(intent);
        }

        /// <summary>
        /// The picker opens under request code 1. Its result carries Position back to
        /// OnActivityResult, which uses it as the PropertyFields index. SelectedCode is empty when
        /// the field has no value.
        /// </summary>
        public void NavigateToTreePicker(SelectableEntityPresentationField _SelectableField, int _Index)
        {
            var intentRequestData = new PelleRelTreePickerActivity.IntentRequestData
            {
                EntityType = _SelectableField.EntityType,
                FieldType = _SelectableField.FieldType,
                FieldLabel = _SelectableField.Label,
                SelectedCode = _SelectableField.Value == null ? string.Empty : _SelectableField.ItemCode,
                Position = _Index,
                SelectionType = TreeSelectionType.SingleWithCompletionOption,
            };
            StartActivityForResult(intentRequestData.CreateIntent(this), 1);
        }

        /// <summary>
        /// Opens the edit screen with an empty entity code and the IsNewAuditAsset flag set, so a
        /// new asset is created with the scanned barcode filled in.
        /// </summary>
        public void NavigateToCreateEntity(string _Title, string _EntityType, string _PrefillBarcode)
        {
            var intent = new Intent(this, typeof(EditActivity));
            intent.PutExtra("EntityCode", "");
            intent.PutExtra("EntityType", _EntityType);
            intent.PutExtra("EntityBarcode", _PrefillBarcode);
            intent.PutExtra("IsNewAuditAsset", true);
            StartActivity(intent);
        }

        public void NavigateToItem(ISummaryListItem _SummaryListItem)
        {
            var intent = new Intent(this, typeof(EditActivity));
            intent.PutExtra("EntityCode", _SummaryListItem.Code);
            intent.PutExtra("EntityType", GalmeVio.G.Entities.Asset.ToString());
            StartActivity(intent);
        }

        public void NotifyRefreshAuditedCount()
        {
            RunOnUiThread(() => { m_AuditedCountTextView.Text = m_Presenter.AuditCountDisplay; });
        }

        /// <summary>
        /// Starts the camera only when the reply is for c_RequestCameraPermissionID and its first
        /// result is Granted. The permission is checked again before starting, and a new request is
        /// made if it is not held.
        /// </summary>
        public override void OnRequestPermissionsResult(int _RequestCode, string[] _Permissions, [GeneratedEnum] Permission[] _GrantResults)
        {
            if (_RequestCode == c_RequestCameraPermissionID && _GrantResults != null && _GrantResults.Length > 0 && _GrantResults[0] == Permission.Granted)
            {
                if (ContextCompat.CheckSelfPermission(ApplicationContext, Android.Manifest.Permission.Camera) != Permission.Granted)
                {
                    ActivityCompat.RequestPermissions(this, new string[] { Android.Manifest.Permission.Camera }, c_RequestCameraPermissionID);
                    return;
                }
                else
                {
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
        /// CameraSource.Start runs on a thread-pool thread so the UI thread is not blocked;
        /// StopCamera does the same for Stop.
        /// </summary>
        private void StartCamera()
        {
            Task.Run(() =>
            {
                CameraSource.Start(SurfaceView.Holder);
            });
        }
        private void StopCamera()
        {
            Task.Run(() =>
            {
                CameraSource.Stop();
            });

        }

        public void SurfaceChanged(ISurfaceHolder _Holder, [GeneratedEnum] Format _Format, int _Width, int _Height)
        {

        }
        /// <summary>
        /// Starts the preview once the surface exists if the camera permission is held. Otherwise
        /// it requests the permission, and OnRequestPermissionsResult starts the camera after the
        /// grant.
        /// </summary>
        public void SurfaceCreated(ISurfaceHolder _Holder)
        {
            if (ContextCompat.CheckSelfPermission(ApplicationContext, Android.Manifest.Permission.Camera) != Permission.Granted)
            {
                ActivityCompat.RequestPermissions(this, new string[] { Android.Manifest.Permission.Camera }, c_RequestCameraPermissionID);
                return;
            }
            else
            {
                try
                {
                    StartCamera();
                }
                catch (InvalidOperationException)
                {

                }
            }

        }
        public void SurfaceDestroyed(ISurfaceHolder _Holder)
        {
            StopCamera();
        }

        /// <summary>
        /// Called on the detector's thread for each processed frame. Only the first detected
        /// barcode is used, and only while m_ScannerListening is true.
        /// </summary>
        public void ReceiveDetections(Detector.Detections _Detections)
        {
            if (m_ScannerListening)
            {
                try
                {
                    Android.Util.SparseArray barcodes = _Detections.DetectedItems;
                    if (barcodes.Size() != 0)
                    {
                        var barcode = (Barcode)barcodes.ValueAt(0);
                        var rect = barcode.BoundingBox;
                        var scannedValue = BarcodeHelper.StripUnprintable(barcode.RawValue);

                        // to get rid of unnecessary scans when barcode is far away
                        if (rect.Top < 240)
                        {
                            // Debounce or filter multiple scans
                            if (m_LastScannedTimestamp.AddSeconds(3) < DateTime.Now || scannedValue != m_LastScannedValue)
                            {
                                m_LastScannedValue = scannedValue;
                                m_LastScannedTimestamp = DateTime.Now;

                                try
                                {
                                    Log.Debug("AssetAuditActivity ReceiveDetections Scanned Value =  " + scannedValue);
                                    // Wait blocks the detector thread until the UI-thread search
                                    // ends. While it is blocked no further frames are processed,
                                    // and m_ScannerListening is false until the search finishes.
                                    ProcessScannedBarcode(scannedValue).Wait();
                                }
                                catch (Exception ex)
                                {
                                    Log.Exception(ex);
                                    // After a failed search, a fresh, pending audit source
                                    // replaces the current one.
                                    m_TaskCompletionSourceAudit = new TaskCompletionSource<Outcome>();
                                }
                            }
                        }
                    }
                }
                catch (Exception exception)
                {
                    Log.Debug("AssetAuditActivity ReceiveDetections ignored exception " + exception.Message);
                }
            }
        }

        public void Release()
        {
        }
    }
}
