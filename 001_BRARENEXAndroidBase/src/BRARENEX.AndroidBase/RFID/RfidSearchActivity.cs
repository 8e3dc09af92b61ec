/*
 * Runs a screen that lists an RFID reader's inventory and lets the user pick tags from it. The
 * activity is the IRfidInventoryView of an RfidInventoryPresenter: the presenter reports
 * connection, scanning, battery, tag and error changes through the interface methods, which post
 * their view updates to the UI thread. RfidTagAdapter pulls the presenter's FilteredRfidTags
 * whenever the list is counted. A tap goes through TagTapped, which applies the single or multiple
 * selection rule. The Select button asks for a disconnect and returns the presenter's
 * SelectedTagIds. Callers build the launch intent with IntentRequestData and read the result from
 * the Tags and Tag extras.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.RecyclerView.Widget;
using Google.Android.Material.Chip;
using MobileBase;
using BRARENEX.MobileBase;
using BRARENEX.MobileBase.RFID;
using BRARENEX.AndroidBase.Helpers;

namespace BRARENEX.AndroidBase.RFID
{
  /// <summary>
  /// Lists the tags the RFID reader reads; tapping a tag selects it, long pressing it reports it,
  /// Select returns the selected tags (extras "Tags" and "Tag").
  /// </summary>
  [Activity(Theme = "@style/AppTheme.NoActionBar", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
  public class RfidSearchActivity : AppCompatActivity, IRfidInventoryView
  {
    /// <summary>
    /// Extra keys: the first three belong to the launch intent, Tags and Tag to the result intent.
    /// </summary>
    public const string c_Caption = "Caption";
    public const string c_RfidTag = "RfidTag";
    public const string c_SelectionType = "SelectionType";
    public const string c_Tags = "Tags";
    public const string c_Tag = "Tag";

    /// <summary>
    /// Carries the launch extras both ways: CreateIntent writes them, and the Intent constructor
    /// reads them back in OnCreate.
    /// </summary>
    public class IntentRequestData
    {
      public string Caption { get; set; } = "";
      public string RfidTag { get; set; } = "";
      public ListSelectionType SelectionType { get; set; } = ListSelectionType.single;
      public IntentRequestData() { }
      public IntentRequestData(Intent _Intent)
      {
        Caption = _Intent.GetStringExtra(c_Caption);
        RfidTag = _Intent.GetStringExtra(c_RfidTag);
        // A missing SelectionType extra reads as 0, which is then cast to ListSelectionType.
        // Missing string extras come back null and replace the empty-string defaults.
        SelectionType = (ListSelectionType)_Intent.GetIntExtra(c_SelectionType, 0);
      }
      public Intent CreateIntent(Context _Context)
      {
        Intent intent = new Intent(_Context, typeof(RfidSearchActivity));
        intent.PutExtra(c_Caption, Caption);
        intent.PutExtra(c_RfidTag, RfidTag);
        intent.PutExtra(c_SelectionType, (int)SelectionType);
        return intent;
      }
    }

    protected RfidInventoryPresenter m_Presenter = null;
    protected RecyclerView m_RecyclerView = null;
    protected ChipGroup m_ChipGroup = null;
    protected Button m_ButtonSelect = null;
    protected ImageButton m_ButtonReconnect = null;
    protected TextView m_TextStatus = null;

    private ListSelectionType m_SelectionType;
    private RfidTagAdapter m_Adapter = null;

    /// <summary>
    /// The presenter is created before RfidTagAdapter is set on the list, because the adapter's
    /// ItemCount reads m_Presenter.FilteredRfidTags. The activity registers itself as listener
    /// before asking the presenter to connect.
    /// </summary>
    protected override void OnCreate(Bundle _SavedInstanceState)
    {
      base.OnCreate(_SavedInstanceState);

      SetContentView(Resource.Layout.activity_rfid_search);

      IntentRequestData data = new IntentRequestData(Intent);
      m_SelectionType = data.SelectionType;

      AndroidX.AppCompat.Widget.Toolbar toolbar = FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);
      SetSupportActionBar(toolbar);
      SupportActionBar.SetHomeButtonEnabled(true);
      SupportActionBar.SetDisplayHomeAsUpEnabled(true);
      SupportActionBar.Title = data.Caption;

      m_TextStatus = FindViewById<TextView>(Resource.Id.text_status);
      // Placeholder text until NotifyConnectionChanged replaces it.
      m_TextStatus.Text = RfidInventoryPresenter.c_TryingToConnect;
      m_ChipGroup = FindViewById<ChipGroup>(Resource.Id.chipGroup);
      m_ButtonSelect = FindViewById<Button>(Resource.Id.button_select);
      m_ButtonSelect.Click += ButtonSelect_Click;
      m_ButtonReconnect = FindViewById<ImageButton>(Resource.Id.button_reconnect);
      m_RecyclerView = FindViewById<RecyclerView>(Resource.Id.recycler_view);
      m_RecyclerView.ContentDescription = global::MobileBase.ElementIdentifiers.RfidSearch.ListRfidSearch;

      CreatePresenter(Intent);

      m_Adapter = new RfidTagAdapter(this);
      m_RecyclerView.SetLayoutManager(new LinearLayoutManager(this));
      m_RecyclerView.SetAdapter(m_Adapter);

      m_Presenter.SetAsRfidListener();
      m_Presenter.ActionAttemptToConnectDevice();
    }

    /// <summary>
    /// Creates the presenter of the tags.
    /// </summary>
    protected virtual void CreatePresenter(Intent _Intent)
    {
      // The clear-on-trigger option comes from AppCommonSettings. Subclasses may override
      // CreatePresenter, but m_Presenter must be set when it returns, since OnCreate uses it right
      // after.
      m_Presenter = new RfidInventoryPresenter(this, new BasicRfidTagConverter(), new AppCommonSettings().RfidClearOnTriggerPress, false, 0);
    }

    protected override void OnResume()
    {
      // Registers again as listener each time the activity resumes.
      m_Presenter.SetAsRfidListener();
      base.OnResume();
    }

    public override bool OnOptionsItemSelected(IMenuItem _MenuItem)
    {
      if (_MenuItem.ItemId == Android.Resource.Id.Home)
      {
        // The toolbar back arrow closes the screen without setting a result, so the caller
        // receives Canceled.
        this.Finish();
      }
      return base.OnOptionsItemSelected(_MenuItem);
    }

    private void ButtonSelect_Click(object _Sender, EventArgs _E)
    {
      m_Presenter.ActionAttemptToDisconnectDevice();
      // Result is Ok only when at least one tag is selected; the tag intent is attached in both
      // cases.
      SetResult(m_Presenter.SelectedTagIds.Count > 0 ? Result.Ok : Result.Canceled, GetResult());
      Finish();
    }

    /// <summary>
    /// The result: the selected tag IDs.
    /// </summary>
    protected Intent GetResult()
    {
      List<string> tags = m_Presenter.SelectedTagIds;
      Intent intent = new Intent();
      intent.PutStringArrayListExtra(c_Tags, tags);
      // Tag holds the first selected ID, or null when nothing is selected.
      intent.PutExtra(c_Tag, tags.FirstOrDefault());
      return intent;
    }

    private void TagTapped(RfidTagViewModel _Tag)
    {
      // The tapped tag's current state is read before the single-mode clearing call, so the toggle
      // does not depend on what that call does to this tag.
      bool selected = !_Tag.Selected;
      if (m_SelectionType == ListSelectionType.single)
      {
        // In single mode the other visible tags are cleared first, so at most this one stays
        // selected.
        m_Presenter.ActionChangeSelectionToAllVisible(false);
      }
      // A tag whose Attributes mark it unselectable always ends up unselected. Null Attributes
      // give null, which differs from unselectable, so they do not block selection.
      _Tag.Selected = selected && _Tag.Attributes?.Selection != Selection.unselectable;
      _Tag.OnTagSelected();
      // A full rebind is used because single-mode clearing can change rows other than the tapped
      // one.
      m_Adapter.NotifyDataSetChanged();
    }

    #region IRfidInventoryView
    public void NotifyConnectionChanged(ConnectionStatus _Status)
    {
      // Presenter callbacks may run off the UI thread, so each view update is posted through
      // RunOnUiThread.
      this.RunOnUiThread(() =>
      {
        // The reconnect button is visible for every status except Connected.
        m_ButtonReconnect.Visibility = _Status == ConnectionStatus.Connected ? ViewStates.Gone : ViewStates.Visible;
        switch (_Status)
        {
          case ConnectionStatus.Connected:
            m_TextStatus.Text = RfidInventoryPresenter.c_ReadyToScan;
            break;
          case ConnectionStatus.Connecting:
            m_TextStatus.Text = RfidInventoryPresenter.c_Connecting;
            break;
          case ConnectionStatus.Disconnecting:
            m_TextStatus.Text = RfidInventoryPresenter.c_Disconnecting;
            break;
          default:
            m_TextStatus.Text = RfidInventoryPresenter.c_Disconnected;
            break;
        }
      });
    }

    public void NotifyScanningStatusChanged(bool _Scanning)
    {
      this.RunOnUiThread(() =>
      {
        // When scanning stops, the status shows the presenter's expected, found, remaining and
        // total texts on four lines.
        m_TextStatus.Text = _Scanning ? RfidInventoryPresenter.c_Scanning : string.Join("\n", m_Presenter.ExpectedDisplayText,
          m_Presenter.FoundDisplayText, m_Presenter.RemainingDisplayText, m_Presenter.TotalDisplayText);
        m_Adapter.NotifyDataSetChanged();
      });
    }

    public void NotifyBatteryStatusChanged(float _Power)
    {
      // Example: a power of 87.5 gives the subtitle "Battery: 87.5%", formatted with the current
      // culture.
      this.RunOnUiThread(() => { SupportActionBar.Subtitle = string.Format("Battery: {0}%", _Power); });
    }

    public void NotifyTagReceived(RfidTagViewModel _Tag)
    {
      // Rebinding the whole list makes ItemCount re-read and re-sort the presenter's filtered
      // tags, which brings in the new one.
      this.RunOnUiThread(() => { m_Adapter.NotifyDataSetChanged(); });
    }

    public void NavigateToTagLocator(string _TagId)
    {
      Intent intent = new Intent(this, typeof(LocateTagActivity));
      intent.PutExtra(LocateTagActivity.c_TagId, _TagId);
      StartActivity(intent);
    }

    public void NotifyErrorOccurred(string _Error)
    {
      this.RunOnUiThread(() => { Toast.MakeText(this, _Error, ToastLength.Short).Show(); });
    }

    public Task<bool> NotifyShowDialogAsync(string _DialogTitle, string _DialogMessage, string _DialogPositiveButtonLabel, string _DialogNegativeButtonLabel, IconType _IconType)
    {
      // No check box is requested; the returned task gives true only when the positive button is
      // pressed.
      return DisplayCustomDialog.Show(this, _DialogTitle, _DialogMessage, _DialogPositiveButtonLabel, _DialogNegativeButtonLabel, _IconType);
    }

    /// <summary>
    /// Does nothing here; subclasses can override it.
    /// </summary>
    public virtual void NavigateToCreateEntity(RfidTagViewModel _Tag)
    {
    }
    #endregion

    /// <summary>
    /// The colour of a tag: blue when its entity is unknown; green (red) when in (out of) scope and not audited;
    /// grey (purple) when in (out of) scope and audited in the current audit period.
    /// </summary>
    public static Color TagColor(TagAttributes _Attributes)
    {
      // Null attributes count as Unknown. Any MatchType other than Unknown and InScope reaches the
      // last line, which gives purple (128, 0, 128) when audited and red otherwise.
      if (_Attributes == null || _Attributes.MatchType == MatchType.Unknown)
      {
        return Color.Blue;
      }
      if (_Attributes.MatchType == MatchType.InScope)
      {
        return _Attributes.Audited ? Color.Gray : Color.Green;
      }
      return _Attributes.Audited ? Color.Rgb(128, 0, 128) : Color.Red;
    }

    /// <summary>
    /// One row per tag shown: its display text, marked when selected; a tap selects, a long press reports the tag.
    /// </summary>
    private class RfidTagAdapter : RecyclerView.Adapter
    {
      private readonly RfidSearchActivity m_Activity;
      private List<RfidTagViewModel> m_Tags = new List<RfidTagViewModel>();

      public RfidTagAdapter(RfidSearchActivity _Activity)
      {
        m_Activity = _Activity;
      }

      public override int ItemCount
      {
        get
        {
          // Each count query rebuilds the snapshot, sorted by FirstSeen. OnBindViewHolder and the
          // click handlers index into this copy, so they rely on RecyclerView reading ItemCount
          // after every notify call.
          m_Tags = m_Activity.m_Presenter.FilteredRfidTags.OrderBy(t => t.FirstSeen).ToList();
          return m_Tags.Count;
        }
      }

      public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup _Parent, int _ViewType)
      {
        var holder = new RfidTagViewHolder(new TextView(_Parent.Context) { Clickable = true });
        // AdapterPosition is read when the click happens, not when the holder is created, so a
        // recycled row acts on the tag it currently shows.
        holder.ItemView.Click += (_Sender, _E) => m_Activity.TagTapped(m_Tags[holder.AdapterPosition]);
        holder.ItemView.LongClick += (_Sender, _E) => m_Tags[holder.AdapterPosition].OnTagLongPressed();
        return holder;
      }

      public override void OnBindViewHolder(RecyclerView.ViewHolder _Holder, int _Position)
      {
        RfidTagViewModel tag = m_Tags[_Position];
        TextView text = (TextView)_Holder.ItemView;
        // Falls back to the hex ID when the tag has no attributes or its TagDisplay is null.
        text.Text = (tag.Selected ? "[x] " : "[ ] ") + (tag.Attributes?.TagDisplay ?? tag.TagIdHex);
        text.Selected = tag.Selected;
        text.SetTextColor(TagColor(tag.Attributes));
      }

      private class RfidTagViewHolder : RecyclerView.ViewHolder
      {
        public RfidTagViewHolder(View _ItemView) : base(_ItemView)
        {
        }
      }
    }
  }
}
