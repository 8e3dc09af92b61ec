/*
 * Shows a searchable, filterable list of one entity type (asset, problem or work order), named by
 * the EntityType intent extra, and serves as the Android view for SummaryListPresenter. OnCreate
 * picks a matching summary list proxy, wraps it in an adapter, and hosts the list fragment, the
 * sort-and-filter fragment and an optional add-button fragment; each PageLoaded from the proxy
 * makes the list fragment redraw on the UI thread. Search text can come from typing, the search
 * button, the Enter or Tab key, a camera barcode fragment or a hardware scanner broadcast, and
 * each path sets the proxy's SearchString and calls ApplySearchFiltersSortThenRefresh with the
 * fragment's RememberMe flag. The scanner receiver is registered and claimed in OnResume and
 * unregistered and released in OnPause, so those two methods must stay paired. Item taps and long
 * taps go to the presenter, which calls back into NavigateToItem, CreateItem and the other public
 * view methods.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Gms.Vision.Barcodes;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.AppCompat.App;
using Google.Android.Material.TextField;
using BRARENEX.AndroidBase.Helpers;
using BRARENEX.MobileBase;
using BRARENEX.MobileBase.PresentationFields;
using Microsoft.AppCenter.Analytics;
using PelleRel.AndroidApp.Fragment;
using PelleRel.AndroidApp.Helpers;
using PelleRel.Common;
using PelleRel.Common.Diagnostics;
using PelleRel.Common.Interfaces;
using PelleRel.Common.LocalModel;
using PelleRel.Common.Presentation;
using PelleRel.Common.Settings;
using PelleRel.Common.Views;
using MobileBase;
using Realms;
using GalmeVio;

namespace PelleRel.AndroidApp.Activity
{
   /// <summary>
   /// Portrait only; because ScreenSize and Orientation are listed as handled configuration
   /// changes, Android keeps this activity instance instead of recreating it on those changes, so
   /// OnCreate does not run again and the fields survive.
   /// </summary>
   [Android.App.Activity(Label = "", Theme = "@style/AppTheme.NoActionBar", ScreenOrientation = ScreenOrientation.Portrait,
         ConfigurationChanges = (Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation))]
   public class SummaryListActivity : AppCompatActivity, ISummaryListView
   {
      /// <summary>
      /// Entity type name read from the EntityType intent extra in OnCreate; it is passed to the
      /// presenter, used to choose the proxy and forwarded to EditActivity when navigating.
      /// </summary>
      private string m_EntityType = "";
      private SummaryListPresenter m_Presenter;
      
      private SortAndFilterFragment m_SortAndFilterFragment;
      private SummaryListFragment m_Fragment;
      private FloatingButtonFragment m_FloatingButtonFragment;
      private ZXing.Mobile.MobileBarcodeScanner m_Barcode_Scanner;
      /// <summary>
      /// Broadcast receiver for hardware scanners, built from the ScannerListener setting;
      /// OnScanAction receives its scan events.
      /// </summary>
      private ScannerHelper m_Receiver;
      /// <summary>
      /// Created anew on each barcode button click; stays null until the first click, which
      /// OnBackPressed and OnRequestPermissionsResult check for.
      /// </summary>
      private GoogleMobileVisionFragment m_GoogleMobileVisionFragment;
      private Realm            m_Realm;
      private ImageButton      m_Button_Back;
      private ImageButton      m_Button_Search;
      private ImageButton      m_Button_Barcode;
      
      private TextInputLayout  m_Search_Field_Layout;
      public  EditText         m_Text_Input;
      private FrameLayout      m_SortAndFilterLayout;
      private FrameLayout      m_FrameLayout;
      private SummaryListAdapter m_SummaryListAdapter;
      private TextView           m_Toolbar_Title;
      /// <summary>
      /// Filter menu item found in OnCreateOptionsMenu; FilterPressed changes its icon, so it must
      /// not run before the menu is created.
      /// </summary>
      private IMenuItem          m_FilterItem;

      /// <summary>
      /// Data source for the adapter and sort-and-filter fragment; every search path writes
      /// SearchString here and then calls ApplySearchFiltersSortThenRefresh.
      /// </summary>
      private SummaryListProxy m_SummaryListProxy { get; set; }
      /// <summary>
      /// Mirrors whether the search field has focus; SetVisibility keeps it in step.
      /// </summary>
      private bool             IsOpen              { get; set; }
      /// <summary>
      /// Tracks whether the sort-and-filter panel is slid open, and selects which icon the filter
      /// menu item shows.
      /// </summary>
      private bool FilterOpen { get; set; }
      
      /*****************************************************************************************/
      /*****************************************************************************************/
      protected override void OnCreate( Bundle _SavedInstanceState )
      {
         Log.Debug("SummaryListActivity OnCreate ");
         base.OnCreate(_SavedInstanceState);
         IsOpen = false;
         m_Realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
         // The presenter receives this value, so the extra has to be read before the presenter is
         // constructed.
         m_EntityType             = Intent.GetStringExtra("EntityType");
         m_Presenter              = new SummaryListPresenter(this, m_EntityType);
         SetContentView(Resource.Layout.activity_summarylist);

         AndroidX.AppCompat.Widget.Toolbar toolbar = FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);
         SetSupportActionBar(toolbar);
         SupportActionBar.SetDisplayHomeAsUpEnabled(true);
         
         m_Button_Back            = FindViewById<ImageButton    >(Resource.Id.button_back);
         m_Search_Field_Layout    = FindViewById<TextInputLayout>(Resource.Id.textinput_search_field_layout);
         m_Text_Input             = FindViewById<EditText       >(Resource.Id.textinput_search_field);
         m_Button_Search          = FindViewById<ImageButton    >(Resource.Id.button_search);
         m_Button_Barcode         = FindViewById<ImageButton    >(Resource.Id.button_barcode);
         m_SortAndFilterLayout    = FindViewById<FrameLayout>(Resource.Id.summarylistActivity_SortAndFilterLayout);
         m_FrameLayout            = FindViewById<FrameLayout>(Resource.Id.frameLayout1);
         m_Toolbar_Title          = FindViewById<TextView>(Resource.Id.toolbar_title);

         // Title and search hint come from the presenter, which was built for this entity type.
         m_Toolbar_Title.Text = m_Presenter.Title;
         
         m_Text_Input.Hint = m_Presenter.SearchHint;
         // AfterTextChanged runs a live search only when the app is offline; when online,
         // searching waits for the search button, Enter, Tab or a scan.
         m_Text_Input.AfterTextChanged += Text_InputOnAfterTextChanged;
         m_Receiver = new ScannerHelper(AppSettings.Instance.ScannerListener);
         
         
         // Only Asset, Problem and WorkOrder build a proxy and adapter here; later steps in
         // OnCreate subscribe to the adapter and pass the proxy to fragments, so they rely on one
         // of these branches having run.
         G.Entities entityType = HcGlobalTools.GetEntityTypeFromName(m_EntityType);
         if (entityType == G.Entities.Asset)
         {
            m_SummaryListProxy = new AssetSummaryListProxy();
            m_SummaryListProxy.PageLoaded +=  HandleSummaryListProxyPageLoaded;
            m_SummaryListAdapter = new SummaryListAdapter(m_SummaryListProxy, this);
         }
         else
         {
            if (entityType == G.Entities.Problem)
            {
               m_SummaryListProxy = new ProblemSummaryListProxy();
               m_SummaryListProxy.PageLoaded += HandleSummaryListProxyPageLoaded;
               m_SummaryListAdapter = new SummaryListAdapter(m_SummaryListProxy, this);
            }
            else
            {
               if (entityType == G.Entities.WorkOrder)
               {
                  m_SummaryListProxy = new WorkOrderSummaryListProxy();
                  m_SummaryListProxy.PageLoaded += HandleSummaryListProxyPageLoaded;
                  m_SummaryListAdapter = new SummaryListAdapter(m_SummaryListProxy, this);
               }
            }
         }

         int height = m_Search_Field_Layout.Height;
         // On every edit the button layout is recomputed from the current focus and whether any
         // text is left.
         m_Text_Input.TextChanged += delegate(object _Sender, TextChangedEventArgs _E)
                                    {
                                       string inputText = _E.Text.ToString();

                                       SetVisibility(m_Text_Input.HasFocus, inputText.Length > 0);
                                    };
         m_Text_Input.KeyPress += TextField_KeyPressed;
         
         // Entering the field forces the soft keyboard open; leaving it hides the keyboard using
         // the window token of the list frame.
         m_Text_Input.FocusChange += delegate(object _Sender, View.FocusChangeEventArgs _E)
                                    {
                                       SetVisibility(_E.HasFocus, m_Text_Input.Text.Length > 0);
                                       if (_E.HasFocus == true)
                                       {
                                          var imm = GetSystemService(InputMethodService) as InputMethodManager;
                                          imm.ShowSoftInput(m_FrameLayout, ShowFlags.Forced);
                                          imm.ToggleSoftInput(ShowFlags.Forced, HideSoftInputFlags.ImplicitOnly);
                                       }
                                       else
                                       {
                                          var imm = GetSystemService(InputMethodService) as InputMethodManager;
                                          imm.HideSoftInputFromWindow(m_FrameLayout.WindowToken, HideSoftInputFlags.None);
                                       }
                                    };
         
         // Clearing focus fires FocusChange, which hides the keyboard and switches the buttons
         // back through SetVisibility.
         m_Button_Back.Click    += delegate(object _Sender, EventArgs _E) { m_Text_Input.ClearFocus(); };
         m_Button_Search.Click  += ButtonSearch_Clicked;
         // Starting state matches an unfocused field: back button takes no space, search button
         // keeps its space but is hidden, barcode button visible.
         m_Button_Back.Visibility = ViewStates.Gone;
         m_Button_Search.Visibility = ViewStates.Invisible;
         m_Button_Barcode.Click += ButtonBarcode_Clicked;

         m_Receiver.ScanAction +=  OnScanAction;
         
         m_SummaryListAdapter.ItemClick     += SummaryListAdapter_ItemClick;
         m_SummaryListAdapter.ItemLongClick += SummaryListAdapter_ItemLongClick;
         
         // The add button fragment is only attached when the presenter allows creation for this
         // entity type; otherwise m_FloatingButtonFragment stays null.
         if (m_Presenter.IsAssetCreateAllowed(m_EntityType))
         {
            m_FloatingButtonFragment = new FloatingButtonFragment(Resource.Drawable.addsmall, 0, 0, 0, this, false, Resource.Color.mediumOrange);
            m_FloatingButtonFragment.ClickFloatingButton += FloatingButtonFragment_ClickFloatingButton;
            SupportFragmentManager.BeginTransaction().Add(Resource.Id.frameLayout2, m_FloatingButtonFragment).Commit();  
         }

         m_SortAndFilterFragment = new SortAndFilterFragment(m_SummaryListProxy, this);
         
         m_Fragment = new SummaryListFragment(m_SummaryListAdapter, this);
         // Both fragments are added in one transaction, the sort-and-filter panel into its own
         // layout and the list into frameLayout1.
         SupportFragmentManager.BeginTransaction().Add(Resource.Id.summarylistActivity_SortAndFilterLayout, m_SortAndFilterFragment)
                               .Add(Resource.Id.frameLayout1, m_Fragment)
                               
                               .Commit();

         m_Fragment.NotifyDataSetChanged();
      }
      
      private void Text_InputOnAfterTextChanged(object _Sender, AfterTextChangedEventArgs _E)
      {
         // Returns at once when online, so per-keystroke filtering only happens offline.
         if (ApplicationState.IsOnline)return;
         
         Log.Debug("SummaryListActivity Text_InputOnAfterTextChanged ");
         m_SummaryListProxy.SearchString = m_Text_Input.Text;
         m_SummaryListProxy.ApplySearchFiltersSortThenRefresh(m_SortAndFilterFragment.RememberMe);  
         
      }

      private void FloatingButtonFragment_ClickFloatingButton(object _Sender, EventArgs _E)
      {
         Log.Debug("SummaryListActivity FloatingButtonFragment_ClickFloatingButton ");
         m_Presenter.ActionCreate();
      }
      /// <summary>
      /// Only a result of Ok with request code 5 is handled: the returned display value and code
      /// become a new filter item in the set matching the sort-and-filter fragment's entity type
      /// (case-insensitive) and subtype.
      /// </summary>
      protected override void OnActivityResult(int _RequestCode, [GeneratedEnum] Result _ResultCode, Intent _Data)
      {
         Log.Debug($@"{nameof(SummaryListActivity)} {nameof(OnActivityResult)} _RequestCode: {_RequestCode}");
         if (_ResultCode == Result.Ok)
         {
            if (_RequestCode == 5)
            {
               PelleRelTreePickerActivity.IntentResponseData intentResponseData =
                  new PelleRelTreePickerActivity.IntentResponseData(_Data);

               FilterSet filterSet = m_SummaryListProxy.FilterProvider.AvailableFilterSets.FirstOrDefault(_S => _S.EntityType.Equals(m_SortAndFilterFragment.m_EntityType, StringComparison.OrdinalIgnoreCase) && _S.SubEntityType == m_SortAndFilterFragment.m_EntitySubType); 

               FilterPresentationItem filter =
                  new FilterPresentationItem(intentResponseData.SelectedItemDisplayValue, intentResponseData.SelectedItemCode);
               
               

               // The fragment is notified, with the new item's index, only when Add reports that
               // the item was added.
               bool added = filterSet.Add(filter);
               
               if (added == true)
               {
                  var index = filterSet.Items.IndexOf(filter);
                  m_SortAndFilterFragment.NotifyFilterAdded(filterSet, index);
               }

               
            }
         }
         
         base.OnActivityResult(_RequestCode, _ResultCode, _Data);
      }
      
      
      private void ButtonSearch_Clicked(object _Sender, EventArgs _E)
      {
         Log.Debug("SummaryListActivity ButtonSearch_Clicked ");
         m_SummaryListProxy.SearchString = m_Text_Input.Text;
         m_SummaryListProxy.ApplySearchFiltersSortThenRefresh(m_SortAndFilterFragment.RememberMe);
         m_Text_Input.ClearFocus();
      }
      
      private void TextField_KeyPressed(object _Sender, View.KeyEventArgs _E)
      {
         Log.Debug("SummaryListActivity TextField_KeyPressed ");
         // Key-down events return early except for Delete, so Enter and Tab trigger the search on
         // key-up; for example Enter down is ignored and Enter up runs the search, while Delete
         // down falls to the default case and stays unhandled.
         if (_E.Event.Action == KeyEventActions.Down && _E.KeyCode != Keycode.Del) return;
      
         switch (_E.KeyCode)
         {
            case Keycode.Tab:
            case Keycode.Enter:

               m_SummaryListProxy.SearchString = m_Text_Input.Text;
               m_SummaryListProxy.ApplySearchFiltersSortThenRefresh(m_SortAndFilterFragment.RememberMe);
               m_Text_Input.ClearFocus();
               // Marking Enter or Tab as handled stops the EditText from also processing the key.
               _E.Handled = true;
               break;
            default:
               
               _E.Handled = false;
               break;
         }
      }
      
      private void ButtonBarcode_Clicked(object _Sender, EventArgs _E)
      {
         Log.Debug("SummaryListActivity ButtonBarcode_Clicked ");
         // Each click builds a new fragment and subscribes to its BarcodeScanned event; the
         // previous instance, if any, is replaced in this field.
         m_GoogleMobileVisionFragment = new GoogleMobileVisionFragment(this);
         m_GoogleMobileVisionFragment.BarcodeScanned += GoogleMobileVisionFragment_BarcodeScanned;
      }
      
      public void PlayBarcodeScannedSound()
      {
         // A new MediaPlayer is created for each sound and released in its Completion handler once
         // playback ends.
         RunOnUiThread(() =>
                       { 
                          MediaPlayer mediaPlayer = MediaPlayer.Create(this, Resource.Raw.Blip);
                          mediaPlayer.Completion += (_Sender, _Args) => mediaPlayer.Release();
                          mediaPlayer.Start();
                       });
      }
      
      private void GoogleMobileVisionFragment_BarcodeScanned(object _Sender, Barcode _Barcode)
      {
        
         // The field text is set on the UI thread, while the proxy gets the stripped raw value
         // directly, so the search does not depend on when the UI update runs.
         RunOnUiThread(() =>
                       {
                          m_Text_Input.Text = BarcodeHelper.StripUnprintable(_Barcode.RawValue);
                       });
         
         m_SummaryListProxy.SearchString = BarcodeHelper.StripUnprintable(_Barcode.RawValue);
         m_SummaryListProxy.ApplySearchFiltersSortThenRefresh(m_SortAndFilterFragment.RememberMe);
         m_Text_Input.ClearFocus();
         PlayBarcodeScannedSound();
      }

      /// <summary>
      /// Handles hardware scanner broadcasts; the data key depends on the ScannerListener setting,
      /// and for any other setting decodedData stays an empty string.
      /// </summary>
      private void OnScanAction(object _Sender, ReceiverDataEventArgs _EventArgs)
      {
         Log.Debug("SummaryListActivity OnScanAction ");
         if (_EventArgs.Data != null)
         {
            string decodedData = String.Empty;
            // Blocks the calling thread for 100 milliseconds before reading the intent extras.
            System.Threading.Thread.Sleep(100);
            if (AppSettings.Instance.ScannerListener == "scannerListener_honeywell")
            {
               decodedData = _EventArgs.Data.GetStringExtra("data");
            }
            else if (AppSettings.Instance.ScannerListener == "scannerListener_zebra")
            {
               decodedData = _EventArgs.Data.GetStringExtra(this.Resources.GetString(Resource.String.app_zebraDatawedge_intent_key_data_string));
            }

            RunOnUiThread(() =>
                          {
                             m_Text_Input.Text = BarcodeHelper.StripUnprintable(decodedData);
                          });
         
            // SearchString is taken from the field text after the UI-thread update has been
            // posted, not from decodedData.
            m_SummaryListProxy.SearchString = m_Text_Input.Text;
            m_SummaryListProxy.ApplySearchFiltersSortThenRefresh(m_SortAndFilterFragment.RememberMe);
         
            RunOnUiThread(() =>
                          {
                             m_Text_Input.ClearFocus();
                          });
         }
      }
      
      /// <summary>
      /// PageLoaded may arrive off the UI thread, so the list fragment is refreshed through
      /// RunOnUiThread.
      /// </summary>
      private void HandleSummaryListProxyPageLoaded(object _Sender, EventArgs _E)
      {
         Log.Debug("SummaryListActivity HandleSummaryListProxyPageLoaded ");
         this.RunOnUiThread( () =>
                             {  
                                m_Fragment.NotifyDataSetChanged();
                             });
      }
      
      /// <summary>
      /// Called back by the presenter after an item is selected; closes any progress popup first
      /// and opens EditActivity for the item's code.
      /// </summary>
      public void NavigateToItem(ISummaryListItem _SummaryListItem)
      {
         Log.Debug("SummaryListActivity NavigateToItem ");
         DismissProgressDialog();
         Intent intent = new Intent(this, typeof(EditActivity));
         intent.PutExtra("EntityCode", _SummaryListItem.Code);
         
         intent.PutExtra("EntityType", m_EntityType);
         this.StartActivity(intent);
         
      }

      /// <summary>
      /// Safe to call from any thread since dismissal is posted to the UI thread.
      /// </summary>
      public void DismissProgressDialog()
      {
         Log.Debug("SummaryListActivity DismissProgressDialog ");
         RunOnUiThread(ProgressPopupDialog.Dismiss);
      }
      
      public void ShowMessage(string _Message)
      {
         Log.Debug("SummaryListActivity ShowMessage ");
         // The snackbar is anchored to the sort-and-filter layout.
         RunOnUiThread(() => SnackBar.ShowSnackBar(m_SortAndFilterLayout, _Message, (int)ToastLength.Short));
      }

      /// <summary>
      /// An empty EntityCode opens EditActivity for a new item; PreviousEntityType is passed along
      /// as the same entity type.
      /// </summary>
      public void CreateItem()
      {
         Log.Debug("SummaryListActivity CreateItem ");
         Intent intent = new Intent(this, typeof(EditActivity));
         intent.PutExtra("EntityCode", string.Empty);
         intent.PutExtra("EntityType", m_EntityType);
         intent.PutExtra("PreviousEntityType", m_EntityType);
         this.StartActivity(intent);
      }

      public override bool OnCreateOptionsMenu(IMenu _Menu)
      {
         Log.Debug("SummaryListActivity OnCreateOptionsMenu ");
         MenuInflater.Inflate(Resource.Menu.menu_summary_list, _Menu);
         m_FilterItem = _Menu.FindItem(Resource.Id.action_filter);
         return base.OnCreateOptionsMenu(_Menu);
      }

      public override bool OnOptionsItemSelected(IMenuItem _MenuItem)
      {
         Log.Debug($@"{nameof(SummaryListActivity)} {nameof(OnOptionsItemSelected)} ItemId={_MenuItem.ItemId}");
         switch (_MenuItem.ItemId)
         {
            // The toolbar up arrow, enabled in OnCreate, simply finishes this activity.
            case Android.Resource.Id.Home:
               Finish();
               return true;
            case Resource.Id.action_filter:
               FilterPressed();
               return true;
            default:
               return base.OnOptionsItemSelected(_MenuItem);
         }
      }
      
      private void SummaryListAdapter_ItemClick(object _Sender, ISummaryListItem _SummaryListItem)
      {
         Log.Debug($@"{nameof(SummaryListActivity)} {nameof(SummaryListAdapter_ItemClick)} _SummaryListItem.Code={_SummaryListItem?.Code}");
         m_Presenter.SummaryListItemSelected(_SummaryListItem);
      }

      /// <summary>
      /// async void because it is an event handler; the presenter's long-click task is awaited
      /// here.
      /// </summary>
      private async void SummaryListAdapter_ItemLongClick(object _Sender, ISummaryListItem _SummaryListItem)
      {
         Log.Debug($@"{nameof(SummaryListActivity)} {nameof(SummaryListAdapter_ItemLongClick)} _SummaryListItem.Code={_SummaryListItem?.Code}");
         await m_Presenter.SummaryListItemLongClick(_SummaryListItem);
      }


      /// <summary>
      /// Opens the tree picker for a filter field; SelectedCode is empty when the field has no
      /// value, otherwise the field's ItemCode. The picker is started with request code 1.
      /// </summary>
      public void NavigatetoTreePicker(SelectableEntityPresentationField _Field, int _Position)
      {
         Log.Debug("SummaryListActivity NavigatetoTreePicker");
         PelleRelTreePickerActivity.IntentRequestData intentRequestData = new PelleRelTreePickerActivity.IntentRequestData()
                                                                       {
                                                                          FieldType = _Field.FieldId,
                                                                          FieldLabel =_Field.Label,
                                                                          EntityType =  _Field.EntityType,
                                                                          SelectedCode = _Field.Value == null? String.Empty: _Field.ItemCode,
                                                                          Position = _Position,
                                                                          SelectionType = TreeSelectionType.SelectionItem
                                                                       };

         StartActivityForResult(intentRequestData.CreateIntent(this), 1);
      }

      /// <summary>
      /// Each press slides the sort-and-filter panel, then flips FilterOpen and swaps the icon:
      /// closed shows the menu icon, open shows the close icon.
      /// </summary>
      public void FilterPressed()
      {
         Log.Debug("SummaryListActivity FilterPressed");
         m_SortAndFilterFragment.SlideAction();
         if (FilterOpen == true)
         {
            FilterOpen = false;
            m_FilterItem.SetIcon(Resource.Drawable.outline_menu_24);
         }
         else
         {
            FilterOpen = true;
            m_FilterItem.SetIcon(Resource.Drawable.icon_close);
         }
      }

      public override void OnBackPressed()
      {
         Log.Debug("SummaryListActivity OnBackPressed");
         // When the camera fragment is visible, Back only hides the camera and leaves the activity
         // open.
         if (m_GoogleMobileVisionFragment != null && m_GoogleMobileVisionFragment.IsVisible)
         {
            m_GoogleMobileVisionFragment.HideCamera();
         }
         else
         {
            base.OnBackPressed();  
         }
      }

      public void ShowWaitingProgressDialog()
      {
         RunOnUiThread(() => ProgressPopupDialog.Show(this, Labeller.Get(MainMenuLabels.PleaseWait)));
      }
      

      /// <summary>
      /// IsOpen is set to match _HasFocus. With focus the back and search buttons show and the
      /// barcode button is hidden; without focus the reverse. _HasText does not change any
      /// visibility here.
      /// </summary>
      private void SetVisibility(bool _HasFocus, bool _HasText)
      {
         Log.Debug("SummaryListActivity SetVisibility");
         if (IsOpen && !_HasFocus)
         {
            IsOpen = false;
            
         }

         if (!IsOpen && _HasFocus)
         {
            IsOpen = true;
         }
         m_Button_Back.Visibility = _HasFocus ? ViewStates.Visible :  ViewStates.Gone ;
         m_Button_Search.Visibility = _HasFocus ? ViewStates.Visible : ViewStates.Invisible;
         m_Button_Barcode.Visibility = _HasFocus ? ViewStates.Invisible : ViewStates.Visible;
         
      }
      
      public override void OnRequestPermissionsResult(int _RequestCode, string[] _Permissions, [GeneratedEnum] Android.Content.PM.Permission[] _GrantResults)
      {
         Log.Debug("SummaryListActivity OnRequestPermissionsResult");
         // Permission results go both to Xamarin.Essentials and to the camera fragment, when one
         // exists.
         Xamarin.Essentials.Platform.OnRequestPermissionsResult(_RequestCode, _Permissions, _GrantResults);
         m_GoogleMobileVisionFragment?.OnRequestPermissionsResult(_RequestCode, _Permissions, _GrantResults);
      }
      

      protected override void OnResume()
      {
         // The list is refreshed on every resume, including the first one after OnCreate; the null
         // check covers the case where no proxy was created.
         m_SummaryListProxy?.Refresh(false);
         Log.Debug("SummaryListActivity OnResume");
         base.OnResume();
         // The receiver listens for the Zebra DataWedge notification action from resources;
         // OnPause unregisters it, so every OnResume must be matched by an OnPause.
         IntentFilter filter = new IntentFilter(this.Resources.GetString(Resource.String.app_zebraDatawedge_intent_implicit_action_notification));
         this.RegisterReceiver(m_Receiver, filter);
         // The scanner is only claimed when a scanner type is configured; OnPause releases it
         // under the same condition.
         if (m_Receiver.ScannerType != "scannerListener_none")
         {
            m_Receiver.ClaimScanner(this);
         }
      }

      protected override void OnPause()
      {
         Log.Debug("SummaryListActivity OnPause");
         base.OnPause();
         this.UnregisterReceiver(m_Receiver);

         if (m_Receiver.ScannerType != "scannerListener_none")
         {
            m_Receiver.ReleaseScanner(this);
         }
      }

      public void NavigateToRFIDLocate(ISummaryListItem _SummaryListItem)
      {
         // Starts the RFID locate screen with the item's RFID tag and description.
         StartActivity(new BRARENEX.AndroidBase.RFID.LocateTagActivity.IntentRequestData { Tag = _SummaryListItem.RFID, Description = _SummaryListItem.Description }.CreateIntent(this));
      }
   }
}
