/*
 * Base Android screen for picking one item from a tree. It shows the presenter's root fields in a
 * RecyclerView, enables a Select button once a field is selected, and returns the choice to the
 * caller as an Intent result. The caller builds the launching Intent with IntentRequestData, and
 * the Select handler sends IntentResponseData back with Result.Ok. OnCreate reads m_Presenter,
 * m_FieldLabel and m_SelectedCode, so they need values before this OnCreate runs. The presenter
 * reports back through the ITreePickerView methods at the bottom.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using System;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using AndroidX.Core.Content;
using System.Linq;
using MobileBase;
using BRARENEX.MobileBase.TreePicker;
using BRARENEX.AndroidBase.Helpers;

namespace BRARENEX.AndroidBase.TreePicker
{
  /// <summary>
  /// Because orientation and screen-size changes are handled here, rotation does not recreate the
  /// activity, so OnCreate is not rerun and presenter state is kept.
  /// </summary>
  [Activity(Theme = "@style/AppTheme.NoActionBar", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
  public abstract class TreePickerActivity : AppCompatActivity, ITreePickerView
  {
    /// <summary>
    /// Carries the caller's request as intent extras; the key strings in the constructor and in
    /// CreateIntent must stay identical or values are silently lost.
    /// </summary>
    internal class IntentRequestData
    {
      public string JobType { get; set; }
      public string JobCode { get; set; }
      public string EntityAbbr { get; set; }
      public string EntityLabel { get; set; }
      public string SelectedCode { get; set; }
      public TreeSelectionType SelectionType { get; set; }
      public int Position { get; set; }
      public string RelatedItemCode { get; set; }

      public IntentRequestData() { }

      public IntentRequestData(Intent _Intent)
      {
        JobType = _Intent.GetStringExtra("JobType");
        JobCode = _Intent.GetStringExtra("JobCode");
        EntityAbbr = _Intent.GetStringExtra("EntityAbbr");
        EntityLabel = _Intent.GetStringExtra("EntityLabel");
        SelectedCode = _Intent.GetStringExtra("SelectedCode");
        // A missing extra reads as 0 and is cast to whatever TreeSelectionType member has that
        // value.
        SelectionType = (TreeSelectionType)_Intent.GetIntExtra("SelectionType", 0);
        // A missing Position reads as -1, which marks the request as not tied to a row.
        Position = _Intent.GetIntExtra("Position", -1);
        RelatedItemCode = _Intent.GetStringExtra("RelatedItemCode");
      }

      /// <summary>
      /// Builds an explicit Intent that targets the concrete picker subclass TPicker, since the
      /// abstract base cannot be started itself.
      /// </summary>
      public Intent CreateIntent<TPicker>(Context _Context) where TPicker : TreePickerActivity
      {
        Intent intent = new Intent(_Context, typeof(TPicker));
        intent.PutExtra("JobType", JobType);
        intent.PutExtra("JobCode", JobCode);
        intent.PutExtra("EntityAbbr", EntityAbbr);
        intent.PutExtra("EntityLabel", EntityLabel);
        intent.PutExtra("SelectedCode", SelectedCode);
        intent.PutExtra("SelectionType", (int)SelectionType);
        intent.PutExtra("Position", Position);
        intent.PutExtra("RelatedItemCode", RelatedItemCode);
        return intent;
      }
    }

    /// <summary>
    /// The result returned to the caller; the caller reads it back with the Intent constructor,
    /// using the same keys.
    /// </summary>
    internal class IntentResponseData
    {
      public string ItemFieldType { get; set; }
      public string ItemEntityType { get; set; }
      public string SelectedItemCode { get; set; }
      public string SelectedItemDisplayValue { get; set; }
      public int Position { get; set; }

      public IntentResponseData() { }

      public IntentResponseData(Intent _Intent)
      {
        ItemFieldType = _Intent.GetStringExtra("ItemFieldType");
        ItemEntityType = _Intent.GetStringExtra("ItemEntityType");
        SelectedItemCode = _Intent.GetStringExtra("SelectedItemCode");
        SelectedItemDisplayValue = _Intent.GetStringExtra("SelectedItemDisplayValue");
        Position = _Intent.GetIntExtra("Position", -1);
      }

      /// <summary>
      /// The Intent has no target component because it is only used as result data for SetResult.
      /// </summary>
      public Intent CreateIntent()
      {
        Intent intent = new Intent();
        intent.PutExtra("ItemFieldType", ItemFieldType);
        intent.PutExtra("ItemEntityType", ItemEntityType);
        intent.PutExtra("SelectedItemCode", SelectedItemCode);
        intent.PutExtra("SelectedItemDisplayValue", SelectedItemDisplayValue);
        intent.PutExtra("Position", Position);
        return intent;
      }
    }

    /// <summary>
    /// Copied unchanged into the response's Position, so the caller can tell which of its rows the
    /// result belongs to.
    /// </summary>
    protected int m_Position;
    protected string m_SelectedCode = null;
    protected string m_FieldLabel = null;
    protected TreeSelectionType m_SelectionType;
    string m_RelatedItemCode = null;
    protected bool m_MultiSelect = false;
    protected TreePickerPresenter m_Presenter = null;
    protected TreePickerAdapter m_TreeViewAdapter = null;
    protected RecyclerView m_RecyclerView = null;
    LinearLayoutManager m_LayoutManager = null;
    Button m_ButtonSelect = null;
    protected string m_EntityType { get; set; }

    protected override void OnCreate(Bundle _SavedInstanceState)
    {
      base.OnCreate(_SavedInstanceState);

      SetContentView(Resource.Layout.activity_tree_picker);

      AndroidX.AppCompat.Widget.Toolbar toolbar = FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);
      SetSupportActionBar(toolbar);
      SupportActionBar.SetHomeButtonEnabled(true);
      SupportActionBar.SetDisplayHomeAsUpEnabled(true);
      // With no label set, the title is just "Select ".
      SupportActionBar.Title = "Select " + m_FieldLabel;

      RelativeLayout relativeLayout = FindViewById<RelativeLayout>(Resource.Id.relative_layout);
      relativeLayout.ContentDescription = ElementIdentifiers.TreePicker.ScreenTreePicker;

      m_ButtonSelect = FindViewById<Button>(Resource.Id.button_select);
      m_ButtonSelect.ContentDescription = ElementIdentifiers.TreePicker.ButtonSelect;
      // Stays disabled until NotifySelectionChanged reports a non-null field, and the click
      // handler below depends on that, since it dereferences SelectedTreePickerField.
      m_ButtonSelect.Enabled = false;
      m_ButtonSelect.Click += delegate
      {
        TreePickerActivity.IntentResponseData response = new TreePickerActivity.IntentResponseData
        {
          ItemFieldType = m_Presenter.SelectedTreePickerField.Entity.EntityTypeAbbr,
          ItemEntityType = m_EntityType,
          SelectedItemCode = m_Presenter.SelectedTreePickerField.Code,
          SelectedItemDisplayValue = m_Presenter.SelectedTreePickerField.DisplayName,
          Position = m_Position
        };
        SetResult(Result.Ok, response.CreateIntent());
        Finish();
      };

      // The preselection happens before the adapter and the scroll logic below, so they already
      // see the selected field.
      if (!string.IsNullOrEmpty(m_SelectedCode))
      {
        m_Presenter.SelectEntity(m_SelectedCode);
      }

      if (m_Presenter == null)
      {
        Console.WriteLine("TreePickerActivity OnCreate Setup the recycler view Error: m_Presenter is null ");
      }

      m_TreeViewAdapter = new TreePickerAdapter(m_Presenter.RootTreePickerFields);

      m_LayoutManager = new LinearLayoutManager(this);

      m_RecyclerView = FindViewById<RecyclerView>(Resource.Id.recycler_view);
      m_RecyclerView.ContentDescription = ElementIdentifiers.TreePicker.ListTreePicker;
      m_RecyclerView.SetAdapter(m_TreeViewAdapter);
      m_RecyclerView.SetLayoutManager(m_LayoutManager);

      // Scrolling only looks at the root level: if the selected field is a root item, it is
      // scrolled to the top and the method returns. Otherwise the first open root folder is shown
      // instead.
      if (m_Presenter.SelectedTreePickerField != null)
      {
        int index = m_Presenter.RootTreePickerFields.IndexOf(m_Presenter.SelectedTreePickerField);
        if (index >= 0)
        {
          m_LayoutManager.ScrollToPositionWithOffset(index, 0);
          return;
        }

        //Check if there is an open folder on this level, if there is scroll to that location
        TreePickerField field = m_Presenter.RootTreePickerFields.FirstOrDefault(f => f.IsOpen);
        if (field != null)
        {
          int openIndex = m_Presenter.RootTreePickerFields.IndexOf(field);
          if (openIndex >= 0)
          {
            m_LayoutManager.ScrollToPositionWithOffset(openIndex, 0);
          }
        }
      }
    }

    /// <summary>
    /// Subclasses supply navigation to an add screen; this overload passes a code that is offered
    /// as the new item's parent.
    /// </summary>
    public abstract void NavigateToEntityAdd(string _SuggestedParentCode);

    public abstract void NavigateToEntityAdd();

    public override bool OnOptionsItemSelected(IMenuItem _MenuItem)
    {
      // The toolbar Up arrow cancels the picker and sends no result data, so the caller gets
      // Result.Canceled with a null Intent.
      if (_MenuItem.ItemId == Android.Resource.Id.Home)
      {
        SetResult(Result.Canceled);
        Finish();
        return true;
      }
      return base.OnOptionsItemSelected(_MenuItem);
    }

    /// <summary>
    /// Called by the presenter. A null selection disables Select again, so Select can never fire
    /// without a field.
    /// </summary>
    public void NotifySelectionChanged(TreePickerField _SelectedEntity)
    {
      m_ButtonSelect.Enabled = _SelectedEntity != null;
    }

    public void NotifyOpenChanged(TreePickerField _Folder)
    {
    }

    /// <summary>
    /// The null-conditional guards against the presenter notifying before OnCreate has created the
    /// adapter.
    /// </summary>
    public virtual void NotifyDataSetChanged()
    {
      m_TreeViewAdapter?.NotifyDataSetChanged();
    }

    /// <summary>
    /// Marshals to the UI thread so the presenter may call it from any thread. The IsShowing check
    /// keeps repeated calls from stacking dialogs.
    /// </summary>
    void ITreePickerView.NotifyShowWaitingProgressDialog()
    {
      this.RunOnUiThread(() =>
      {
        if (BRARENEX.AndroidBase.Helpers.ProgressPopupDialog.IsShowing == false)
          BRARENEX.AndroidBase.Helpers.ProgressPopupDialog.Show(this, "Please wait..");
      });
    }

    /// <summary>
    /// Dismisses only when a dialog is showing, so extra dismiss calls do nothing.
    /// </summary>
    void ITreePickerView.NotifyDismissProgressDialog()
    {
      this.RunOnUiThread(() =>
      {
        if (BRARENEX.AndroidBase.Helpers.ProgressPopupDialog.IsShowing == true)
          BRARENEX.AndroidBase.Helpers.ProgressPopupDialog.Dismiss();
      });
    }
  }
}
