/*
 * Represents one asset as a Realm-stored record, combining flat code and name fields with links to
 * related Realm objects such as location, person, condition and status. The asset can be built
 * from a compact server record, built from a field update dictionary, or merged with a later
 * update. When built from an update, it looks up its product, then that product's asset type, then
 * the type's preset class, and creates an empty preset answer for each question in that class and
 * in the global class. Explicit interface members map the asset onto the list, audit, filter and
 * sort views, returning null or empty values for fields that only other entity kinds have.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using BRARENEX.MobileBase.RFID;
using GalmeVio.UI.Mobile;
using PelleRel.Common.Interfaces;
using PelleRel.Common.Settings;
using Realms;

namespace PelleRel.Common.LocalModel
{
	public class Asset : RealmObject, IAsset, IAssetSummary, ISummaryListItem, IMoreText, IAssetAuditSummary, IExtraDetails, ISearchable, IFilterable, ISortable, IListPresetAnswers, IUpdatable
	{
		/// <summary>
		/// Code is the Realm primary key, so Realm Find calls and upserts match assets by it; it is
		/// also stamped onto every preset answer created for the asset.
		/// </summary>
		[PrimaryKey]
		public string Code { get; set; }
		public string Description { get; set; }
		/// <summary>
		/// Indexed so that queries filtering on Barcode, such as a scan lookup, use the Realm
		/// index.
		/// </summary>
		[Indexed]
		public string Barcode { get; set; }
		public string SerialNumber { get; set; }
		public string RFID { get; set; }
		/// <summary>
		/// When true, RFID holds an encoded value that ISummaryListItem.RFID converts with ToAscii
		/// before display.
		/// </summary>
		public bool IsRFIDASCII { get; set; }
		public string MoreText { get; set; }

		public string ProductCode { get; set; }
		public string ProductName { get; set; }

		public string AssetTypeCode { get; set; }
		public string AssetTypeName { get; set; }

		public string ConditionCode { get; set; }
		public string CostCentreCode { get; set; }
		public string CostCentreName { get; set; }
		public string LocationCode { get; set; }
		public string LocationName { get; set; }
		public string DefLocationCode { get; set; }
		public string PersonCode { get; set; }
		public string PersonName { get; set; }
		public string DefPersonCode { get; set; }
		public string DefPersonName { get; set; }
		public string StatusCode { get; set; }
		/// <summary>
		/// Key of the AssetPresetClasses record whose questions make up PresetAnswers; UpdateEntity
		/// looks the class up again through this code.
		/// </summary>
		public string PresetsCode { get; set; }
		public string SupplierCode { get; set; }
		public string SupplierName { get; set; }
		/// <summary>
		/// LocationLatitude/LocationLongitude come only from the compact record, while
		/// Latitude/Longitude can also be set by updates.
		/// </summary>
		public double LocationLatitude { get; set; }
		public double LocationLongitude { get; set; }
		public double Latitude { get; set; }
		public double Longitude { get; set; }
		public string UserKey1 { get; set; }
		public string UserKey2 { get; set; }
		/// <summary>
		/// Non-nullable, so an asset that was never audited keeps the default value (year 1); the
		/// audit display and Audited check rely on that.
		/// </summary>
		public DateTimeOffset LastAuditDate { get; set; }
		public DateTimeOffset? UserDate1 { get; set; }
		public DateTimeOffset? UserDate2 { get; set; }
		public DateTimeOffset? IssueDateTime { get; set; }
		public DateTimeOffset? ReturnDateTime { get; set; }
		public DateTimeOffset? CreationDate { get; set; }

		/// <summary>
		/// Getter-only lists are filled by Realm; the constructors and UpdateEntity only add items
		/// to them.
		/// </summary>
		public IList<PresetAnswer> PresetAnswers { get; }
		public IList<PresetAnswer> GlobalPresetAnswers { get; }
		public IList<FileDetails> Files { get; }

		public AssetStatus AssetStatus { get; set; }
		public Conditions Condition { get; set; }
		public Locations Location { get; set; }
		public Locations DefaultLocation { get; set; }
		public People Person { get; set; }
		public People DefaultPerson { get; set; }
		public CostCentres CostCentre { get; set; }

		/// <summary>
		/// Prefers the linked object's display name and falls back to the stored name, which the
		/// compact-record constructor never fills.
		/// </summary>
		string ISummaryListItem.LocationDisplay => Location?.DisplayName ?? LocationName;

		string ISummaryListItem.CostCentreDisplay => CostCentre?.DisplayName ?? CostCentreName;

		string ISummaryListItem.RFID => IsRFIDASCII ? RFID.ToAscii() : RFID;

		string ISummaryListItem.PriorityDisplay => null;

		string ISummaryListItem.ConditionDisplay => Condition?.DisplayName;

		/// <summary>
		/// Condition may be null, in which case null is passed to the colour parser.
		/// </summary>
		Color ISummaryListItem.ConditionColour => Utilities.ParseGarveviaColour(Condition?.DisplayColour);

		string ISummaryListItem.StatusDisplay => AssetStatus?.DisplayName;

		Color ISummaryListItem.StatusColour => Utilities.ParseGarveviaColour(AssetStatus?.DisplayColour);

		string ISummaryListItem.DateTimeDisplay => null;

		/// <summary>
		/// UnauditedPeriod is in minutes: with a value of 1440, an asset counts as audited only if
		/// LastAuditDate is within the last 24 hours. A never-audited asset (year 1) is always
		/// unaudited.
		/// </summary>
		bool IAssetAuditSummary.Audited => LastAuditDate >= DateTimeOffset.Now.AddMinutes(-AppSettings.Instance.UnauditedPeriod);

		/// <summary>
		/// Year 1 marks the unset default date, which shows as blank; otherwise the date is
		/// converted to local time, e.g. "5 Mar 2021".
		/// </summary>
		string IAssetAuditSummary.LastAuditDateDisplay => LastAuditDate.Year == 1 ? string.Empty : LastAuditDate.ToLocalTime().ToString("d MMM yyyy");

		string IAssetAuditSummary.PersonDisplay => Person?.DisplayName ?? PersonName;

		string IAssetAuditSummary.CostCentreDisplay => CostCentre?.DisplayName ?? CostCentreName;

		/// <summary>
		/// Fields that only other entity kinds have return null, so filters on them never match an
		/// asset.
		/// </summary>
		string IFilterable.PriorityCode => null;

		string IFilterable.EscalationCode => null;

		DateTime? IFilterable.ServiceDateTime => null;

		string IFilterable.EngineerCode => null;

		string IFilterable.OwnerCode => null;

		string IFilterable.CallerCode => null;

		string IFilterable.StatusCode => null;

		/// <summary>
		/// Hierarchy keys return empty rather than null when the link is missing, so prefix or
		/// equality filters can run without null checks.
		/// </summary>
		string IFilterable.LocationHierarchyKey => Location?.HierarchyKey ?? string.Empty;

		string IFilterable.CostCentreHierarchyKey => CostCentre?.HierarchyKey ?? string.Empty;

		string IFilterable.PersonHierarchyKey => Person?.HierarchyKey ?? string.Empty;

		/// <summary>
		/// Engineer, caller and owner filters all reuse the asset's Person hierarchy.
		/// </summary>
		string IFilterable.EngineerHierarchyKey => Person?.HierarchyKey ?? string.Empty;

		string IFilterable.CallerHierarchyKey => Person?.HierarchyKey ?? string.Empty;

		string IFilterable.OwnerHierarchyKey => Person?.HierarchyKey ?? string.Empty;

		string ISortable.PriorityCode => null;

		/// <summary>
		/// The generic sort date for assets is the last audit date.
		/// </summary>
		DateTimeOffset? ISortable.Date => LastAuditDate;

		DateTimeOffset? ISortable.CreationDate => CreationDate;

		DateTimeOffset? ISortable.IssueDateTime => IssueDateTime;

		DateTimeOffset? ISortable.ReturnDateTime => ReturnDateTime;

		/// <summary>
		/// Realm needs a parameterless constructor to materialise stored objects; Preserve keeps
		/// the linker from removing it.
		/// </summary>
		[Preserve]
		public Asset()
		{
		}

		/// <summary>
		/// Maps a compact record onto scalar fields only. Linked objects and display names
		/// (LocationName, PersonName and the like) are left unset, so display falls back to null
		/// until something fills them.
		/// </summary>
		public Asset(UiAssetMini _UiAssetMini)
		{
			// Code is copied as is, while most strings are coerced to empty rather than null.
			Code = _UiAssetMini.Code;
			Description = _UiAssetMini.Description ?? string.Empty;
			Barcode = _UiAssetMini.Barcode ?? string.Empty;
			SerialNumber = _UiAssetMini.SerialNumber ?? string.Empty;
			ProductCode = _UiAssetMini.ProductCode ?? string.Empty;
			AssetTypeCode = _UiAssetMini.AssetTypeCode ?? string.Empty;
			ConditionCode = _UiAssetMini.ConditionCode ?? string.Empty;
			CostCentreCode = _UiAssetMini.CostCentreCode ?? string.Empty;
			LocationCode = _UiAssetMini.LocationCode ?? string.Empty;
			DefLocationCode = _UiAssetMini.DefLocationCode ?? string.Empty;
			PersonCode = _UiAssetMini.PersonCode ?? string.Empty;
			DefPersonCode = _UiAssetMini.DefPersonCode ?? string.Empty;
			StatusCode = _UiAssetMini.StatusCode ?? string.Empty;
			PresetsCode = _UiAssetMini.PresetsCode ?? string.Empty;
			LocationLatitude = _UiAssetMini.LocationLatitude;
			LocationLongitude = _UiAssetMini.LocationLongitude;
			Latitude = _UiAssetMini.Latitude;
			Longitude = _UiAssetMini.Longitude;
			UserKey1 = _UiAssetMini.UserKey1 ?? string.Empty;
			UserKey2 = _UiAssetMini.UserKey2 ?? string.Empty;
			// Each date is set only when parsing succeeds, so an empty or malformed value leaves
			// the nullable date null.
			if (DateTimeOffset.TryParse(_UiAssetMini.UserDate1, out DateTimeOffset _UserDate1)) { UserDate1 = _UserDate1; }
			if (DateTimeOffset.TryParse(_UiAssetMini.UserDate2, out DateTimeOffset _UserDate2)) { UserDate2 = _UserDate2; }
			// Date and time arrive as separate strings and are joined with a space, e.g.
			// "2021-03-05" and "14:30" become "2021-03-05 14:30". If both are missing the result
			// is a lone space, which fails to parse and leaves the default.
			if (DateTimeOffset.TryParse(_UiAssetMini.LastAuditDate + " " + _UiAssetMini.LastAuditTime, out DateTimeOffset _AuditDate)) { LastAuditDate = _AuditDate; }
			if (DateTimeOffset.TryParse(_UiAssetMini.CreationDate, out DateTimeOffset _CreationDate)) { CreationDate = _CreationDate; }
			if (DateTimeOffset.TryParse(_UiAssetMini.IssueDate + " " + _UiAssetMini.IssueTime, out DateTimeOffset _IssueDateTime)) { IssueDateTime = _IssueDateTime; }
			if (DateTimeOffset.TryParse(_UiAssetMini.ReturnDate + " " + _UiAssetMini.ReturnTime, out DateTimeOffset _ReturnDateTime)) { ReturnDateTime = _ReturnDateTime; }
			SupplierCode = _UiAssetMini.SupplierCode ?? string.Empty;
			RFID = _UiAssetMini.RFID ?? string.Empty;
			IsRFIDASCII = _UiAssetMini.IsRFIDASCII;
			MoreText = _UiAssetMini.MoreText ?? string.Empty;
		}

		/// <summary>
		/// Builds a new asset from a key/value update and resolves related records from the given
		/// Realm. Because it calls Realm.Add, it must run inside a write transaction.
		/// </summary>
		public Asset(UiEntityUpdate _UiEntityUpdate, Realm _Realm)
		{
			// Code has to be set first, because the preset answers created below are keyed to it.
			Code = _UiEntityUpdate.PhoneCode;

			_UiEntityUpdate.Items.TryGetValue(nameof(Barcode), out string barcode);
			// Barcode is stored as received, which is null when the key is absent.
			Barcode = barcode;

			_UiEntityUpdate.Items.TryGetValue(nameof(ProductCode), out string productCode);
			ProductCode = productCode;
			// The product lookup skips folder entries. Description and AssetTypeCode become null
			// when no product matches.
			Products product = _Realm.All<Products>().FirstOrDefault(x => x.Code == ProductCode && !x.IsFolder);
			Description = product?.Description;
			AssetTypeCode = product?.AssetTypeCode;

			// The lookup chain depends on this order: ProductCode gives the product, the product
			// gives AssetTypeCode, the asset type gives PresetsCode, and PresetsCode gives the
			// preset class.
			AssetTypes assetType = _Realm.All<AssetTypes>().FirstOrDefault(x => x.Code == AssetTypeCode && !x.IsFolder);
			PresetsCode = assetType?.PresetClassCode;
			AssetPresetClasses presets = _Realm.Find<AssetPresetClasses>(PresetsCode);
			if (presets != null)
			{
				foreach (PresetQuestion question in presets.PresetQuestions)
				{
					PresetAnswer answer = new PresetAnswer(question, Code, false);
					PresetAnswers.Add(answer);
					// Adding with update set to true upserts the answer by its primary key instead
					// of failing on an existing one.
					_Realm.Add(answer, true);
				}
			}

			// The first class flagged IsGlobal supplies questions that every asset answers,
			// separate from the type-specific presets.
			AssetPresetClasses globalPresets = _Realm.All<AssetPresetClasses>().FirstOrDefault(q => q.IsGlobal);
			if (globalPresets != null)
			{
				foreach (PresetQuestion question in globalPresets.PresetQuestions)
				{
					PresetAnswer answer = new PresetAnswer(question, Code, true);
					GlobalPresetAnswers.Add(answer);
					_Realm.Add(answer, true);
				}
			}

			_UiEntityUpdate.Items.TryGetValue(nameof(SerialNumber), out string serialNumber);
			SerialNumber = serialNumber ?? string.Empty;

			_UiEntityUpdate.Items.TryGetValue(nameof(LocationCode), out string locationCode);
			LocationCode = locationCode ?? string.Empty;

			_UiEntityUpdate.Items.TryGetValue(nameof(DefLocationCode), out string defLocationCode);
			DefLocationCode = defLocationCode ?? string.Empty;

			_UiEntityUpdate.Items.TryGetValue(nameof(PersonCode), out string personCode);
			PersonCode = personCode ?? string.Empty;

			_UiEntityUpdate.Items.TryGetValue(nameof(DefPersonCode), out string defPersonCode);
			DefPersonCode = defPersonCode ?? string.Empty;

			_UiEntityUpdate.Items.TryGetValue(nameof(CostCentreCode), out string costCentreCode);
			CostCentreCode = costCentreCode ?? string.Empty;

			_UiEntityUpdate.Items.TryGetValue(nameof(ConditionCode), out string conditionCode);
			ConditionCode = conditionCode ?? string.Empty;
			// Condition is linked only for a non-empty code; Find returns null for an unknown
			// code.
			if (!string.IsNullOrEmpty(conditionCode))
			{
				Condition = _Realm.Find<Conditions>(conditionCode);
			}

			_UiEntityUpdate.Items.TryGetValue(nameof(StatusCode), out string statusCode);
			StatusCode = statusCode ?? string.Empty;
			if (!string.IsNullOrEmpty(statusCode))
			{
				AssetStatus = _Realm.Find<AssetStatus>(statusCode);
			}

			_UiEntityUpdate.Items.TryGetValue(nameof(Latitude), out string latitude);
			// A missing or unparseable value leaves 0, which is stored.
			_ = double.TryParse(latitude, out double _latitude);
			Latitude = _latitude;

			_UiEntityUpdate.Items.TryGetValue(nameof(Longitude), out string longitude);
			_ = double.TryParse(longitude, out double _longitude);
			Longitude = _longitude;

			_UiEntityUpdate.Items.TryGetValue(nameof(UserDate1), out string userDate1);
			if (DateTimeOffset.TryParse(userDate1, out DateTimeOffset _userDate1)) { UserDate1 = _userDate1; }

			_UiEntityUpdate.Items.TryGetValue(nameof(UserDate2), out string userDate2);
			if (DateTimeOffset.TryParse(userDate2, out DateTimeOffset _userDate2)) { UserDate2 = _userDate2; }

			_UiEntityUpdate.Items.TryGetValue(nameof(UserKey1), out string userKey1);
			// UserKey1 and UserKey2 stay null when absent, unlike the other strings here.
			UserKey1 = userKey1;

			_UiEntityUpdate.Items.TryGetValue(nameof(UserKey2), out string userKey2);
			UserKey2 = userKey2;

			_UiEntityUpdate.Items.TryGetValue(nameof(MoreText), out string moreText);
			MoreText = moreText ?? string.Empty;

			_UiEntityUpdate.Items.TryGetValue(nameof(RFID), out string rfid);
			RFID = rfid ?? string.Empty;

			// The key is spelled "IsRFIDAscii" and does not match the property name, so nameof
			// cannot be used. bool.TryParse accepts only "true"/"false" in any case; anything else
			// gives false.
			_UiEntityUpdate.Items.TryGetValue("IsRFIDAscii", out string isRFIDAscii);
			_ = bool.TryParse(isRFIDAscii, out bool _isRFIDAscii);
			IsRFIDASCII = _isRFIDAscii;
		}

		/// <summary>
		/// Update existing Asset, only update supplied values, don't override existing data.
		/// </summary>
		public void UpdateEntity(UiEntityUpdate _UiEntityUpdate, Realm _Realm)
		{
			// Each field below follows the same rule: an absent or empty value keeps the current
			// data, so a field can never be cleared through this path.
			_UiEntityUpdate.Items.TryGetValue(nameof(Barcode), out string barcode);
			if (!string.IsNullOrEmpty(barcode))
			{
				Barcode = barcode;
			}

			_UiEntityUpdate.Items.TryGetValue(nameof(ProductCode), out string productCode);
			if (!string.IsNullOrEmpty(productCode))
			{
				ProductCode = productCode;
				// Description is refreshed from the product and becomes null when the new code
				// matches no non-folder product. AssetTypeCode and PresetsCode are not changed
				// here.
				Products product = _Realm.All<Products>().FirstOrDefault(x => x.Code == ProductCode && !x.IsFolder);
				Description = product?.Description;
			}

			// Each map holds submitted answer values by question code. Question codes within a
			// class must be distinct, because Dictionary.Add throws on a repeated key.
			Dictionary<string, string> presetAnswers = new Dictionary<string, string>();
			Dictionary<string, string> globalPresetAnswers = new Dictionary<string, string>();

			// Update Presets
			AssetPresetClasses presets = _Realm.Find<AssetPresetClasses>(PresetsCode);
			if (presets != null)
			{
				foreach (PresetQuestion question in presets.PresetQuestions)
				{
					// Preset values arrive under prefixed keys: question "Q1" is read from
					// "Preset_Q1".
					_UiEntityUpdate.Items.TryGetValue("Preset_" + question.Code, out string presetData);
					if (!string.IsNullOrEmpty(presetData))
					{
						presetAnswers.Add(question.Code, presetData);
					}

					// Questions added to the class after the asset was created get a new empty
					// answer, so PresetAnswers stays in step with the current question list.
					if (PresetAnswers.Any(p => p.Code.Equals(question.Code)) == false)
					{
						PresetAnswer answer = new PresetAnswer(question, Code, false);
						PresetAnswers.Add(answer);
						_Realm.Add(answer, false);
					}
				}

				foreach (PresetAnswer answer in PresetAnswers)
				{
					// An answer is written only when a value was submitted and differs from the
					// stored data, which avoids redundant Realm writes. Answers whose question has
					// left the class are kept but no longer receive updates.
					if (presetAnswers.ContainsKey(answer.Code) && !string.Equals(presetAnswers[answer.Code], answer.Data))
					{
						answer.Data = presetAnswers[answer.Code];
					}
				}
			}

			// Update Global Presets
			AssetPresetClasses globalPresets = _Realm.All<AssetPresetClasses>().FirstOrDefault(q => q.IsGlobal);
			if (globalPresets != null)
			{
				foreach (PresetQuestion question in globalPresets.PresetQuestions)
				{
					// Global answers use the "GlobalPreset_" prefix, so a question code shared
					// with the type-specific class does not collide.
					_UiEntityUpdate.Items.TryGetValue("GlobalPreset_" + question.Code, out string presetData);
					if (!string.IsNullOrEmpty(presetData))
					{
						globalPresetAnswers.Add(question.Code, presetData);
					}

					if (GlobalPresetAnswers.Any(p => p.Code.Equals(question.Code)) == false)
					{
						PresetAnswer answer = new PresetAnswer(question, Code, true);
						GlobalPresetAnswers.Add(answer);
						_Realm.Add(answer, false);
					}
				}

				foreach (PresetAnswer answer in GlobalPresetAnswers)
				{
					if (globalPresetAnswers.ContainsKey(answer.Code) && !string.Equals(globalPresetAnswers[answer.Code], answer.Data))
					{
						answer.Data = globalPresetAnswers[answer.Code];
					}
				}
			}

			_UiEntityUpdate.Items.TryGetValue(nameof(SerialNumber), out string serialNumber);
			if (!string.IsNullOrEmpty(serialNumber))
			{
				SerialNumber = serialNumber;
			}

			_UiEntityUpdate.Items.TryGetValue(nameof(LocationCode), out string locationCode);
			if (!string.IsNullOrEmpty(locationCode))
			{
				LocationCode = locationCode;
				// Setting a code also relinks the object and refreshes the stored name. An unknown
				// code leaves Location null and LocationName empty.
				Location = _Realm.All<Locations>().FirstOrDefault(x => x.Code == locationCode && !x.IsFolder);
				LocationName = Location?.Description ?? string.Empty;
			}

			_UiEntityUpdate.Items.TryGetValue(nameof(DefLocationCode), out string defLocationCode);
			if (!string.IsNullOrEmpty(defLocationCode))
			{
				DefLocationCode = defLocationCode;
				// Default location and default person are relinked, but no name is stored for
				// them.
				DefaultLocation = _Realm.All<Locations>().FirstOrDefault(x => x.Code == defLocationCode && !x.IsFolder);
			}

			_UiEntityUpdate.Items.TryGetValue(nameof(PersonCode), out string personCode);
			if (!string.IsNullOrEmpty(personCode))
			{
				PersonCode = personCode;
				Person = _Realm.All<People>().FirstOrDefault(x => x.Code == personCode && !x.IsFolder);
				PersonName = Person?.Description ?? string.Empty;
			}

			_UiEntityUpdate.Items.TryGetValue(nameof(DefPersonCode), out string defPersonCode);
			if (!string.IsNullOrEmpty(defPersonCode))
			{
				DefPersonCode = defPersonCode;
				DefaultPerson = _Realm.All<People>().FirstOrDefault(x => x.Code == defPersonCode && !x.IsFolder);
			}

			_UiEntityUpdate.Items.TryGetValue(nameof(CostCentreCode), out string costCentreCode);
			if (!string.IsNullOrEmpty(costCentreCode))
			{
				CostCentreCode = costCentreCode;
				CostCentre = _Realm.All<CostCentres>().FirstOrDefault(x => x.Code == costCentreCode && !x.IsFolder);
				CostCentreName = CostCentre?.Description ?? string.Empty;
			}

			_UiEntityUpdate.Items.TryGetValue(nameof(ConditionCode), out string conditionCode);
			if (!string.IsNullOrEmpty(conditionCode))
			{
				ConditionCode = conditionCode;
				// Condition and status are found by primary key, so folder entries are not
				// excluded here.
				Condition = _Realm.Find<Conditions>(conditionCode);
			}

			_UiEntityUpdate.Items.TryGetValue(nameof(StatusCode), out string statusCode);
			if (!string.IsNullOrEmpty(statusCode))
			{
				StatusCode = statusCode;
				AssetStatus = _Realm.Find<AssetStatus>(statusCode);
			}

			_UiEntityUpdate.Items.TryGetValue(nameof(Latitude), out string latitude);
			_ = double.TryParse(latitude, out double _latitude);
			// Zero stands for "not supplied", so a coordinate cannot be set to exactly 0 through
			// an update.
			if (Math.Abs(_latitude) > 0)
			{
				Latitude = _latitude;
			}

			_UiEntityUpdate.Items.TryGetValue(nameof(Longitude), out string longitude);
			_ = double.TryParse(longitude, out double _longitude);
			if (Math.Abs(_longitude) > 0)
			{
				Longitude = _longitude;
			}

			_UiEntityUpdate.Items.TryGetValue(nameof(UserDate1), out string userDate1);
			_ = DateTimeOffset.TryParse(userDate1, out DateTimeOffset _userDate1);
			// A failed parse leaves the default value (year 1), which is how a missing or invalid
			// date is recognised and skipped.
			if (_userDate1.Year != 1)
			{
				UserDate1 = _userDate1;
			}

			_UiEntityUpdate.Items.TryGetValue(nameof(UserDate2), out string userDate2);
			_ = DateTimeOffset.TryParse(userDate2, out DateTimeOffset _userDate2);
			if (_userDate2.Year != 1)
			{
				UserDate2 = _userDate2;
			}

			_UiEntityUpdate.Items.TryGetValue(nameof(UserKey1), out string userKey1);
			if (!string.IsNullOrEmpty(userKey1))
			{
				UserKey1 = userKey1;
			}

			_UiEntityUpdate.Items.TryGetValue(nameof(UserKey2), out string userKey2);
			if (!string.IsNullOrEmpty(userKey2))
			{
				UserKey2 = userKey2;
			}

			_UiEntityUpdate.Items.TryGetValue(nameof(MoreText), out string moreText);
			if (!string.IsNullOrEmpty(moreText))
			{
				MoreText = moreText;
			}

			_UiEntityUpdate.Items.TryGetValue(nameof(RFID), out string rfid);
			if (!string.IsNullOrEmpty(rfid))
			{
				RFID = rfid;
			}

			_UiEntityUpdate.Items.TryGetValue("IsRFIDAscii", out string isRFIDAscii);
			// The flag changes only when a parseable value is supplied, so an explicit "false"
			// clears it while an absent key keeps it.
			if (bool.TryParse(isRFIDAscii, out bool _isRFIDAscii))
			{
				IsRFIDASCII = _isRFIDAscii;
			}
		}
	}
}
