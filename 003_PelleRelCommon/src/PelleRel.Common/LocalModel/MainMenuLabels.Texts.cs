/*
 * Names the label ids the screens read from the main menu label table: constants and small enums
 * that reuse entries of Ids, plus ids 1000 to 1026 for labels that have no Ids entry. Labeller.Get
 * finds a row by its int id, so several names that cast the same Ids entry read the same text.
 * AddDefaultLabels writes the rows for the ids from 1000 up with their default text. It casts them
 * to Ids so that numbers with no named entry still fit the constructor.
 */
using Realms;

namespace PelleRel.Common.LocalModel
{
	public partial class MainMenuLabels
	{
		#region Label ids used by the screens
		// Labels with the same text as an entry of Ids read that entry.
		public const int ServerSettings = (int)Ids.prefserversettingstitle;
		public const int ServerURL = (int)Ids.prefserverurl;
		public const int ServerSummary = (int)Ids.prefserverurlsummary;
		public const int ConnectionTimeout = (int)Ids.prefconnectiontimeout;
		public const int ConnectionTimeoutSummary = (int)Ids.prefconnectiontimeoutsummary;
		public const int Diagnostics = (int)Ids.prefdiagnosticstitle;
		public const int EmaildiagnosticsMenu = (int)Ids.prefsenddiagnostics;
		public const int EmaildiagnosticsMenuDetail = (int)Ids.prefsenddiagnosticssummary;
		public const int Reset = (int)Ids.prefresettitle;
		public const int ClearDataMenu = (int)Ids.prefcleardata;
		public const int ClearDataMenuDescription = (int)Ids.prefcleardatasummary;
		public const int ClearLogMenu = (int)Ids.prefclearlogdata;
		public const int ClearLogDescription = (int)Ids.prefclearlogdatasummary;
		public const int ScannerConfiguration = (int)Ids.prefscannertitle;
		public const int ConfigureScanner = (int)Ids.prefselectscanner;
		public const int ConfigureRfid = (int)Ids.prefselectrfid;
		public const int CameraSettings = (int)Ids.prefcameratitle;
		public const int ConfigureCameraQuality = (int)Ids.prefselectcameraquality;
		/// <summary>
		/// AssetCaptureCategory and AssetCaptureTitle share one id, so a server text for that row
		/// changes both.
		/// </summary>
		public const int AssetCaptureCategory = (int)Ids.prefbulkcapturetitle;
		public const int AssetCaptureTitle = (int)Ids.prefbulkcapturetitle;
		public const int AssetCaptureSummary = (int)Ids.prefbulkcapturesummary;
		public const int UnauditedPeriodCategory = (int)Ids.prefunauditedperiodtitle;
		public const int UnauditedPeriod = (int)Ids.prefunauditedperiod;
		public const int UnauditedPeriodSummary = (int)Ids.prefunauditedperiodsummary;
		public const int DisconnectedSyncCategory = (int)Ids.prefdisconnectedcategorytitle;
		public const int DisconnectedSyncTitle = (int)Ids.prefdisconnectedsynctitle;
		public const int DisconnectedSyncSummary = (int)Ids.prefdisconnectedsyncsummary;
		public const int PrefClearData = (int)Ids.prefcleardata;
		public const int PrefLive = (int)Ids.preflive;
		public const int PrefOffline = (int)Ids.prefoffline;
		public const int PrefOfflineSync = (int)Ids.prefofflinesync;
		public const int PrefOnlineSync = (int)Ids.prefonlinesync;
		public const int PrefAutoSync = (int)Ids.prefautosync;
		public const int PrefAutoSyncSummary = (int)Ids.prefautosyncsummary;
		public const int VerbCancel = (int)Ids.verbcancel;
		public const int ViewSyncLog = (int)Ids.viewsynclog;
		public const int GoOffline = (int)Ids.gooffline;
		public const int GoOnline = (int)Ids.goonline;
		public const int ExportData = (int)Ids.exportdata;
		public const int ErrorBarcodeInUseCheck = (int)Ids.errorbarcodeinusecheck;
		public const int WarningBarcodeInUse = (int)Ids.warningbarcodeinuse;
		public const int FieldIsMandatory = (int)Ids.warningfieldrequiresvalue;
		/// <summary>
		/// SavedSuccesfully and SaveOk_Msg read the same row, as do the three please-wait names
		/// below them.
		/// </summary>
		public const int SavedSuccesfully = (int)Ids.infosavedok;
		public const int SaveOk_Msg = (int)Ids.infosavedok;
		public const int SaveNoChanges = (int)Ids.infonothingtosave;
		public const int PleaseWait = (int)Ids.progresspleasewait;
		public const int PleaseWait_Msg = (int)Ids.progresspleasewait;
		public const int progress_message_wait = (int)Ids.progresspleasewait;
		public const int PleaseWaitForSyncLabel = (int)Ids.infopleasewaitdatasync;
		/// <summary>
		/// Each main menu title name reads the row of the matching menu entry of Ids.
		/// </summary>
		public const int MainMenuTitle_PelleRelAssets = (int)Ids.assets;
		public const int MainMenuTitle_AuditRounds = (int)Ids.assetaudit;
		public const int MainMenuTitle_Maintenance = (int)Ids.maintenance;
		public const int MainMenuTitle_Units = (int)Ids.units;
		public const int MainMenuTitle_HelpDeskJobs = (int)Ids.helpdesk;
		public const int MainMenuTitle_StockManagement = (int)Ids.stockmanagement;
		public const int MainMenuTitle_StockTransfer = (int)Ids.stocktransfer;
		public const int HelpTextSearch_Assets = (int)Ids.searchassets;
		public const int HelpTextSearch_Problems = (int)Ids.searchhelpdesk;
		public const int HelpTextSearch_WorkOrders = (int)Ids.searchmaintenance;
		public const int audit = (int)Ids.stockaudit;
		public const int stock_adjustment = (int)Ids.stockadjustment;
		/// <summary>
		/// The discard dialog names share their rows with Confirmation and ConfirmDiscardChanges,
		/// and DialogDiscardButtonCancel shares its row with VerbCancel.
		/// </summary>
		public const int DialogAreYouSureTitle = (int)Ids.hdrdiscardchanges;
		public const int DialogDiscardUnsavedMessage = (int)Ids.hdrdiscardchangesprompt;
		public const int DialogDiscardButtonOk = (int)Ids.verbdiscard;
		public const int DialogDiscardButtonCancel = (int)Ids.verbcancel;
		public const int Confirmation = (int)Ids.hdrdiscardchanges;
		public const int ConfirmDiscardChanges = (int)Ids.hdrdiscardchangesprompt;
		/// <summary>
		/// The two exit messages have separate rows for the sign-in and main screens.
		/// </summary>
		public const int LoginViewText_ExitingApplication = (int)Ids.toastbacklogin;
		public const int MainViewText_ExitingApplication = (int)Ids.toastbackmain;
		public const int SyncLogDeleteSuccessText = (int)Ids.deletelogrecordsuccessmsg;
		public const int SyncLogDeleteErrorText = (int)Ids.deletelogrecordfailedmsg;
		public const int DoRemoveLogRecordPromptDialogTitle = (int)Ids.deletelogrecorddlgtitle;
		/// <summary>
		/// HandleErrorCaption reads the delete log dialog's message prefix row, the same text that
		/// dialog uses.
		/// </summary>
		public const int HandleErrorCaption = (int)Ids.deletelogrecorddlgmsgrefix;
		public const int DoRemoveLogRecordPromptDialogPositiveButtonText = (int)Ids.deletelogrecorddlgpositivebuttontext;
		public const int DoRemoveLogRecordPromptDialogNegativeButtonText = (int)Ids.deletelogrecorddlgnegativebuttontext;
		public const int DoRetryLogRecordPromptDialogTitle = (int)Ids.retrylogrecorddlgtitle;
		public const int DoRetryLogRecordPromptDialog = (int)Ids.retrylogrecorddlgmsgrefix;
		public const int DoRetryLogRecordPromptDialogPositiveButtonText = (int)Ids.retrylogrecorddlgpositivebuttontext;
		public const int DoRetryLogRecordPromptDialogNegativeButtonText = (int)Ids.retryogrecorddlgnegativebuttontext;
		public const int DoRetryLogRecordPromptDialogSuccessText = (int)Ids.retrylogrecordsuccessmsg;
		public const int DoRetryLogRecordPromptDialogError1Text = (int)Ids.retrylogrecordfailedmsg;
		public const int ClearLog = (int)Ids.prefclearallsynceditems;
		public const int Successfully_Uploaded_Image = (int)Ids.infophotouploadok;
		/// <summary>
		/// Failed_to_Upload_Image and Could_not_Upload_Image give the same text.
		/// </summary>
		public const int Failed_to_Upload_Image = (int)Ids.errorphotoupload;
		public const int Could_not_Upload_Image = (int)Ids.errorphotoupload;
		/// <summary>
		/// The next-sync and last-sync texts come from the auto and manual sync status rows.
		/// </summary>
		public const int SyncFrame_NextSync = (int)Ids.autosyncstatustext;
		public const int SyncFrame_LastSync = (int)Ids.manualsyncstatustext;
		public const int SyncFrame_Syncing = (int)Ids.statustitlesyncinprogress;

		// Labels of their own, seeded with their default text by InitialiseTable.
		public const int UpdateOK = 1000;
		/// <summary>
		/// Own ids run without gaps from 1000 to 1026 across these constants and the enums and
		/// classes below. A new label should take the next free number, 1027, and needs a matching
		/// line in AddDefaultLabels. Otherwise Labeller.Get finds no row once the table has been
		/// filled and returns an empty string.
		/// </summary>
		public const int UpdateKO = 1001;
		public const int Saving = 1002;
		public const int progresstext_connecting_fetch = 1003;
		public const int ValidationErrorGeneric = 1004;
		public const int label_data_changed = 1005;
		public const int Synchronizing = 1006;
		public const int InvalidResponse = 1007;
		/// <summary>
		/// Yes and No here are rows 1008 and 1009, separate from IDs.Yes and IDs.No, which read the
		/// delete log dialog's button rows; a server text for one pair does not change the other.
		/// </summary>
		public const int Yes = 1008;
		public const int No = 1009;
		public const int SendingDiagnostics = 1010;
		public const int SyncFrame_LastSyncSuccess = 1011;
		public const int SyncFrame_UpToDate = 1012;
		/// <summary>
		/// SyncFrame_LastSyncFailed and SyncFrame_LastSyncFail are different rows with different
		/// default texts.
		/// </summary>
		public const int SyncFrame_LastSyncFailed = 1013;
		public const int SyncFrame_LastSyncFail = 1014;
		public const int SyncFrame_NotConnected = 1015;
		public const int SyncFrame_Offline = 1016;
		public const int SyncLogError = 1017;
		public const int SyncLogSuccess = 1018;
		public const int Image_Too_Large_Please_upload_file_using_desktop_Hcm_Web_App = 1019;
		#endregion

		/// <summary>
		/// Label ids of the stock management screen
		/// </summary>
		public enum IDs
		{
			/// <summary>
			/// Entries mix reused Ids values with own numbers; (int)IDs.X gives the row id that
			/// Labeller.Get looks up.
			/// </summary>
			StockManagement = (int)Ids.stockmanagement,
			PleaseEnterOrSelect = 1020,
			YouAreAboutToMakeChanges = 1021,
			DoYouWantToDiscardYourChanges = 1022,
			Yes = (int)Ids.deletelogrecorddlgpositivebuttontext,
			No = (int)Ids.deletelogrecorddlgnegativebuttontext,
			TheChangesHasBeenSaved = (int)Ids.infosavedok,
			SomethingWentWrongCouldntSaveChanges = (int)Ids.errorsavefailed,
			NoChangesFound = (int)Ids.infonothingtosave
		}

		/// <summary>
		/// Label ids of the sign-in screens
		/// </summary>
		public enum StationLabelIndex
		{
			/// <summary>
			/// Only MessageEnterYourUserIdPassword and SigningIn have rows of their own; the other
			/// sign-in entries reuse Ids rows.
			/// </summary>
			UserId = (int)Ids.username,
			Password = (int)Ids.password,
			MessageEnterYourUserIdPassword = 1023,
			SignIn = (int)Ids.login,
			InvalidCheckUserId = (int)Ids.errorusername,
			InvalidCheckPassword = (int)Ids.errorpassword,
			SigningIn = 1024
		}

		/// <summary>
		/// Label ids of the server address checks
		/// </summary>
		public static class Keys
		{
			/// <summary>
			/// Being plain int constants, these go to Labeller.Get without the cast the enum
			/// entries need.
			/// </summary>
			public const int mlurl_progress_302 = 1025;
			public const int mlurl_progress_300_upgrade = (int)Ids.errorupgradeserveraddress;
		}

		/// <summary>
		/// Label ids of menu items
		/// </summary>
		public static class MainMenuItemLabel
		{
			public const int AssetRfidAuditSelectViamanualTagEntry = 1026;
		}

		/// <summary>
		/// Adds the labels that have no entry in Ids, with their default text
		/// </summary>
		private static void AddDefaultLabels(Realm _Realm)
		{
			// Realm's Add must run inside an open write transaction, so the caller has to open one
			// and commit it. With update set to true, a row with the same id is replaced rather
			// than duplicated, so running this again resets each row to the object built here.
			// Casting an int to Ids is allowed for any value, which lets numbers with no named
			// entry reach the constructor.
			_Realm.Add(new MainMenuLabels((Ids)UpdateOK, "TBA", "Updated successfully"), true);
			_Realm.Add(new MainMenuLabels((Ids)UpdateKO, "TBA", "Update failed"), true);
			_Realm.Add(new MainMenuLabels((Ids)Saving, "TBA", "Saving..."), true);
			_Realm.Add(new MainMenuLabels((Ids)progresstext_connecting_fetch, "TBA", "Connecting, please wait..."), true);
			_Realm.Add(new MainMenuLabels((Ids)ValidationErrorGeneric, "TBA", "Please correct the highlighted fields."), true);
			_Realm.Add(new MainMenuLabels((Ids)label_data_changed, "TBA", "Data changed"), true);
			_Realm.Add(new MainMenuLabels((Ids)Synchronizing, "TBA", "Synchronizing..."), true);
			_Realm.Add(new MainMenuLabels((Ids)InvalidResponse, "TBA", "Invalid response from the server!"), true);
			_Realm.Add(new MainMenuLabels((Ids)Yes, "TBA", "Yes"), true);
			_Realm.Add(new MainMenuLabels((Ids)No, "TBA", "No"), true);
			_Realm.Add(new MainMenuLabels((Ids)SendingDiagnostics, "TBA", "Sending diagnostics..."), true);
			_Realm.Add(new MainMenuLabels((Ids)SyncFrame_LastSyncSuccess, "TBA", "Last sync successful"), true);
			_Realm.Add(new MainMenuLabels((Ids)SyncFrame_UpToDate, "TBA", "Up to date"), true);
			_Realm.Add(new MainMenuLabels((Ids)SyncFrame_LastSyncFailed, "TBA", "Last sync failed"), true);
			_Realm.Add(new MainMenuLabels((Ids)SyncFrame_LastSyncFail, "TBA", "Some items could not be synced."), true);
			_Realm.Add(new MainMenuLabels((Ids)SyncFrame_NotConnected, "TBA", "Not connected"), true);
			_Realm.Add(new MainMenuLabels((Ids)SyncFrame_Offline, "TBA", "Operating in offline mode."), true);
			_Realm.Add(new MainMenuLabels((Ids)SyncLogError, "TBA", "Sync log could not be cleared!"), true);
			_Realm.Add(new MainMenuLabels((Ids)SyncLogSuccess, "TBA", "Sync log cleared"), true);
			_Realm.Add(new MainMenuLabels((Ids)Image_Too_Large_Please_upload_file_using_desktop_Hcm_Web_App, "TBA", "Image too large, please upload the file using the desktop web app."), true);
			// The IDs, StationLabelIndex values are cast from one enum to the other; the number is
			// kept unchanged.
			_Realm.Add(new MainMenuLabels((Ids)IDs.PleaseEnterOrSelect, "TBA", "Please enter or select a value."), true);
			_Realm.Add(new MainMenuLabels((Ids)IDs.YouAreAboutToMakeChanges, "TBA", "You are about to make changes"), true);
			_Realm.Add(new MainMenuLabels((Ids)IDs.DoYouWantToDiscardYourChanges, "TBA", "Do you want to discard your changes?"), true);
			_Realm.Add(new MainMenuLabels((Ids)StationLabelIndex.MessageEnterYourUserIdPassword, "TBA", "Please enter your user id and password"), true);
			_Realm.Add(new MainMenuLabels((Ids)StationLabelIndex.SigningIn, "TBA", "Signing in..."), true);
			_Realm.Add(new MainMenuLabels((Ids)Keys.mlurl_progress_302, "TBA", "The server address is not a PelleRel server!"), true);
			_Realm.Add(new MainMenuLabels((Ids)MainMenuItemLabel.AssetRfidAuditSelectViamanualTagEntry, "TBA", "Enter tag manually"), true);
		}
	}
}
