/*
 * Stores the app's menu, dialog and settings text as Realm rows, one per member of the nested Ids
 * enum, each with a shown Label, a DefaultLabel fallback and a GarveviaFieldKey. The row's integer
 * primary key is the enum's numeric value, and the typed Id property converts between the two.
 * InitialiseTable seeds a row for each Ids member with its default English text inside a single
 * write transaction. It upserts by primary key, so it can run again on a realm that already holds
 * these rows. It then calls AddDefaultLabels in the same transaction before committing, so
 * everything lands together or not at all.
 */
using PelleRel.Common.Interfaces;
using Realms;
using PelleRel.Common.Diagnostics;

namespace PelleRel.Common.LocalModel
{
	[Preserve(true, false)]
	public partial class MainMenuLabels : RealmObject, ILabeller
	{
		/// <summary>
		/// The stored primary key, persisted under the column name "Id" through MapTo. It holds the
		/// numeric value of an Ids member, so it stays private and callers go through the typed Id
		/// property. Because the key is the enum's ordinal, two rows can never share one Ids
		/// member.
		/// </summary>
		[PrimaryKey]
		[MapTo("Id")]
		[Preserve()]
		int _Id { get; set; }

		/// <summary>
		/// The text currently shown for this entry. Neither constructor sets it, so it stays null
		/// until something assigns it, and DefaultLabel holds the seeded fallback text.
		/// </summary>
		[Preserve()]
		public string Label { get; set; }

		/// <summary>
		/// Fallback text supplied by InitialiseTable. A few seeded values contain a {0}
		/// composite-format placeholder (the sync status texts, the preset change text and the
		/// add-record error), so whatever shows them must supply one argument.
		/// </summary>
		[Preserve()]
		public string DefaultLabel { get; set; }

		/// <summary>
		/// Indexed for lookups by key, but it is not a primary key, so duplicates are allowed. Many
		/// seeded rows share the same "TBA" value, so a query on that value matches several rows
		/// rather than one.
		/// </summary>
		[Indexed]
		[Preserve()]
		public string GarveviaFieldKey { get; set; }

		/// <summary>
		/// Typed view over the stored _Id, with no storage of its own. Reading a row whose stored
		/// int has no matching enum member still succeeds and yields an unnamed Ids value, because
		/// an enum cast does not validate.
		/// </summary>
		public Ids Id
		{
			// Unchecked cast from the stored int back to the enum. For example, a stored 1 reads
			// back as Ids.save.
			get { return (Ids)_Id; }
			// Writes the enum's numeric value into the key column. For example, Ids.moretext
			// stores 0.
			set { _Id = (int)value; }
		}

		/// <summary>
		/// Realm needs a public parameterless constructor to materialise rows it reads back.
		/// Preserve keeps the linker from stripping this constructor, since nothing in this file
		/// calls it directly.
		/// </summary>
		[Preserve()]
		public MainMenuLabels()
		{
		}

		/// <summary>
		/// Builds an unmanaged row for seeding. It sets only the key, the field key and the default
		/// text, and leaves Label null.
		/// </summary>
		public MainMenuLabels(
			Ids _Id,
			string _GarveviaFieldKey,
			string _DefaultLabel)
		{
			this.GarveviaFieldKey = _GarveviaFieldKey;
			this.DefaultLabel = _DefaultLabel;
			// Sets the primary key through the enum wrapper, so the stored int is the member's
			// ordinal position in Ids.
			this.Id = _Id;
		}

		/// <summary>
		/// Members take implicit values 0, 1, 2 and so on in declaration order, from moretext = 0
		/// through stockadjustment = 136. Those values are the persisted primary keys. Inserting,
		/// removing or reordering a member shifts the numbers of every member after it, so rows
		/// already saved would then read back as different Ids. New members are safe only when
		/// appended at the end.
		/// </summary>
		public enum Ids
		{
			moretext,
			save,
			filter,
			details,
			presets,
			files,
			date,
			assets,
			assetaudit,
			issue,
			signout,
			menu,
			review,
			mine,
			resetall,
			synclog,
			transmitted,
			/// <summary>
			/// The spelling is used as written by the seeding code below, so renaming it means
			/// updating every reference to it as well.
			/// </summary>
			untransmited,
			go,
			lighton,
			retain,
			goonline,
			gooffline,
			viewsynclog,
			myassets,
			auditbybarcode,
			auditbylocation,
			auditbyperson,
			createassets,
			issueandreturn,
			issuebyperson,
			issuebylocation,
			/// <summary>
			/// Carries a doubled leading letter, so it does not clash with the C# keyword return.
			/// </summary>
			rreturn,
			returnbyperson,
			returnbylocation,
			maintenance,
			units,
			helpdesk,
			login,
			username,
			password,
			toastbacklogin,
			toastbackmain,
			statustext,
			progresspleasewait,
			prefserversettingstitle,
			prefserverurl,
			prefserverurlsummary,
			prefconnectiontimeout,
			prefconnectiontimeoutsummary,
			prefdiagnosticstitle,
			prefsenddiagnostics,
			prefsenddiagnosticssummary,
			prefresettitle,
			prefcleardatasummary,
			prefclearlogdatasummary,
			prefclearallsynceditems,
			msgsynclogcleared,
			prefcleardata,
			prefclearlogdata,
			prefscannertitle,
			prefselectscanner,
			prefselectrfid,
			prefconnectiontitle,
			preflive,
			prefoffline,
			prefofflinesync,
			prefonlinesync,
			prefuselive,
			prefautosync,
			prefautosyncsummary,
			prefselectcameraquality,
			prefcameratitle,
			prefunauditedperiodtitle,
			prefunauditedperiodsummary,
			prefunauditedperiod,
			prefdisconnectedcategorytitle,
			prefdisconnectedsynctitle,
			prefdisconnectedsyncsummary,
			errorusername,
			errorpassword,
			servererror,
			searchassets,
			searchhelpdesk,
			searchmaintenance,
			errorcouldntopenfile,
			errorbarcodeinusecheck,
			warningbarcodeinuse,
			warningfieldrequiresvalue,
			errorproductneedsassettype,
			infophotouploadok,
			infopleasewaitdatasync,
			errorphotoupload,
			errorfiledetailsuppload,
			errorunknownaddentitytype,
			attachemmentsheader,
			infosavedok,
			infowaitingfordata,
			errorsavefailed,
			infonothingtosave,
			infonothingtoclear,
			hdrdiscardchanges,
			hdrdiscardchangesprompt,
			verbdiscard,
			verbcancel,
			errorserveraddress,
			errorupgradeserveraddress,
			deletelogrecordsuccessmsg,
			deletelogrecordfailedmsg,
			deletelogrecorddlgtitle,
			deletelogrecorddlgmsgrefix,
			deletelogrecorddlgpositivebuttontext,
			deletelogrecorddlgnegativebuttontext,
			retrylogrecordsuccessmsg,
			retrylogrecordfailedmsg,
			retrylogrecorddlgtitle,
			retrylogrecorddlgmsgrefix,
			retrylogrecorddlgpositivebuttontext,
			retryogrecorddlgnegativebuttontext,
			statustitlelive,
			statussubtitlelive,
			statustitlemanualsync,
			statussubtitlemanualsync,
			statustitleautosync,
			statussubtitleautosync,
			manualsyncstatustext,
			autosyncstatustext,
			statustitlesyncinprogress,
			presetquestionschanged,
			prefbulkcapturetitle,
			prefbulkcapturesummary,
			erroraddrecordnotallowed,
			exportdata,
			stocktransfer,
			stockmanagement,
			stockaudit,
			stockadjustment
		}

		/// <summary>
		/// Seeds one row per Ids member, with a field key and default text for each, then commits
		/// them in one write transaction. The realm must be open and usable for writes on the
		/// calling thread. Any failure is logged and rethrown to the caller.
		/// </summary>
		public static void InitialiseTable(Realm _Realm)
		{
			try
			{
				// Every Add and the AddDefaultLabels call share this one transaction. If anything
				// throws before Commit, disposing the uncommitted transaction at the end of the
				// using block rolls back all of these writes, so a failed run leaves no partial
				// seed.
				using (Transaction transaction = _Realm.BeginWrite())
				{

					// The second argument to Add is true, which makes each call an upsert keyed on
					// _Id. Running this method again finds the existing row for Ids.moretext (key
					// 0) and updates it instead of failing with a duplicate primary key error. The
					// order of these calls is independent of the enum order, because each row is
					// keyed by its own Ids value.
					_Realm.Add(new MainMenuLabels(Ids.moretext, "30088", "More Text"), true);
					_Realm.Add(new MainMenuLabels(Ids.save, "30131", "Save"), true);
					_Realm.Add(new MainMenuLabels(Ids.filter, "30127", "Filter"), true);
					_Realm.Add(new MainMenuLabels(Ids.details, "30030", "Details"), true);
					_Realm.Add(new MainMenuLabels(Ids.presets, "30123", "Presets"), true);
					_Realm.Add(new MainMenuLabels(Ids.files, "30056", "Files"), true);
					_Realm.Add(new MainMenuLabels(Ids.date, "30169", "Date"), true);
					_Realm.Add(new MainMenuLabels(Ids.assets, "30351", "Assets"), true);
					_Realm.Add(new MainMenuLabels(Ids.assetaudit, "15130", "Asset Audit"), true);
					_Realm.Add(new MainMenuLabels(Ids.issue, "30140", "Issue"), true);
					// Seeded field keys are numeric strings such as "30088", "15130" and the
					// 9000-series, or "TBA". They are stored as text, not parsed as numbers.
					_Realm.Add(new MainMenuLabels(Ids.signout, "9000", "Sign Out"), true);
					_Realm.Add(new MainMenuLabels(Ids.menu, "9001", "Menu"), true);
					_Realm.Add(new MainMenuLabels(Ids.review, "9002", "Review"), true);
					_Realm.Add(new MainMenuLabels(Ids.mine, "9003", "Mine"), true);
					_Realm.Add(new MainMenuLabels(Ids.resetall, "9004", "Reset All"), true);
					_Realm.Add(new MainMenuLabels(Ids.synclog, "9005", "Sync Log"), true);
					_Realm.Add(new MainMenuLabels(Ids.transmitted, "9006", "Transmitted"), true);
					_Realm.Add(new MainMenuLabels(Ids.untransmited, "9007", "Untransmitted"), true);
					_Realm.Add(new MainMenuLabels(Ids.go, "9008", "Go"), true);
					_Realm.Add(new MainMenuLabels(Ids.lighton, "9009", "Light ON"), true);
					_Realm.Add(new MainMenuLabels(Ids.retain, "9010", "Retain"), true);
					_Realm.Add(new MainMenuLabels(Ids.goonline, "9011", "Go Online"), true);
					_Realm.Add(new MainMenuLabels(Ids.gooffline, "9012", "Go Offline"), true);
					_Realm.Add(new MainMenuLabels(Ids.viewsynclog, "9013", "View Sync Log"), true);
					_Realm.Add(new MainMenuLabels(Ids.myassets, "9014", "My Assets"), true);
					_Realm.Add(new MainMenuLabels(Ids.auditbybarcode, "9015", "Audit By Barcode"), true);
					_Realm.Add(new MainMenuLabels(Ids.auditbylocation, "9016", "Audit By Location"), true);
					_Realm.Add(new MainMenuLabels(Ids.auditbyperson, "9017", "Audit By Person"), true);
					_Realm.Add(new MainMenuLabels(Ids.createassets, "9018", "Create Assets"), true);
					_Realm.Add(new MainMenuLabels(Ids.issueandreturn, "9019", "Issue and Return"), true);
					_Realm.Add(new MainMenuLabels(Ids.issuebyperson, "9020", "Issue By Person"), true);
					_Realm.Add(new MainMenuLabels(Ids.issuebylocation, "9021", "Issue By Location"), true);
					_Realm.Add(new MainMenuLabels(Ids.rreturn, "9022", "Return"), true);
					_Realm.Add(new MainMenuLabels(Ids.returnbyperson, "9023", "Return By Person"), true);
					_Realm.Add(new MainMenuLabels(Ids.returnbylocation, "9024", "Return By Location"), true);
					// From here on, many entries use "TBA" as their field key, so GarveviaFieldKey
					// alone cannot tell these rows apart. Lookups for them have to go by Id.
					_Realm.Add(new MainMenuLabels(Ids.maintenance, "TBA", "Maintenance"), true);
					_Realm.Add(new MainMenuLabels(Ids.helpdesk, "TBA", "Help Desk"), true);
					_Realm.Add(new MainMenuLabels(Ids.units, "TBA", "Units"), true);
					_Realm.Add(new MainMenuLabels(Ids.login, "TBA", "Login"), true);
					_Realm.Add(new MainMenuLabels(Ids.username, "TBA", "Username"), true);
					_Realm.Add(new MainMenuLabels(Ids.password, "TBA", "Password"), true);
					_Realm.Add(new MainMenuLabels(Ids.toastbacklogin, "TBA", "Press back again to Exit"), true);
					_Realm.Add(new MainMenuLabels(Ids.toastbackmain, "TBA", "Press back again to Sign Out"), true);
					_Realm.Add(new MainMenuLabels(Ids.statustext, "TBA", "Statuses Text"), true);
					_Realm.Add(new MainMenuLabels(Ids.progresspleasewait, "TBA", "Please wait..."), true);
					_Realm.Add(new MainMenuLabels(Ids.prefserversettingstitle, "TBA", "Server Settings"), true);
					_Realm.Add(new MainMenuLabels(Ids.prefserverurl, "TBA", "Server Url"), true);
					_Realm.Add(new MainMenuLabels(Ids.prefserverurlsummary, "TBA", "Please enter your server address"), true);
					_Realm.Add(new MainMenuLabels(Ids.prefconnectiontimeout, "TBA", "Connection Timeout"), true);
					_Realm.Add(new MainMenuLabels(Ids.prefconnectiontimeoutsummary, "TBA", "You must login again after this timeout (minutes)"), true);
					_Realm.Add(new MainMenuLabels(Ids.prefdiagnosticstitle, "TBA", "Diagnostics"), true);
					_Realm.Add(new MainMenuLabels(Ids.prefsenddiagnostics, "TBA", "Send Diagnostics"), true);
					_Realm.Add(new MainMenuLabels(Ids.prefsenddiagnosticssummary, "TBA", "Send your logs to us with/without database"), true);
					_Realm.Add(new MainMenuLabels(Ids.prefresettitle, "TBA", "Reset application"), true);
					_Realm.Add(new MainMenuLabels(Ids.prefcleardata, "TBA", "Clear Database"), true);
					_Realm.Add(new MainMenuLabels(Ids.prefcleardatasummary, "TBA", "Clears database on your device"), true);
					_Realm.Add(new MainMenuLabels(Ids.prefclearlogdata, "TBA", "Clear Logs"), true);
					_Realm.Add(new MainMenuLabels(Ids.prefclearlogdatasummary, "TBA", "Clears log data on your device"), true);
					_Realm.Add(new MainMenuLabels(Ids.prefclearallsynceditems, "TBA", "Clear all synced items"), true);
					_Realm.Add(new MainMenuLabels(Ids.prefbulkcapturetitle, "TBA", "Bulk Capture"), true);
					_Realm.Add(new MainMenuLabels(Ids.prefbulkcapturesummary, "TBA", "Capture bulk assets"), true);
					_Realm.Add(new MainMenuLabels(Ids.msgsynclogcleared, "TBA", "Sync log cleared"), true);
					_Realm.Add(new MainMenuLabels(Ids.prefscannertitle, "TBA", "Scanner Settings"), true);
					_Realm.Add(new MainMenuLabels(Ids.prefselectscanner, "TBA", "Select Barcode Reader"), true);
					_Realm.Add(new MainMenuLabels(Ids.prefselectrfid, "TBA", "Select RFID Reader"), true);
					_Realm.Add(new MainMenuLabels(Ids.prefconnectiontitle, "TBA", "Connection Settings"), true);
					_Realm.Add(new MainMenuLabels(Ids.preflive, "TBA", "Live"), true);
					_Realm.Add(new MainMenuLabels(Ids.prefoffline, "TBA", "Offline"), true);
					_Realm.Add(new MainMenuLabels(Ids.prefofflinesync, "TBA", "Offline Sync"), true);
					_Realm.Add(new MainMenuLabels(Ids.prefonlinesync, "TBA", "Online Sync"), true);
					_Realm.Add(new MainMenuLabels(Ids.prefuselive, "TBA", "Use Live"), true);
					_Realm.Add(new MainMenuLabels(Ids.prefautosync, "TBA", "Autosync Interval (mins)"), true);
					_Realm.Add(new MainMenuLabels(Ids.prefautosyncsummary, "TBA", "Default: 0 - Manual Sync"), true);
					_Realm.Add(new MainMenuLabels(Ids.prefcameratitle, "TBA", "Camera Settings"), true);
					_Realm.Add(new MainMenuLabels(Ids.prefselectcameraquality, "TBA", "Select Quality"), true);
					_Realm.Add(new MainMenuLabels(Ids.prefunauditedperiod, "TBA", "Unaudited Period (mins)"), true);
					_Realm.Add(new MainMenuLabels(Ids.prefunauditedperiodsummary, "TBA", "The period in which an asset is considered unaudited."), true);
					_Realm.Add(new MainMenuLabels(Ids.prefunauditedperiodtitle, "TBA", "Audit Settings"), true);
					_Realm.Add(new MainMenuLabels(Ids.errorusername, "TBA", "Please enter username!"), true);
					_Realm.Add(new MainMenuLabels(Ids.errorpassword, "TBA", "Please enter password!"), true);
					_Realm.Add(new MainMenuLabels(Ids.servererror, "TBA", "Server Error!"), true);
					_Realm.Add(new MainMenuLabels(Ids.searchassets, "TBA", "Search Assets"), true);
					_Realm.Add(new MainMenuLabels(Ids.searchhelpdesk, "TBA", "Search Help Desk"), true);
					_Realm.Add(new MainMenuLabels(Ids.searchmaintenance, "TBA", "Search Maintenance"), true);
					_Realm.Add(new MainMenuLabels(Ids.errorcouldntopenfile, "TBA", "Cannot open file!"), true);
					_Realm.Add(new MainMenuLabels(Ids.errorbarcodeinusecheck, "TBA", "There was an error checking if The selected barcode is in use for any record!"), true);
					_Realm.Add(new MainMenuLabels(Ids.warningbarcodeinuse, "TBA", "The selected barcode in use for : "), true);
					_Realm.Add(new MainMenuLabels(Ids.warningfieldrequiresvalue, "TBA", "Field requires a value."), true);
					_Realm.Add(new MainMenuLabels(Ids.errorproductneedsassettype, "TBA", "An Asset Type on this Product is required."), true);
					_Realm.Add(new MainMenuLabels(Ids.infophotouploadok, "TBA", "Photo uploaded successfully!"), true);
					_Realm.Add(new MainMenuLabels(Ids.errorphotoupload, "TBA", "Photo could not be uploaded!"), true);
					_Realm.Add(new MainMenuLabels(Ids.errorfiledetailsuppload, "TBA", "FileDetails could not be uploaded!"), true);
					_Realm.Add(new MainMenuLabels(Ids.errorunknownaddentitytype, "TBA", "Error cannot determine entity type for Entity Add"), true);
					_Realm.Add(new MainMenuLabels(Ids.attachemmentsheader, "TBA", "Attachment"), true);
					_Realm.Add(new MainMenuLabels(Ids.infosavedok, "TBA", "Saved Successfully!"), true);
					_Realm.Add(new MainMenuLabels(Ids.infowaitingfordata, "TBA", "Waiting for data!"), true);
					_Realm.Add(new MainMenuLabels(Ids.infopleasewaitdatasync, "TBA", "Please wait while we sync data"), true);
					_Realm.Add(new MainMenuLabels(Ids.errorsavefailed, "TBA", "Could not save changes!"), true);
					_Realm.Add(new MainMenuLabels(Ids.infonothingtosave, "TBA", "Nothing to Save!"), true);
					_Realm.Add(new MainMenuLabels(Ids.infonothingtoclear, "TBA", "Nothing to clear!"), true);
					_Realm.Add(new MainMenuLabels(Ids.hdrdiscardchanges, "TBA", "Discard Changes"), true);
					_Realm.Add(new MainMenuLabels(Ids.hdrdiscardchangesprompt, "TBA", "Changes will not be saved. Do you want to proceed?"), true);
					_Realm.Add(new MainMenuLabels(Ids.verbdiscard, "TBA", "Discard"), true);
					_Realm.Add(new MainMenuLabels(Ids.verbcancel, "TBA", "Cancel"), true);
					_Realm.Add(new MainMenuLabels(Ids.errorserveraddress, "TBA", "Please enter valid server address!"), true);
					// The sync-log delete and retry dialog entries carry consecutive numeric field
					// keys from "9032" to "9043". Each dialog gets its own success, failure,
					// title, message and button texts.
					_Realm.Add(new MainMenuLabels(Ids.deletelogrecordsuccessmsg, "9032", "The log item has been deleted and will no-longer appear in any lists."), true);
					_Realm.Add(new MainMenuLabels(Ids.deletelogrecordfailedmsg, "9033", "The log item deleted failed. Contact Support!"), true);
					_Realm.Add(new MainMenuLabels(Ids.deletelogrecorddlgtitle, "9034", "Remove Sync Log Record?"), true);
					_Realm.Add(new MainMenuLabels(Ids.deletelogrecorddlgmsgrefix, "9035", ""), true);
					_Realm.Add(new MainMenuLabels(Ids.deletelogrecorddlgpositivebuttontext, "9036", "Yes"), true);
					_Realm.Add(new MainMenuLabels(Ids.deletelogrecorddlgnegativebuttontext, "9037", "No"), true);
					_Realm.Add(new MainMenuLabels(Ids.retrylogrecordsuccessmsg, "9038", "The log record has been applied to the Garvevia data base"), true);
					_Realm.Add(new MainMenuLabels(Ids.retrylogrecordfailedmsg, "9039", "The log record failed again. Contact Support!"), true);
					_Realm.Add(new MainMenuLabels(Ids.retrylogrecorddlgtitle, "9040", "Retry Update"), true);
					_Realm.Add(new MainMenuLabels(Ids.retrylogrecorddlgmsgrefix, "9041", "Would you like to re-try the processing for this entry? Note: that this is only available when on-line."), true);
					_Realm.Add(new MainMenuLabels(Ids.retrylogrecorddlgpositivebuttontext, "9042", "Go"), true);
					_Realm.Add(new MainMenuLabels(Ids.retryogrecorddlgnegativebuttontext, "9043", "Cancel"), true);
					_Realm.Add(new MainMenuLabels(Ids.statustitlesyncinprogress, "TBA", "Sync in progress"), true);
					_Realm.Add(new MainMenuLabels(Ids.statustitlelive, "TBA", "Live"), true);
					_Realm.Add(new MainMenuLabels(Ids.statussubtitlelive, "TBA", "Operating in online mode."), true);
					_Realm.Add(new MainMenuLabels(Ids.statustitlemanualsync, "TBA", "Manual Sync"), true);
					_Realm.Add(new MainMenuLabels(Ids.statussubtitlemanualsync, "TBA", "You must manually sync items."), true);
					_Realm.Add(new MainMenuLabels(Ids.statustitleautosync, "TBA", "Interval Auto Sync"), true);
					_Realm.Add(new MainMenuLabels(Ids.statussubtitleautosync, "TBA", "Syncing will occur at every given interval in settings."), true);
					// The default text contains {0}, so the code showing this status must format
					// it with one value, such as a time.
					_Realm.Add(new MainMenuLabels(Ids.manualsyncstatustext, "TBA", "Last refresh: {0}"), true);
					_Realm.Add(new MainMenuLabels(Ids.autosyncstatustext, "TBA", "Next refresh at {0}"), true);
					_Realm.Add(new MainMenuLabels(Ids.presetquestionschanged, "TBA", "Preset change:  {0}"), true);
					_Realm.Add(new MainMenuLabels(Ids.erroraddrecordnotallowed, "TBA", "Error: You are not allowed to add new record for: {0}"), true);
					_Realm.Add(new MainMenuLabels(Ids.errorupgradeserveraddress, "TBA", "PelleRel Server version not compatible with PelleRelX!"), true);
					_Realm.Add(new MainMenuLabels(Ids.prefdisconnectedcategorytitle, "TBA", "Disconnected Sync"), true);
					_Realm.Add(new MainMenuLabels(Ids.prefdisconnectedsynctitle, "TBA", "Allow disconnected Mode"), true);
					_Realm.Add(new MainMenuLabels(Ids.prefdisconnectedsyncsummary, "TBA", "Allow sync when no network connectivity is available."), true);
					_Realm.Add(new MainMenuLabels(Ids.exportdata, "TBA", "Export Data"), true);
					_Realm.Add(new MainMenuLabels(Ids.stocktransfer, "TBA", "Stock Transfer"), true);
					_Realm.Add(new MainMenuLabels(Ids.stockmanagement, "TBA", "Stock Management"), true);
					_Realm.Add(new MainMenuLabels(Ids.stockaudit, "TBA", "Audit"), true);
					_Realm.Add(new MainMenuLabels(Ids.stockadjustment, "TBA", "Adjustment"), true);
					// Runs before Commit and inside the same transaction, so anything it writes
					// commits or rolls back together with the rows above.
					AddDefaultLabels(_Realm);
					// Nothing added above is saved until this commit. If control leaves the using
					// block before reaching this line, the rows are discarded.
					transaction.Commit();
				}
			}
			catch (System.Exception Ex)
			{
				// Records the failure before passing it on, so a seeding error leaves a log entry
				// even if the caller swallows it.
				Log.Exception(Ex);
				// A bare throw rethrows the same exception with its original stack trace. The
				// caller still sees the failure, and the transaction has already been rolled back
				// by the using block.
				throw;
			}
		}
	}
}
