/*
 * Shows a screen for finding one RFID tag by signal strength. The tag id and description arrive as
 * intent extras and go to an RfidTagLocatorPresenter, which calls back through
 * IRfidLocatorTagView. Connection changes, scanning changes and proximity readings come back
 * through that interface. Each reading resizes three weighted segments of a bar. Callbacks may
 * arrive off the UI thread, so most of them marshal through RunOnUiThread before touching views.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using Android.Widget;
using MobileBase;
using Android.Runtime;
using Android.Bluetooth;
using AndroidX.RecyclerView.Widget;
using AndroidX.Core.Content;
using Android.Graphics;
using BRARENEX.MobileBase.RFID;
using BRARENEX.AndroidBase.Helpers;

namespace BRARENEX.AndroidBase.RFID
{
  /// <summary>
  /// Portrait is fixed and rotation and size changes are declared as handled, so the activity is
  /// not recreated and its presenter is kept.
  /// </summary>
  [Activity(Theme = "@style/AppTheme.NoActionBar", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
  public class LocateTagActivity : AppCompatActivity, IRfidLocatorTagView
  {
    /// <summary>
    /// These extra keys are used both to write the intent and to read it back, so both sides must
    /// use the same constants.
    /// </summary>
    public const string c_TagId = "TagId";
    public const string c_TagDescription = "TagDescription";
    /// <summary>
    /// Only Tag and Description travel in the intent, so on the receiving side MultiSelect always
    /// keeps its default of true.
    /// </summary>
    public class IntentRequestData
    {
      public string Tag { get; set; } = "";
      public string Description { get; set; } = "";
      public bool MultiSelect { get; set; } = true;
      public IntentRequestData() { }
      /// <summary>
      /// GetStringExtra returns null for a missing extra, so the "" defaults are replaced by null
      /// when the launching intent lacks a key.
      /// </summary>
      public IntentRequestData(Intent _Intent)
      {
        Tag = _Intent.GetStringExtra(c_TagId);
        Description = _Intent.GetStringExtra(c_TagDescription);
      }
      /// <summary>
      /// The intent targets LocateTagActivity with both extras set, so the constructor that takes
      /// an Intent can read them back.
      /// </summary>
      public Intent CreateIntent(Context _Context)
      {
        Intent intent = new Intent(_Context, typeof(LocateTagActivity));
        intent.PutExtra(c_TagId, Tag);
        intent.PutExtra(c_TagDescription, Description);
        return intent;
      }
    }

    /// <summary>
    /// This field is created in OnCreate and is used by OnResume and the reconnect button, so
    /// neither may run before OnCreate.
    /// </summary>
    private RfidTagLocatorPresenter m_Presenter = null;
    private string m_RfidTagId = null;

    private string m_RfidDescription = null;

    private TextView m_TrackedTag = null;
    private TextView m_TrackedAssetDescription = null;
    private TextView m_TagStatus = null;
    private TextView m_TagRange = null;
    /// <summary>
    /// The strength, max-strength and background views share one LinearLayout, and their weights
    /// are meant to add up to 100.
    /// </summary>
    private View m_Strength = null;
    private View m_MaxStrength = null;
    private View m_Background = null;
    private Button m_ButtonDone = null;

    /// <summary>
    /// The reconnect button is shown only while the device is disconnected and is hidden again once
    /// it connects.
    /// </summary>
    protected ImageButton m_ButtonReconnect = null;

    protected override void OnCreate(Bundle _SavedInstanceState)
    {
      base.OnCreate(_SavedInstanceState);

      SetContentView(Resource.Layout.activity_locate_tag);

      //Get the data passed in from the previous screen
      IntentRequestData data = new IntentRequestData(Intent);
      m_RfidTagId = data.Tag;
      m_RfidDescription = data.Description;

      // The presenter gets this view, a BasicRfidTagConverter and the raw tag id, and its
      // TagAttributes drive the tag text at the end of OnCreate.
      m_Presenter = new RfidTagLocatorPresenter(this, new BasicRfidTagConverter(), m_RfidTagId);

      AndroidX.AppCompat.Widget.Toolbar toolbar = FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);
      SetSupportActionBar(toolbar);
      SupportActionBar.SetHomeButtonEnabled(true);
      SupportActionBar.SetDisplayHomeAsUpEnabled(true);
      SupportActionBar.Title = "Locate Tag";

      m_TrackedTag = FindViewById<TextView>(Resource.Id.text_tag_id);
      m_TrackedTag.Text = "Tag: " + m_RfidTagId;

      m_TrackedAssetDescription = FindViewById<TextView>(Resource.Id.text_tag_description);
      m_TrackedAssetDescription.Text = "Description: " + data.Description;
      // When the description is null or empty its row is removed from the layout, not just left
      // blank.
      m_TrackedAssetDescription.Visibility = string.IsNullOrEmpty(data.Description) ? ViewStates.Gone : ViewStates.Visible;

      m_TagStatus = FindViewById<TextView>(Resource.Id.text_status);
      m_TagStatus.Text = RfidTagLocatorPresenter.c_Ready;

      m_TagRange = FindViewById<TextView>(Resource.Id.text_rangeText);
      m_TagRange.Text = "";

      m_Strength = FindViewById<View>(Resource.Id.tracker_bar_strength);
      m_MaxStrength = FindViewById<View>(Resource.Id.tracker_bar_max_strength);
      m_Background = FindViewById<View>(Resource.Id.tracker_bar_background);

      m_ButtonDone = FindViewById<Button>(Resource.Id.button_Done);
      m_ButtonDone.Click += OnButtonDonePressed;

      // Reconnection
      m_ButtonReconnect = FindViewById<ImageButton>(Resource.Id.button_reconnect);
      m_ButtonReconnect.Click += M_ButtonReconnect_Click;

      // Until the first reading arrives, the bar is set to weights 0, 0 and 100, so it shows only
      // background.
      LinearLayout.LayoutParams strengthParams = m_Strength.LayoutParameters as LinearLayout.LayoutParams;
      strengthParams.Weight = 0;
      m_Strength.LayoutParameters = strengthParams;

      LinearLayout.LayoutParams maxStrengthParams = m_MaxStrength.LayoutParameters as LinearLayout.LayoutParams;
      maxStrengthParams.Weight = 0;
      m_MaxStrength.LayoutParameters = maxStrengthParams;

      LinearLayout.LayoutParams backgroundParams = m_Background.LayoutParameters as LinearLayout.LayoutParams;
      backgroundParams.Weight = 100;
      m_Background.LayoutParameters = backgroundParams;

      // This replaces the raw "Tag: ..." text with the presenter's display form, and the text
      // becomes null if TagAttributes is null.
      m_TrackedTag.Text = m_Presenter.TagAttributes?.TagDisplay;
    }

    /// <summary>
    /// The status text changes before the connect attempt starts, so the user gets feedback even if
    /// the attempt is slow.
    /// </summary>
    private void M_ButtonReconnect_Click(object _Sender, EventArgs _E)
    {
      m_TagStatus.Text = RfidTagLocatorPresenter.c_TryingToConnect;
      m_Presenter.ActionAttemptToConnectDevice();
    }

    /// <summary>
    /// The presenter registers as the RFID listener again on every resume, before the base class
    /// resumes.
    /// </summary>
    protected override void OnResume()
    {
      m_Presenter.SetAsRfidListener();
      base.OnResume();
    }

    /// <summary>
    /// Up/Home closes the activity, but the item still goes on to the base handler.
    /// </summary>
    public override bool OnOptionsItemSelected(IMenuItem _MenuItem)
    {
      if (_MenuItem.ItemId == Android.Resource.Id.Home)
      {
        this.Finish();
      }
      return base.OnOptionsItemSelected(_MenuItem);
    }

    /// <summary>
    /// Done behaves like the back key, so no result is set here.
    /// </summary>
    public void OnButtonDonePressed(object _Sender, EventArgs _EventArgs)
    {
      this.OnBackPressed();
    }

    /// <summary>
    /// Only Connected and Disconnected change the UI, and any other status leaves the button and
    /// the text as they are.
    /// </summary>
    void IRfidLocatorTagView.NotifyConnectionChanged(ConnectionStatus _Status)
    {
      this.RunOnUiThread(() =>
      {
        if (_Status == ConnectionStatus.Connected)
        {
          m_ButtonReconnect.Visibility = ViewStates.Gone;
          m_TagStatus.Text = RfidTagLocatorPresenter.c_ReadyToScan;
        }
        else if (_Status == ConnectionStatus.Disconnected)
        {
          m_ButtonReconnect.Visibility = ViewStates.Visible;
          m_TagStatus.Text = RfidTagLocatorPresenter.c_Disconnected;
        }
      });
    }

    /// <summary>
    /// The text switches between locating and ready, and it replaces any connection message shown
    /// before.
    /// </summary>
    void IRfidLocatorTagView.NotifyScanningStatusChanged(bool _Scanning)
    {
      this.RunOnUiThread(() =>
      {
        m_TagStatus.Text = _Scanning ? RfidTagLocatorPresenter.c_Locating : RfidTagLocatorPresenter.c_Ready;
      });
    }

    /// <summary>
    /// The tag line now shows the raw values. For example, with _Percent 30 and _MaxPercent 70 the
    /// weights are 30, 40 and 30, so the bar shows current strength, then the peak reached so far,
    /// then the rest.
    /// </summary>
    void IRfidLocatorTagView.ProximityPercentReceived(int _Percent, int _MaxPercent)
    {
      this.RunOnUiThread(() =>
      {
        m_TrackedTag.Text = string.Format("Received: {0} / Max: {1}", _Percent, _MaxPercent);

        LinearLayout.LayoutParams strengthParams = m_Strength.LayoutParameters as LinearLayout.LayoutParams;
        strengthParams.Weight = _Percent;
        m_Strength.LayoutParameters = strengthParams;

        LinearLayout.LayoutParams maxStrengthParams = m_MaxStrength.LayoutParameters as LinearLayout.LayoutParams;
        // This segment fills the gap between the current reading and the peak, so it stays
        // non-negative only while _Percent does not exceed _MaxPercent.
        maxStrengthParams.Weight = _MaxPercent - _Percent;
        m_MaxStrength.LayoutParameters = maxStrengthParams;

        LinearLayout.LayoutParams backgroundParams = m_Background.LayoutParameters as LinearLayout.LayoutParams;
        // The background takes whatever the peak leaves of 100, which keeps the bar's total width
        // fixed.
        backgroundParams.Weight = 100 - _MaxPercent;
        m_Background.LayoutParameters = backgroundParams;

        // A reading of 0 shows "--" instead of "0%".
        m_TagRange.Text = _Percent == 0 ? "--" : _Percent.ToString() + "%";
      });
    }

		/// <summary>
		/// The snackbar is anchored on the bar background view, which is always in the layout.
		/// </summary>
		public void NotifyErrorOccurred(string _Error)
		{
      BRARENEX.AndroidBase.Helpers.SnackBar.ShowSnackBar(m_Background, _Error, (int)ToastLength.Short);
		}
	}
}
