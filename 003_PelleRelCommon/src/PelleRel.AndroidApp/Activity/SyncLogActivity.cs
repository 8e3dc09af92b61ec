/*
 * Shows the offline sync log: two counters for pending and failed records, a clear-log button and
 * a list of log entries. The presenter is created with this activity as its ISyncLogView and
 * supplies every value shown. Control then runs both ways. Taps on rows and on the clear button go
 * to the presenter. The presenter calls back into RefreshSyncLogList, ShowSnackBar,
 * ShowSyncLogErrorsDialog and NavigateToEdit to update the screen or open an edit screen for an
 * entry.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using PelleRel.AndroidApp.Helpers;
using PelleRel.Common.CustomArgs;
using PelleRel.Common.Diagnostics;
using PelleRel.Common.LocalModel;
using PelleRel.AndroidApp.Adapters;
using PelleRel.Common.Interfaces;
using PelleRel.Common.Presentation;
using PelleRel.Common.Views;
using AndroidX.AppCompat.App;
using BRARENEX.AndroidBase.Helpers;
using static GalmeVio.G;
using System.Threading.Tasks;

namespace PelleRel.AndroidApp.Activity
{
	[Activity(
		Label = "",
		Theme = "@style/AppTheme.NoActionBar",
		ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait,
		ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.KeyboardHidden | Android.Content.PM.ConfigChanges.ScreenSize)]

	public class SyncLogActivity : AppCompatActivity, ISyncLogView
    {
		private SyncLogPresenter m_Presenter;
		private SyncLogAdapter m_Adapter;
		private RecyclerView m_RecyclerView;
		private RecyclerView.LayoutManager m_LayoutManager;
		private Button m_ClearItemsButton;
		private TextView m_SyncedItemsTextView;
		private TextView m_SyncedItemsFailedTextView;
		private TextView m_SyncedItemsTextTextView;
        private TextView m_SyncedItemsFailedTextTextView;
        private TextView m_Toolbar_Title;

        protected override void OnCreate(Bundle _SavedInstanceState)
		{
			base.OnCreate(_SavedInstanceState);

			Log.Debug("SyncLogActivity OnCreate");

			SetContentView(Resource.Layout.activity_synclog);

			// The presenter has to exist before any view is filled, because the counters, the
			// button caption and the adapter's list below all read from it.
			m_Presenter = new SyncLogPresenter(this);

			var toolbar = FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);
			SetSupportActionBar(toolbar);

			SupportActionBar.SetDisplayHomeAsUpEnabled(true);
			m_Toolbar_Title = FindViewById<TextView>(Resource.Id.toolbar_title);
			m_Toolbar_Title.Text = GetString(Resource.String.sync_log);

			m_SyncedItemsTextView = FindViewById<TextView>(Resource.Id.activity_synclog_syncitemstextview);
			// Both counters are read only once, here. RefreshSyncLogList swaps the list but leaves
			// these numbers as they are.
			m_SyncedItemsTextView.Text = m_Presenter.OfflinePendingSyncRecordCount.ToString();

			m_SyncedItemsFailedTextView = FindViewById<TextView>(Resource.Id.activity_synclog_synclogitemsfailedtextview);
			m_SyncedItemsFailedTextView.Text = m_Presenter.OfflineFailedSyncRecordCount.ToString();

			m_SyncedItemsTextTextView = FindViewById<TextView>(Resource.Id.activity_synclog_syncitemstexttextview);
			m_SyncedItemsFailedTextTextView = FindViewById<TextView>(Resource.Id.activity_synclog_synclogitemsfailedtexttextview);

			m_ClearItemsButton = FindViewById<Button>(Resource.Id.activity_synclog_deletesynclogbutton);
			m_ClearItemsButton.Text  = m_Presenter.GetClearLogButtonCaption();

			m_ClearItemsButton.Click += ClearItemsButtonClick;

			m_RecyclerView = FindViewById<RecyclerView>(Resource.Id.activity_synclog_detailcontainer);
			m_LayoutManager = new LinearLayoutManager(this);
			m_RecyclerView.SetLayoutManager(m_LayoutManager);

			// The adapter starts with the presenter's current list. RefreshSyncLogList later
			// replaces that list on this same adapter instance.
			m_Adapter = new SyncLogAdapter(m_Presenter.ActionGetSyncList(), this);
			m_Adapter.ItemClick += Adapter_ItemClick;
			m_Adapter.ItemLongClick += Adapter_ItemLongClick;
			m_RecyclerView.SetAdapter(m_Adapter);
		}

		/// <summary>
		/// Returns the result of the awaited custom dialog, which reflects the user's choice
		/// between the positive and negative buttons. The error icon is used on every call.
		/// </summary>
		public async Task<bool> ShowSyncLogErrorsDialog(string _DialogTitle, string _DialogMessage, 
			string _DialogPositiveButtonLabel, string _DialogNegativeButtonLabel)
		{
			Log.Debug("SyncLogPresenter ShowSyncLogErrorsDialog ");

			var response = await DisplayCustomDialog.Show(this, _DialogTitle, _DialogMessage, 
				_DialogPositiveButtonLabel, _DialogNegativeButtonLabel, MobileBase.IconType.notifyerror);
			return response;
		}

		private void Adapter_ItemLongClick(object _Sender, EntityUpdate _E)
		{
			Log.Debug("SyncLogActivity Adapter_ItemLongClick not supported May 2020");
		}

		private void ClearItemsButtonClick(object _Sender, System.EventArgs _EventArgs)
		{
			Log.Debug("SyncLogActivity ClearItemsButtonClick");

			// ActionDeleteSyncLog runs first, and its result chooses the snackbar text, which is
			// anchored to the clear button.
			RunOnUiThread(() =>
			{
				SnackBar.ShowSnackBar(m_ClearItemsButton, m_Presenter.GetSnackbarMessage(m_Presenter.ActionDeleteSyncLog()));
			});
		}

		public override bool OnOptionsItemSelected(IMenuItem _Item)
		{
			Log.Debug($"{nameof(SyncLogActivity)} {nameof(OnOptionsItemSelected)} ItemId={_Item.ItemId}");

			// Only the toolbar Home item is handled: it closes this screen, and the event is still
			// passed on to the base class for the return value.
			switch (_Item.ItemId)
			{
				case Android.Resource.Id.Home:
					Finish();
					break;
			}

			return base.OnOptionsItemSelected(_Item);
		}

		/// <summary>
		/// This is async void because it is an event handler, so an exception from the awaited
		/// presenter call is not returned to the adapter.
		/// </summary>
		private async void Adapter_ItemClick(object _Sender, IEntityUpdate _EntityUpdate)
		{
			Log.Debug("SyncLogActivity Adapter_ItemClick");

			await m_Presenter.HandleSyncLogRowClick(_EntityUpdate);
		}

		public void RefreshSyncLogList()
		{
			Log.Debug("SyncLogActivity RefreshSyncLogList");

			// Replaces the adapter's list with a fresh copy from the presenter and redraws every
			// row, not just the ones that changed.
			m_Adapter.m_EntityUpdateList = m_Presenter.ActionGetSyncList();
			m_Adapter.NotifyDataSetChanged();
		}

		public void ShowSnackBar(string _Message)
        {
			Log.Debug("SyncLogActivity ShowSnackBar _Message=" + _Message);

			SnackBar.ShowSnackBar(m_RecyclerView, _Message);
		}

		public void NavigateToEdit(string _EntityType, string _EntityCode, string _Barcode, string _ActionCode, string _PellerelAction)
        {
			// Entries whose action is AssetUnit open AssetUnitActivity with only the entity code.
			// Every other entry opens EditActivity with code, barcode, type and action code as
			// extras, whose keys must match what those screens read.
			if (_PellerelAction == PelleRelAction.AssetUnit.ToString())
            {
				var intent = new Intent(this, typeof(AssetUnitActivity));
				intent.PutExtra("EntityCode", _EntityCode);
				StartActivity(intent);
			} else
			{
				var intent = new Intent(this, typeof(EditActivity));
				intent.PutExtra("EntityCode", _EntityCode);
				intent.PutExtra("EntityBarcode", _Barcode);
				intent.PutExtra("EntityType", _EntityType);
				intent.PutExtra("ActionCode", _ActionCode);
				StartActivity(intent);
			}
		}
	}
}
