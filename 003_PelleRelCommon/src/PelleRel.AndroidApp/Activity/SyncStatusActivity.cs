/*
 * Runs the sync screen: a status bar showing online or offline state, a menu of presenter-supplied
 * buttons, and a modal progress dialog with one bar per sync area plus an overall bar. Button taps
 * go to the presenter through ButtonClick. The presenter then drives the dialog through
 * ShowProgressDialog, UpdateProgressBar, RefreshSyncTimeTaken, NotifyProgressBarsSyncFinished,
 * ResetProgressBars and DismissProgressDialog. Most of these callbacks wrap their view changes in
 * RunOnUiThread, so they can be called from any thread. OnResume reloads the presenter and clears
 * its cancelled flag, and OnPause unsubscribes its fetch events, so the presenter only delivers
 * fetch updates while the screen is in the foreground.
 */
using Android.App;
using Android.Content;
using Android.Widget;
using Android.OS;
using Android.Views;
using System;
using System.Collections.Generic;
using Android.Graphics;
using PelleRel.Common.Diagnostics;
using PelleRel.Common;
using BRARENEX.MobileBase.PresentationFields;
using BRARENEX.AndroidBase;
using BRARENEX.AndroidBase.Helpers;
using PelleRel.Common.CustomArgs;
using PelleRel.Common.Presentation;
using PelleRel.Common.Views;
using AndroidX.AppCompat.App;
using PelleRel.AndroidApp.Helpers;
using System.Threading.Tasks;
using AndroidX.ConstraintLayout.Widget;

namespace PelleRel.AndroidApp.Activity
{
	[Activity(
		Label = "",
		Theme = "@style/AppTheme.NoActionBar",
		ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait,
		ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.KeyboardHidden | Android.Content.PM.ConfigChanges.ScreenSize)]

	public class SyncStatusActivity : AppCompatActivity, ISyncStatusView
    {
		/// <summary>
		/// Hosts the menu button list, and is told to redraw whole or single rows by UpdateMenu and
		/// NotifyIndexOfDataSetChanged.
		/// </summary>
		private PresentationFieldFragment m_Fragment;
		private SyncStatusPresenter m_Presenter;
		private TextView m_ToolbarTitle;
		private TextView m_StatusText;
		private ImageView m_StatusImageView;
		private LinearLayout m_StatusLayout;
		private PresentationFieldAdapter m_MenuButtonAdapter;

		private ConstraintLayout m_Layout;

		/// <summary>
		/// The dialog is built once in OnCreate and reused for every sync. Its child views are
		/// looked up once and kept in the fields below.
		/// </summary>
		private Dialog m_Dialog;
		private LinearLayout m_UploadProgressLayout;
		private LinearLayout m_FileUploadProgressLayout;
		private LinearLayout m_AssetProgressLayout;
		private LinearLayout m_ProblemProgressLayout;
		private LinearLayout m_WorkOrderProgressLayout;
		private LinearLayout m_StockProgressLayout;
		private Button m_DialogCancelButton;
		private TextView m_DialogTitleText;
		private TextView m_DialogSubTitle;
		private ProgressBar m_UploadProgressBar;
		private ProgressBar m_FileUploadProgressBar;
		private ProgressBar m_AssetProgressBar;
		private ProgressBar m_ProblemsProgressBar;
		private ProgressBar m_WorkOrdersProgressBar;
		private ProgressBar m_StockProgressBar;
		private ProgressBar m_OverallProgressBar;

		protected override void OnCreate(Bundle _SavedInstanceState)
		{
			Log.Debug("SyncStatusActivity OnCreate");

			base.OnCreate(_SavedInstanceState);
			SetContentView(Resource.Layout.activity_syncstatus);

			m_Layout = FindViewById<ConstraintLayout>(Resource.Id.layout);

			m_StatusLayout = FindViewById<LinearLayout>(Resource.Id.activity_syncstatus_layout);
			m_StatusText = FindViewById<TextView>(Resource.Id.activity_syncstatus_text);
			m_StatusImageView = FindViewById<ImageView>(Resource.Id.activity_syncstatus_imageview);

			var toolbar = FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);
			SetSupportActionBar(toolbar);

			SupportActionBar.SetDisplayHomeAsUpEnabled(true);
			m_ToolbarTitle = FindViewById<TextView>(Resource.Id.toolbar_title);
			m_ToolbarTitle.Text = GetString(Resource.String.sync_status);

			// The presenter is created after the toolbar and status views exist, and before the
			// adapter, which takes its Buttons list.
			m_Presenter = new SyncStatusPresenter(this);

			m_MenuButtonAdapter = new PresentationFieldAdapter(m_Presenter.Buttons);
			m_MenuButtonAdapter.ItemClick += MenuButtonAdapter_ItemClick;

			m_Fragment = new PresentationFieldFragment(m_MenuButtonAdapter, true, false);
			SupportFragmentManager.BeginTransaction().Add(Resource.Id.activity_syncstatus_detailcontainer, m_Fragment).Commit();

			// https://stackoverflow.com/questions/26097513/simple-custom-dialog-in-android-without-appcompat-alertdialog-and-custom-style
			m_Dialog = new Dialog(this, Resource.Style.FloatingDialogTheme);
			m_Dialog.SetContentView(Resource.Layout.view_sync_progress_dialog);
			// With cancelling off, the back key and taps outside do not close the dialog, so the
			// cancel button is the only way out.
			m_Dialog.SetCancelable(false);

			m_UploadProgressLayout = m_Dialog.FindViewById<LinearLayout>(Resource.Id.syncstatus_upload_progress_layout);
			m_FileUploadProgressLayout = m_Dialog.FindViewById<LinearLayout>(Resource.Id.syncstatus_fileupload_progress_layout);

			m_AssetProgressLayout = m_Dialog.FindViewById<LinearLayout>(Resource.Id.syncstatus_asset_progress_layout);
			m_ProblemProgressLayout = m_Dialog.FindViewById<LinearLayout>(Resource.Id.syncstatus_problem_progress_layout);
			m_WorkOrderProgressLayout = m_Dialog.FindViewById<LinearLayout>(Resource.Id.syncstatus_workorder_progress_layout);
			m_StockProgressLayout = m_Dialog.FindViewById<LinearLayout>(Resource.Id.syncstatus_stock_progress_layout);

			m_DialogTitleText = m_Dialog.FindViewById<TextView>(Resource.Id.syncstatus_dialog_title);
			m_DialogSubTitle = m_Dialog.FindViewById<TextView>(Resource.Id.syncstatus_dialog_subtitle);

			m_DialogCancelButton = m_Dialog.FindViewById<Button>(Resource.Id.dialog_cancelbutton);
			m_DialogCancelButton.Click += DialogCancelButton_Click;

			m_OverallProgressBar = m_Dialog.FindViewById<ProgressBar>(Resource.Id.syncstatus_progressbar);

			m_UploadProgressBar = m_Dialog.FindViewById<ProgressBar>(Resource.Id.syncstatus_upload_progress);
			// Every bar uses a 0 to 100 scale, which UpdateProgressBar converts page counts into.
			// Secondary progress is filled to the maximum behind the primary progress.
			m_UploadProgressBar.Max = 100;
			m_UploadProgressBar.SecondaryProgress = m_UploadProgressBar.Max;

			m_FileUploadProgressBar = m_Dialog.FindViewById<ProgressBar>(Resource.Id.syncstatus_fileupload_progress);
			m_FileUploadProgressBar.Max = 100;
			m_FileUploadProgressBar.SecondaryProgress = m_FileUploadProgressBar.Max;

			m_AssetProgressBar = m_Dialog.FindViewById<ProgressBar>(Resource.Id.syncstatus_asset_progress);
			m_AssetProgressBar.Max = 100;
			m_AssetProgressBar.SecondaryProgress = m_AssetProgressBar.Max;

			m_ProblemsProgressBar = m_Dialog.FindViewById<ProgressBar>(Resource.Id.syncstatus_problem_progress);
			m_ProblemsProgressBar.Max = 100;
			m_ProblemsProgressBar.SecondaryProgress = m_ProblemsProgressBar.Max;

			m_WorkOrdersProgressBar = m_Dialog.FindViewById<ProgressBar>(Resource.Id.syncstatus_workorder_progress);
			m_WorkOrdersProgressBar.Max = 100;
			m_WorkOrdersProgressBar.SecondaryProgress = m_WorkOrdersProgressBar.Max;

			m_StockProgressBar = m_Dialog.FindViewById<ProgressBar>(Resource.Id.syncstatus_stock_progress);
			m_StockProgressBar.Max = 100;
			m_StockProgressBar.SecondaryProgress = m_WorkOrdersProgressBar.Max;

			// ProgressBar.Min can only be set on API 26 and above, so older devices keep the
			// platform default minimum.
			if ((int)Android.OS.Build.VERSION.SdkInt >= 26)
            {
				m_UploadProgressBar.Min = 0;
				m_FileUploadProgressBar.Min = 0;
				m_AssetProgressBar.Min = 0;
				m_ProblemsProgressBar.Min = 0;
				m_WorkOrdersProgressBar.Min = 0;
				m_StockProgressBar.Min = 0;
			}
		}

		private void MenuButtonAdapter_ItemClick(object _Sender, FoundationPresentationField _Field)
		{
			Log.Debug("SyncStatusActivity MenuButtonAdapter_ItemClick " + (_Field as MenuButtonPresentationField)?.FieldId);
			m_Presenter.ButtonClick(_Field as MenuButtonPresentationField);
		}

		private void DialogCancelButton_Click(object _Sender, System.EventArgs _E)
		{
			Log.Debug("SyncStatusActivity DialogCancelButton_Click");

			// During a sync the button cancels all running tasks. After a sync has finished, it
			// clears the finished flag instead. The dialog closes in both cases.
			if (!m_Presenter.HasSyncFinished())
			{
				m_Presenter.ActionCancelAllTasks();
			} else
            {
				m_Presenter.SetSyncFinished(false);
			}

			m_Dialog?.Dismiss();
		}

		protected override void OnResume()
		{
			Log.Debug("SyncStatusActivity OnResume");

			base.OnResume();

			// Load runs on every resume, not only the first, so the screen reflects any changes
			// made while it was in the background. The cancelled flag is reset so a cancel from an
			// earlier visit does not carry over.
			m_Presenter.Load();
			m_Presenter.SetSyncCancelled(false);

			RunOnUiThread(() => ProgressPopupDialog.Dismiss());
		}

		protected override void OnPause()
		{
			Log.Debug("SyncStatusActivity OnPause");

			base.OnPause();

			m_Presenter.UnSubscribeFetchEvents();
		}

		public override bool OnCreateOptionsMenu(IMenu _Menu)
		{
			Log.Debug($"SyncStatusActivity OnCreateOptionsMenu ");

			MenuInflater.Inflate(Resource.Menu.menu_sync_status, _Menu);
			return base.OnCreateOptionsMenu(_Menu);
		}

		public override bool OnOptionsItemSelected(IMenuItem _MenuItem)
		{
			Log.Debug($"{nameof(SyncStatusActivity)} {nameof(OnOptionsItemSelected)} ItemId={_MenuItem.ItemId}");

			// Home closes the screen and returns true, which consumes the event. Any other item
			// falls through to the base class.
			switch (_MenuItem.ItemId)
			{
				case Android.Resource.Id.Home:
					Finish();
					return true;
			}

			return base.OnOptionsItemSelected(_MenuItem);
		}

        public void UpdateTopStatusBar(bool _IsOnline)
        {
			Log.Debug($"{nameof(SyncStatusActivity)} {nameof(UpdateTopStatusBar)} _IsOnline={_IsOnline}");

			RunOnUiThread(() =>
			{
				// The status bar is light green with a connected icon when online, and dark grey
				// with a disconnected icon when offline. The text comes from the presenter in both
				// cases.
				m_StatusLayout.SetBackgroundColor(_IsOnline ? ResourceHelper.GetColor(this, Resource.Color.light_green) : Color.DarkGray);
				m_StatusText.Text = m_Presenter.GetSyncStatusText();

				m_StatusImageView.SetImageResource(_IsOnline ? Resource.Drawable.ic_connected_30dp : Resource.Drawable.ic_disconnected_30dp);
			});
		}

		public async Task<bool> NotifyShowDialogAsync(string _DialogTitle, string _DialogMessage,
			string _DialogPositiveButtonLabel, string _DialogNegativeButtonLabel)
		{
			Log.Debug($"SyncStatusActivity NotifyShowDialogAsync _DialogMessage=" + _DialogMessage);

			var response = await DisplayCustomDialog.Show(this, _DialogTitle, _DialogMessage,
				_DialogPositiveButtonLabel, _DialogNegativeButtonLabel, MobileBase.IconType.notifyerror);

			return response;
		}

		public void ShowMessage(string _Message)
		{
			Log.Debug($"SyncStatusActivity ShowMessage _Message=" + _Message);

			SnackBar.ShowSnackBar(m_Layout, _Message, 0);
		}

		public void ShowProgressDialog(bool _IsOnline, string _Title, string _ButtonText)
		{
			Log.Debug($"{nameof(SyncStatusActivity)} {nameof(ShowProgressDialog)} _IsOnline={_IsOnline} _Title={_Title} _ButtonText={_ButtonText}");

			// Unlike most other callbacks, this method touches views without RunOnUiThread, so it
			// is expected to be called on the UI thread.
			m_DialogTitleText.Text = _Title;
			m_DialogCancelButton.Text = _ButtonText;

			// The upload row is shown only when offline and at least one non-file record is
			// pending. The file-upload row follows the same rule using the offline file count. For
			// example, offline with 3 pending records and 0 files shows the upload row and hides
			// the file row.
			m_UploadProgressLayout.Visibility = _IsOnline || m_Presenter.GetTotalPendingSyncRecordCountWithoutOfflineFiles <= 0 ?
				ViewStates.Gone : ViewStates.Visible;

			m_FileUploadProgressLayout.Visibility = _IsOnline || m_Presenter.OfflineFileCount <= 0 ?
				ViewStates.Gone : ViewStates.Visible;

			// The four download rows depend only on the presenter's permission flags, not on the
			// online state.
			m_AssetProgressLayout.Visibility = m_Presenter.IsAllowedAssets ? ViewStates.Visible : ViewStates.Gone;
			m_ProblemProgressLayout.Visibility = m_Presenter.IsAllowedProblems ? ViewStates.Visible : ViewStates.Gone;
			m_WorkOrderProgressLayout.Visibility = m_Presenter.IsAllowedWorkOrders ? ViewStates.Visible : ViewStates.Gone;
			m_StockProgressLayout.Visibility = m_Presenter.IsAllowedStock ? ViewStates.Visible : ViewStates.Gone; ;

			m_Dialog?.Show();
		}

		public void DismissProgressDialog()
		{
			Log.Debug($"{nameof(SyncStatusActivity)} {nameof(DismissProgressDialog)}");

			m_Dialog?.Dismiss();
		}

		public void UpdateProgressDialogButton(string _ButtonText)
        {
			Log.Debug($"SyncStatusActivity {nameof(UpdateProgressDialogButton)} _ButtonText={_ButtonText}");

			RunOnUiThread(() =>
            {
				m_DialogCancelButton.Text = _ButtonText;
				// The overall bar is hidden when the button text changes.
				// NotifyProgressBarsSyncFinished and ResetProgressBars show it again.
				m_OverallProgressBar.Visibility = ViewStates.Gone;
			});
        }

		public void RefreshSyncTimeTaken(string _Message)
		{
			Log.Debug($"SyncStatusActivity {nameof(RefreshSyncTimeTaken)} _Message=" + _Message);

			RunOnUiThread(() =>
			{
				m_DialogSubTitle.Text = _Message;
			});
		}

		public void NotifyProgressBarsSyncFinished()
		{
			Log.Debug("SyncStatusActivity NotifyProgressBarsSyncFinished");

			RunOnUiThread(() =>
			{
				m_OverallProgressBar.Visibility = ViewStates.Visible;

				// SetProgress with animation exists only from API 24 (N). Older devices set
				// Progress directly without animation.
				if ((int)Android.OS.Build.VERSION.SdkInt >= (int)BuildVersionCodes.N)
				{
					m_AssetProgressBar.SetProgress(100, true);
					m_ProblemsProgressBar.SetProgress(100, true);
					m_WorkOrdersProgressBar.SetProgress(100, true);
					m_StockProgressBar.SetProgress(100, true);
					m_FileUploadProgressBar.SetProgress(100, true);
					m_UploadProgressBar.SetProgress(100, true);
				} else
                {
					m_AssetProgressBar.Progress = 100;
					m_ProblemsProgressBar.Progress = 100;
					m_WorkOrdersProgressBar.Progress = 100;
					m_StockProgressBar.Progress = 100;
					m_FileUploadProgressBar.Progress = 100;
					m_UploadProgressBar.Progress = 100;
				}
			});

		}

		public void ResetProgressBars()
		{
			Log.Debug("SyncStatusActivity ResetProgressBars");

			RunOnUiThread(() =>
			{
				m_OverallProgressBar.Visibility = ViewStates.Visible;

				// Each bar is stepped to 1 and then to 0, so the last value written is 0 whatever
				// value the bar held before.
				if ((int)Android.OS.Build.VERSION.SdkInt >= (int)BuildVersionCodes.N)
				{
					m_AssetProgressBar.SetProgress(1, true);
					m_AssetProgressBar.SetProgress(0, true);
					m_ProblemsProgressBar.SetProgress(1, true);
					m_ProblemsProgressBar.SetProgress(0, true);
					m_WorkOrdersProgressBar.SetProgress(1, true);
					m_WorkOrdersProgressBar.SetProgress(0, true);
					m_StockProgressBar.SetProgress(1, true);
					m_StockProgressBar.SetProgress(0, true);
					m_FileUploadProgressBar.SetProgress(1, true);
					m_FileUploadProgressBar.SetProgress(0, true);
					m_UploadProgressBar.SetProgress(1, true);
					m_UploadProgressBar.SetProgress(0, true);
				} else
				{
					m_AssetProgressBar.Progress = 1;
					m_AssetProgressBar.Progress = 0;
					m_ProblemsProgressBar.Progress = 1;
					m_ProblemsProgressBar.Progress = 0;
					m_WorkOrdersProgressBar.Progress = 1;
					m_WorkOrdersProgressBar.Progress = 0;
					m_StockProgressBar.Progress = 1;
					m_StockProgressBar.Progress = 0;
					m_FileUploadProgressBar.Progress = 1;
					m_FileUploadProgressBar.Progress = 0;
					m_UploadProgressBar.Progress = 1;
					m_UploadProgressBar.Progress = 0;
				}
			});
		}

		public void UpdateMenu(List<FoundationPresentationField> _Fields)
		{
			Log.Debug("SyncStatusActivity UpdateMenu");

			RunOnUiThread(() =>
			{
				// Swaps the adapter's field list and redraws through the fragment rather than the
				// adapter.
				m_MenuButtonAdapter.DetailFields = _Fields;
				m_Fragment.NotifyDataSetChanged();
			});
		}

		public void NavigateToSyncLog()
		{
			Log.Debug("SyncStatusActivity NavigateToSyncLog");

			var intent = new Intent(this, typeof(SyncLogActivity));
			StartActivity(intent);
		}

		public void NotifyIndexOfDataSetChanged(int _Index)
		{
			Log.Debug("SyncStatusActivity NotifyIndexOfDataSetChanged");

			RunOnUiThread(() =>
			{
				m_Fragment.NotifyItemChanged(_Index);
			});
		}

		/// <summary>
		/// Picks a bar by entity. Upload and offline photos have their own bars, and stock and
		/// stockitem share the stock bar. Any other type is matched by its name prefix: asset,
		/// problem or workorder. A type that matches none of these only updates the subtitle.
		/// </summary>
		public void UpdateProgressBar(string _Message, SyncEntityTypes _Entity, int _TotalPages, int _CurrentPage)
		{
			Log.Debug($"SyncStatusActivity UpdateProgressBar {_Entity} {_CurrentPage}/{_TotalPages}");

			ProgressBar progressBar;
			switch (_Entity)
			{
				case SyncEntityTypes.upload: progressBar = m_UploadProgressBar; break;
				case SyncEntityTypes.offlinephotos: progressBar = m_FileUploadProgressBar; break;
				case SyncEntityTypes.stock:
				case SyncEntityTypes.stockitem: progressBar = m_StockProgressBar; break;
				default:
					string entity = _Entity.ToString();
					progressBar = entity.StartsWith("asset") ? m_AssetProgressBar : entity.StartsWith("problem") ? m_ProblemsProgressBar
						: entity.StartsWith("workorder") ? m_WorkOrdersProgressBar : null;
					break;
			}

			RunOnUiThread(() =>
			{
				m_DialogSubTitle.Text = _Message;
				// A total of zero pages is skipped to avoid dividing by zero.
				if (progressBar != null && _TotalPages > 0)
				{
					// Integer arithmetic, clamped at Max. For example, page 3 of 8 gives 3*100/8 =
					// 37. Page 9 of 8 gives 112, which is capped to 100.
					progressBar.Progress = System.Math.Min(progressBar.Max, _CurrentPage * progressBar.Max / _TotalPages);
				}
			});
		}
	}
}
