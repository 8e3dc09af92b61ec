/*
 * Builds the settings screen as an Android preference list covering server URL, connection
 * timeout, scanner and RFID listeners, camera quality, asset capture, the unaudited period,
 * disconnected sync, and the diagnostics and reset actions. OnCreate must run first. It inflates
 * the preference XML, creates the SettingsPresenter with this activity as its view, looks up every
 * preference by key, labels each through Labeller with a gray-tinted icon, and attaches the
 * handlers. Most change handlers only refresh a summary or icon. The checkbox, server URL and
 * button handlers pass the new value or action to the presenter. The ISettingsView members show
 * dialogs, toasts, a progress popup and the result of a server URL change.
 */
using System;
using System.Threading.Tasks;

using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Preferences;
using Android.Widget;
using BRARENEX.AndroidBase.Helpers;
using PelleRel.Common.Diagnostics;
using PelleRel.Common.Presentation;
using PelleRel.Common.Settings;
using PelleRel.Common.LocalModel;
using PelleRel.Common.Views;

using Xamarin.Essentials;
using Color = Android.Graphics.Color;
using Preference = Android.Preferences.Preference;


namespace PelleRel.AndroidApp.Activity
{
	/// <summary>
	/// Portrait-only activity built on the framework PreferenceActivity, so each keyed preference
	/// keeps its value in the default shared preferences.
	/// </summary>
	[Obsolete]
	[global::Android.App.Activity(Label = "", Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait)]
	public class SettingsActivity : PreferenceActivity, ISettingsView
	{
		#region Variables & constants
		//Variables
		SettingsPresenter m_Presenter;

		//Root preference screen
		PreferenceScreen m_PreferenceScreen;

		//Buttons
		private Preference m_DiagnosticsButton;
		private Preference m_ClearDataButton;
		private Preference m_ClearLogDataButton;

		//EditTextPreference
		private EditTextPreference m_ServerURL;
		private EditTextPreference m_ConnectionTimeout;
		private EditTextPreference m_AutoSyncInterval;
		/// <summary>
		/// Free-text entry; its value is shown in the summary but never parsed in this class.
		/// </summary>
		private EditTextPreference m_UnauditedPeriod;

		//Categories
		private PreferenceCategory m_ServerCategory;
		private PreferenceCategory m_DiagnosticsCategory;
		private PreferenceCategory m_ResetCategory;
		private PreferenceCategory m_ScannerCategory;
		private PreferenceCategory m_ConnectionCategory;
		private PreferenceCategory m_CameraQualityCategory;
		private PreferenceCategory m_UnauditedPeriodCategory;
		private PreferenceCategory m_AssetCaptureCategory;
		private PreferenceCategory m_DisconnectedSyncCategory;

		//CheckBoxPreferences
		private CheckBoxPreference m_AssetCapture;
		private CheckBoxPreference m_DisconnectedSync;


		//ListPreferences
		private ListPreference m_SelectScanner;
		private ListPreference m_SelectRfid;

		/// <summary>
		/// Its stored value is one of the quality keys that GetCameraQualityIcon maps to an icon.
		/// </summary>
		private ListPreference m_SelectCameraQuality;

		#endregion

		#region Preference Components
		protected override void OnCreate(Bundle _SavedInstanceState)
		{
			Log.Debug(string.Format("SettingsActivity OnCreate "));
			base.OnCreate(_SavedInstanceState);

			// Must come before every FindPreference call; without the inflated XML those lookups
			// return null and the property assignments below throw.
			AddPreferencesFromResource(Resource.Xml.preferences);

			// Created before AddServerUrl is read further down and before any handler can call
			// into it.
			m_Presenter = new SettingsPresenter(this);

			// Each key must match the preferences XML; a key bound to a different preference type
			// makes the cast throw InvalidCastException.
			m_PreferenceScreen = (PreferenceScreen)FindPreference("preference_screen");
			m_ServerCategory = (PreferenceCategory)FindPreference("server_settings_category");
			m_DiagnosticsCategory = (PreferenceCategory)FindPreference("diagnostics_category");
			m_ResetCategory = (PreferenceCategory)FindPreference("reset_category");
			m_ScannerCategory = (PreferenceCategory)FindPreference("scanner_category");
			m_CameraQualityCategory = (PreferenceCategory)FindPreference("camera_category");
			m_UnauditedPeriodCategory = (PreferenceCategory)FindPreference("unaudited_period_category");
			m_AssetCaptureCategory = (PreferenceCategory)FindPreference("asset_capture_category");
			m_DisconnectedSyncCategory = (PreferenceCategory)FindPreference("disconnected_sync_category");

			m_DiagnosticsButton = FindPreference("diagnostics_button");
			m_ClearDataButton = FindPreference("clear_data_button");
			m_ClearLogDataButton = FindPreference("clear_log_data_button");
			m_ServerURL = (EditTextPreference)FindPreference("host");
			m_ConnectionTimeout = (EditTextPreference)FindPreference("timeout");
			m_SelectScanner = (ListPreference)FindPreference("scanner_listener");
			m_SelectRfid = (ListPreference)FindPreference("rfid_listener");

			m_SelectCameraQuality = (ListPreference)FindPreference("camera_quality");

			m_UnauditedPeriod = (EditTextPreference)FindPreference("unaudited_period");

			m_AssetCapture = (CheckBoxPreference)FindPreference("asset_capture");

			m_DisconnectedSync = (CheckBoxPreference)FindPreference("disconnected_sync");

			// Default to the demo server when no server URL has been set yet
			if (m_ServerURL.Text == null)
			{
				m_ServerURL.Text = AppSettings.DemoUrl;
			}

			m_ServerCategory.Title = Labeller.Get(MainMenuLabels.ServerSettings);

			m_ServerURL.Title = Labeller.Get(MainMenuLabels.ServerURL);
			m_ServerURL.Icon = Resources.GetDrawable(Resource.Drawable.cics_setting_cloud);
			m_ServerURL.Icon.SetTint((int)Color.Gray);
			// Shows the host from AppSettings rather than m_ServerURL.Text, so the two can differ
			// once a change has been passed to the presenter instead of being persisted.
			m_ServerURL.Summary = Labeller.Get(MainMenuLabels.ServerSummary) + "\n\n" + AppSettings.Instance.Host;
			m_ServerURL.PreferenceChange += ServerURL_PreferenceChange;
			m_ServerURL.PreferenceClick += ServerURL_PreferenceClick;

			m_ConnectionTimeout.Title = Labeller.Get(MainMenuLabels.ConnectionTimeout);
			m_ConnectionTimeout.Icon = Resources.GetDrawable(Resource.Drawable.cics_setting_timeout);
			m_ConnectionTimeout.Icon.SetTint((int)Color.Gray);
			// A null stored timeout gives just the label followed by two blank lines.
			m_ConnectionTimeout.Summary = Labeller.Get(MainMenuLabels.ConnectionTimeoutSummary) + "\n\n" + m_ConnectionTimeout.Text;
			m_ConnectionTimeout.PreferenceChange += ConnectionTimeout_PreferenceChange;

			m_DiagnosticsCategory.Title = Labeller.Get(MainMenuLabels.Diagnostics);

			m_DiagnosticsButton.Title = Labeller.Get(MainMenuLabels.EmaildiagnosticsMenu);
			m_DiagnosticsButton.Icon = Resources.GetDrawable(Resource.Drawable.cics_menu_email);
			m_DiagnosticsButton.Icon.SetTint((int)Color.Gray);
			m_DiagnosticsButton.Summary = Labeller.Get(MainMenuLabels.EmaildiagnosticsMenuDetail);

			m_ResetCategory.Title = Labeller.Get(MainMenuLabels.Reset);
			m_ClearDataButton.Title = Labeller.Get(MainMenuLabels.ClearDataMenu);
			m_ClearDataButton.Icon = Resources.GetDrawable(Resource.Drawable.cics_setting_reset);
			m_ClearDataButton.Icon.SetTint((int)Color.Gray);
			m_ClearDataButton.Summary = Labeller.Get(MainMenuLabels.ClearDataMenuDescription);

			m_ClearLogDataButton.Title = Labeller.Get(MainMenuLabels.ClearLogMenu);
			m_ClearLogDataButton.Icon = Resources.GetDrawable(Resource.Drawable.cics_setting_reset_log);
			m_ClearLogDataButton.Icon.SetTint((int)Color.Gray);
			m_ClearLogDataButton.Summary = Labeller.Get(MainMenuLabels.ClearLogDescription);

			m_ScannerCategory.Title = Labeller.Get(MainMenuLabels.ScannerConfiguration);

			m_SelectScanner.Title = Labeller.Get(MainMenuLabels.ConfigureScanner);
			m_SelectScanner.Icon = Resources.GetDrawable(Resource.Drawable.cics_setting_qr);
			m_SelectScanner.Icon.SetTint((int)Color.Gray);
			// Entry is the label of the currently stored value, or null when nothing is selected
			// yet.
			m_SelectScanner.Summary = m_SelectScanner.Entry;
			m_SelectScanner.PreferenceChange += SelectScanner_PreferenceChange;

			m_SelectRfid.Title = Labeller.Get(MainMenuLabels.ConfigureRfid);
			m_SelectRfid.Icon = Resources.GetDrawable(Resource.Drawable.cics_setting_rf);
			m_SelectRfid.Icon.SetTint((int)Color.Gray);
			m_SelectRfid.Summary = m_SelectRfid.Entry;
			m_SelectRfid.PreferenceChange += SelectRfid_PreferenceChange;

			m_CameraQualityCategory.Title = Labeller.Get(MainMenuLabels.CameraSettings);
			m_SelectCameraQuality.Title = Labeller.Get(MainMenuLabels.ConfigureCameraQuality);
			// The icon follows the quality held in AppSettings, while the summary below follows
			// the list's own stored entry.
			m_SelectCameraQuality.Icon = GetCameraQualityIcon(AppSettings.Instance.CameraQuality);
			m_SelectCameraQuality.Icon.SetTint((int)Color.Gray);
			m_SelectCameraQuality.Summary = m_SelectCameraQuality.Entry;
			m_SelectCameraQuality.PreferenceChange += SelectCameraQuality_PreferenceChange;

			m_AssetCaptureCategory.Title = Labeller.Get(MainMenuLabels.AssetCaptureCategory);
			m_AssetCapture.Title = Labeller.Get(MainMenuLabels.AssetCaptureTitle);
			m_AssetCapture.Icon = Resources.GetDrawable(Resource.Drawable.cics_menu_setting_settings);
			m_AssetCapture.Icon.SetTint((int)Color.Gray);
			m_AssetCapture.Summary = Labeller.Get(MainMenuLabels.AssetCaptureSummary);
			m_AssetCapture.PreferenceChange += AssetCapture_PreferenceChange;

			m_UnauditedPeriodCategory.Title = Labeller.Get(MainMenuLabels.UnauditedPeriodCategory);
			m_UnauditedPeriod.Title = Labeller.Get(MainMenuLabels.UnauditedPeriod);
			m_UnauditedPeriod.Icon = Resources.GetDrawable(Resource.Drawable.cics_setting_warning);
			m_UnauditedPeriod.Icon.SetTint((int)Color.Gray);
			m_UnauditedPeriod.Summary = Labeller.Get(MainMenuLabels.UnauditedPeriodSummary) + "\n\n" + m_UnauditedPeriod.Text;
			m_UnauditedPeriod.PreferenceChange += UnauditedPeriod_PreferenceChange;

			m_DisconnectedSyncCategory.Title = Labeller.Get(MainMenuLabels.DisconnectedSyncCategory);
			m_DisconnectedSync.Title = Labeller.Get(MainMenuLabels.DisconnectedSyncTitle);
			m_DisconnectedSync.Icon = Resources.GetDrawable(Resource.Drawable.cics_menu_sync);
			m_DisconnectedSync.Icon.SetTint((int)Color.Gray);
			m_DisconnectedSync.Summary = Labeller.Get(MainMenuLabels.DisconnectedSyncSummary);
			m_DisconnectedSync.PreferenceChange += DisconnectedSyncOnPreferenceChange;

			// A build number of 0 counts as unknown, so the category stays visible. It is removed
			// only for a known build below 920, for example 900.
			if (AppSettings.Instance.ServerBuildNumber < 920 && AppSettings.Instance.ServerBuildNumber != 0)
			{
				m_PreferenceScreen.RemovePreference(m_DisconnectedSyncCategory);
			}

			// With the entry removed, its handlers stay attached but the user can no longer reach
			// them.
			if (!m_Presenter.AddServerUrl)
			{
				//Disable adding server URL
				m_ServerCategory.RemovePreference(m_ServerURL);
			}

			// Runs on every OnCreate, so on these devices any other scanner choice is replaced
			// each time the screen opens.
			if (DeviceInfo.Manufacturer.Equals("Zebra Technologies", StringComparison.OrdinalIgnoreCase))
			{
				//For Zebra devices this should default to Zebra DataWedge scanner
				try
				{
					string[] scannerListValues = m_SelectScanner.GetEntryValues();

					// Checks that index 2 still holds the Zebra listener. For example, a list of
					// only two values gives Length 2 < 3 and throws into the catch below, which
					// just logs and leaves the selection unchanged.
					if (scannerListValues.Length < 3 || scannerListValues[2] != "scannerListener_zebra")
					{
						throw new Exception("Entry list for scanner values may have changed");
					}

					// Setting the value from code does not raise PreferenceChange, so the summary
					// has to be refreshed by hand on the next line.
					m_SelectScanner.SetValueIndex(2);
					m_SelectScanner.Summary = m_SelectScanner.Entry;
				}
				catch (Exception ex)
				{
					Log.Exception(ex);
				}
			}

			// The presenter decides what the click does; a true result here only adds a log line.
			m_DiagnosticsButton.PreferenceClick += async (_Sender, _Args) =>
			{
				bool isButtonPressComplete = await m_Presenter.ActionSendDiagnosticsAsync();

				if (isButtonPressComplete)
				{
					Log.Debug("Sending Diagnostics");
				}
			};

			m_ClearDataButton.PreferenceClick += async (_Sender, _Args) =>
			{
				bool isButtonPressComplete = await m_Presenter.ActionClearDataAsync();

				if (isButtonPressComplete)
				{
					Log.Debug("Data cleared");
					// Fixed English text, not a Labeller string. It stays until the activity is
					// recreated.
					m_ClearDataButton.Summary = "Data cleared";
				}
			};

			m_ClearLogDataButton.PreferenceClick += async (_Sender, _Args) =>
			{
				bool isButtonPressComplete = await m_Presenter.ActionClearLogDataAsync();

				if (isButtonPressComplete)
				{
					Log.Debug("Logs cleared");
					m_ClearLogDataButton.Summary = "Logs cleared";
				}
			};
		}

		private void DisconnectedSyncOnPreferenceChange(object _Sender, Preference.PreferenceChangeEventArgs _E)
		{
			Log.Debug(string.Format("SettingsActivity DisconnectedSyncOnPreferenceChange "));
			// The new value arrives as a boxed boolean whose text is "true" or "false", which
			// bool.Parse accepts regardless of case.
			bool isChecked = bool.Parse(_E.NewValue.ToString());

			m_Presenter.ActionDisconnectedSyncToggle(isChecked);
		}

		private void AssetCapture_PreferenceChange(object _Sender, Preference.PreferenceChangeEventArgs _E)
		{
			Log.Debug(string.Format("SettingsActivity AssetCapture_PreferenceChange "));
			bool isChecked = bool.Parse(_E.NewValue.ToString());

			m_Presenter.ActionAssetCaptureModeToggle(isChecked);
		}

		/// <summary>
		/// Only the three known keys get their own icon. Any other value, including null, falls to
		/// the medium icon.
		/// </summary>
		private Android.Graphics.Drawables.Drawable GetCameraQualityIcon(string _Quality)
		{
			Log.Debug(string.Format("SettingsActivity GetCameraQualityIcon _Quality={0}", _Quality));

			switch (_Quality)
			{
				case "quality_low":
				{
					return Resources.GetDrawable(Resource.Drawable.cics_setting_photo_l);
				}
				case "quality_medium":
				{
					return Resources.GetDrawable(Resource.Drawable.cics_setting_photo_m);
				}
				case "quality_high":
				{
					return Resources.GetDrawable(Resource.Drawable.cics_setting_photo_h);
				}
				default:
				{
					return Resources.GetDrawable(Resource.Drawable.cics_setting_photo_m);
				}
			}
		}

		private void ServerURL_PreferenceClick(object _Sender, Preference.PreferenceClickEventArgs _E)
		{
			Log.Debug(string.Format("SettingsActivity ServerURL_PreferenceClick "));

			// Resets the preference text to the host held in AppSettings.
			m_ServerURL.Text = AppSettings.Instance.Host;
		}

		private void UnauditedPeriod_PreferenceChange(object _Sender, Preference.PreferenceChangeEventArgs _E)
		{
			Log.Debug(string.Format("SettingsActivity UnauditedPeriod_PreferenceChange "));

			// Uses NewValue because the change event fires before the preference stores it, so
			// Text still holds the old value here.
			m_UnauditedPeriod.Summary = String.Format("{0}\n\n{1}", Labeller.Get(MainMenuLabels.UnauditedPeriodSummary) , _E.NewValue);
		}

		private void SelectCameraQuality_PreferenceChange(object _Sender, Preference.PreferenceChangeEventArgs _E)
		{
			Log.Debug(string.Format("SettingsActivity SelectCameraQuality_PreferenceChange"));
			// This handler is attached only to the camera list, so the cast yields that list.
			ListPreference list = _Sender as ListPreference;
			string stringValue = _E.NewValue.ToString();

			Log.Info(string.Format("SelectCameraQuality_PreferenceChange NewValue={0}", stringValue));

			// Returns -1 for a value missing from the entry values, in which case neither the
			// summary nor the icon changes.
			int index = list.FindIndexOfValue(stringValue);
			string[] labels = list.GetEntries();

			if (index >= 0)
			{
				// Entries and entry values are parallel arrays. If the new value is the third
				// entry value, index is 2 and the summary becomes the third label.
				m_SelectCameraQuality.Summary = labels[index];
				m_SelectCameraQuality.Icon = GetCameraQualityIcon(stringValue);
			}
		}

		private void SelectScanner_PreferenceChange(object _Sender, Preference.PreferenceChangeEventArgs _E)
		{
			Log.Debug(string.Format("SettingsActivity SelectScanner_PreferenceChange "));
			ListPreference list = _Sender as ListPreference;
			string stringValue = _E.NewValue.ToString();

			Log.Info(string.Format("SelectScanner_PreferenceChange NewValue={0}", stringValue));

			// Same lookup as for camera quality; an unknown value (-1) leaves the summary as it
			// was.
			int index = list.FindIndexOfValue(stringValue);
			string[] labels = list.GetEntries();

			if (index >= 0)
			{
				m_SelectScanner.Summary = labels[index];
			}
		}

		private void SelectRfid_PreferenceChange(object _Sender, Preference.PreferenceChangeEventArgs _E)
		{
			Log.Debug(string.Format("SettingsActivity SelectRfid_PreferenceChange "));
			ListPreference list = _Sender as ListPreference;
			string stringValue = _E.NewValue.ToString();

			Log.Info(string.Format("SelectRfid_PreferenceChange NewValue={0}", stringValue));

			// Same pattern again, for the RFID list.
			int index = list.FindIndexOfValue(stringValue);
			string[] labels = list.GetEntries();

			if (index >= 0)
			{
				m_SelectRfid.Summary = labels[index];
			}
		}

		private void ConnectionTimeout_PreferenceChange(object _Sender, Preference.PreferenceChangeEventArgs _E)
		{
			Log.Debug(string.Format("SettingsActivity ConnectionTimeout_PreferenceChange "));

			// The text is shown as typed; no number check happens here.
			m_ConnectionTimeout.Summary = String.Format("{0}\n\n{1}", Labeller.Get(MainMenuLabels.ConnectionTimeoutSummary), _E.NewValue);

			Log.Info(string.Format("{0} NewValue={1}", nameof(ConnectionTimeout_PreferenceChange), _E.NewValue));
		}

		private async void ServerURL_PreferenceChange(object _Sender, Preference.PreferenceChangeEventArgs _E)
		{
			Log.Debug(string.Format("SettingsActivity ServerURL_PreferenceChange "));

			Log.Info("ServerURL_PreferenceChange disable preference being handled by android os ");
			// Handled maps to the listener's return value, so false rejects the edit and the
			// preference does not store it; saving is left to the presenter. It must be set before
			// the first await, because the async void handler returns to Android at that point.
			_E.Handled = false;

			string currentUrl = AppSettings.Instance.Host;
			string newUrl = _E.NewValue.ToString();

			// The presenter reports the outcome through NotifyServerUrlChange.
			await m_Presenter.ActionServerUrlChanged(newUrl);

			Log.Info("ServerURL_PreferenceChange NewUrl=" + newUrl);
		}
		#endregion

		#region ISettingsView implementation

		public async Task<bool> NotifyShowDialogAsync(string _DialogTitle,
													  string _DialogMessage,
													  string _DialogPositiveButtonLabel,
													  string _DialogNegativeButtonLabel,
													  bool  _IsShowCheckbox,
													  string _CheckboxText)
		{
			Log.Debug($"SettingsActivity NotifyShowDialogAsync _DialogMessage={_DialogMessage}");

			// Copies the dialog checkbox state into the presenter as it changes, so the presenter
			// can read it once the dialog closes.
			DisplayCustomDialog.CheckedChanged += (_Sender, _Args) =>
			{
				CheckBox checkBox = _Sender as CheckBox;
				m_Presenter.IsDialogCheckboxChecked = checkBox.Checked;
			};

			// Returns whatever DisplayCustomDialog yields for the user's choice, always with the
			// alert icon.
			bool result = await DisplayCustomDialog.Show(this,
				_DialogTitle,
				_DialogMessage,
				_DialogPositiveButtonLabel,
				_DialogNegativeButtonLabel,
				MobileBase.IconType.Alert, 
				_IsShowCheckbox,
				_CheckboxText);

			return result;
		}

		public void NotifyShowMessage(string _Message)
		{
			Log.Debug($"SettingsActivity NotifyShowMessage _Message={_Message}");

			// Marshalled to the UI thread so the call works from a background thread.
			RunOnUiThread(() =>
				{
					Toast.MakeText(this, _Message, ToastLength.Long).Show();
				}
			);
		}

		public void NotifyShowProgressDialog()
		{
			Log.Debug(string.Format($"SettingsActivity NotifyShowProgressDialog "));

			RunOnUiThread(() =>
				{
					// The popup text is always the sending-diagnostics label, whichever action
					// shows it.
					ProgressPopupDialog.Show(this, Labeller.Get(MainMenuLabels.SendingDiagnostics));
				}
			);
		}

		public async Task<bool> NotifyDismissProgressDialog()
		{
			Log.Debug(string.Format("SettingsActivity NotifyDismissProgressDialog "));

			RunOnUiThread(() =>
				{
					ProgressPopupDialog.Dismiss();
				}
			);

			// RunOnUiThread runs the action at once when already on the UI thread and otherwise
			// queues it, so from a background thread IsShowing may be read before the dismiss has
			// run.
			return !ProgressPopupDialog.IsShowing;
		}

		public void NotifyServerUrlChange(bool _IsChanged, string _Message)
		{
			Log.Debug($"{nameof(SettingsActivity)} {nameof(NotifyServerUrlChange)} _IsChanged={_IsChanged} _Message={_Message}");

			// A tick icon for a successful change, a cross otherwise.
			m_ServerURL.Icon = _IsChanged ? Resources.GetDrawable(Resource.Drawable.cics_default_tick)
										  : Resources.GetDrawable(Resource.Drawable.cics_default_cross);

			m_ServerURL.Icon.SetTint((int)(_IsChanged ? Color.DarkGreen : Color.DarkRed));
			// A null message clears the summary, replacing the host text set in OnCreate.
			m_ServerURL.Summary = _Message ?? "";
		}

		#endregion
	}

}
