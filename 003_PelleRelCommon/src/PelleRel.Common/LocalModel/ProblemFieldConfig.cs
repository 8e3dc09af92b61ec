/*
 * Keeps one Realm row per field of the help desk problem screen, its actions included, keyed by
 * the int of its Ids member, and seeds the table with defaults. The public constants give callers
 * the ints of seven fields that other code picks out by number. In the defaults the description is
 * required, and fields that only display looked-up data are read-only on both screens. The problem
 * code is also hidden when a problem is new. Several rows share a field id, and so share a
 * GarveviaFieldKey.
 */
using System;

using Realms;

using PelleRel.Common.Diagnostics;
using PelleRel.Common.Interfaces;

namespace PelleRel.Common.LocalModel
{
	/// <summary>
	/// Field configuration of the help desk problem screen: the fields it shows, their order, labels and rules
	/// </summary>
	[Preserve(AllMembers = true)]
	public class ProblemFieldConfig : RealmObject, ILabeller, IFieldConfig
	{
		/// <summary>
		/// The ints run from code 0 to actionadditionalpartscost 42 and serve as both primary key
		/// and default order. Inserting a member mid-list would renumber every later stored row and
		/// every constant below, so new members go at the end.
		/// </summary>
		public enum Ids
		{
			code,
			description,
			type,
			typedescription,
			presetclass,
			location,
			locationcode,
			locationdescription,
			caller,
			callerdescription,
			owner,
			engineer,
			engineerdescription,
			status,
			priority,
			priorityname,
			escalation,
			raiseddate,
			raisedtime,
			requireddate,
			requiredtime,
			assetbarcode,
			assetdescription,
			assetserialnumber,
			assetlocationcode,
			assetlocationdescription,
			assetpersoncode,
			assetpersondescription,
			assetsupplierdescription,
			userkey1,
			userkey2,
			userdate1,
			userdate2,
			latitude,
			longitute,
			timespenthours,
			timespentminutes,
			actiontype,
			actiondescription,
			actiondate,
			actiontime,
			actionlabourcost,
			actionadditionalpartscost
		}

		/// <summary>
		/// These are compile-time constants: Location is 5, Caller 8, Owner 10, AssignedTo 11,
		/// Status 13, Priority 14, Escalation 16. Callers embed the numbers when built, so changing
		/// the enum needs those callers rebuilt too.
		/// </summary>
		public const int Location = (int)Ids.location;
		public const int AssignedTo = (int)Ids.engineer;
		public const int Owner = (int)Ids.owner;
		public const int Caller = (int)Ids.caller;
		public const int Status = (int)Ids.status;
		public const int Priority = (int)Ids.priority;
		public const int Escalation = (int)Ids.escalation;

		/// <summary>
		/// The persisted column; the Ids property below is only a cast over it and is not stored on
		/// its own.
		/// </summary>
		[PrimaryKey]
		[Preserve]
		[MapTo("Id")]
		private int _Id { get; set; }

		public Ids Id
		{
			get { return (Ids)_Id; }
			set { _Id = (int)value; }
		}

		#region ILabeller
		public string Label { get; set; }
		public string DefaultLabel { get; set; }
		[Indexed]
		public string GarveviaFieldKey { get; set; }
		#endregion

		#region IFieldConfig
		public string FieldId { get; set; }
		public string FieldType { get; set; }
		public bool DisplayOnEdit { get; set; }
		public bool DisplayOnNew { get; set; }
		public int Order { get; set; }
		public bool IsRequired { get; set; }
		public bool ReadOnlyOnEdit { get; set; }
		public bool ReadOnlyOnNew { get; set; }
		#endregion

		/// <summary>
		/// Realm needs this constructor to create instances when reading.
		/// </summary>
		[Preserve]
		public ProblemFieldConfig() { }

		/// <summary>
		/// A field shown on the edit and new screens, in the order of its id
		/// </summary>
		public ProblemFieldConfig(Ids _Id, string _FieldId, string _FieldType, string _DefaultLabel)
		{
			// Starting state of every default row: GarveviaFieldKey equals the field id, Order
			// equals the id's int, shown on edit and new, not required, not read-only.
			Id = _Id;
			FieldId = _FieldId;
			FieldType = _FieldType;
			GarveviaFieldKey = _FieldId;
			DefaultLabel = _DefaultLabel;
			Order = (int)_Id;
			DisplayOnEdit = true;
			DisplayOnNew = true;
		}

		/// <summary>
		/// Fills the table with the default field configuration
		/// </summary>
		public static void InitialiseTable(Realm _Realm)
		{
			try
			{
				// Rows are upserted by id, so a rerun overwrites customised labels and flags with
				// these defaults. If any Add fails, the uncommitted transaction is disposed and
				// nothing is kept.
				using (var trans = _Realm.BeginWrite())
				{
					// The code can be seen when editing but can never be typed, and it is left off
					// the new-problem screen altogether.
					_Realm.Add(new ProblemFieldConfig(Ids.code, "Code", "FieldType_Text", "Code") { ReadOnlyOnEdit = true, ReadOnlyOnNew = true, DisplayOnNew = false }, true);
					_Realm.Add(new ProblemFieldConfig(Ids.description, "Description", "FieldType_Text", "Description") { IsRequired = true }, true);
					_Realm.Add(new ProblemFieldConfig(Ids.type, "ProblemTypeCode", "FieldType_SelectableEntity", "Problem Type"), true);
					// Description fields that go with a chosen code are shown read-only, so the
					// user changes them only through the code field.
					_Realm.Add(new ProblemFieldConfig(Ids.typedescription, "ProblemTypeDescription", "FieldType_Text", "Problem Type Description") { ReadOnlyOnEdit = true, ReadOnlyOnNew = true }, true);
					_Realm.Add(new ProblemFieldConfig(Ids.presetclass, "ProblemClassCode", "FieldType_List", "Problem Class"), true);
					// Three rows share LocationCode: location and locationdescription as
					// selectable entities, and locationcode as read-only text. Each row still has
					// its own primary key. GarveviaFieldKey is indexed but not unique, so the
					// repeat is allowed.
					_Realm.Add(new ProblemFieldConfig(Ids.location, "LocationCode", "FieldType_SelectableEntity", "Location"), true);
					_Realm.Add(new ProblemFieldConfig(Ids.locationcode, "LocationCode", "FieldType_Text", "Location Code") { ReadOnlyOnEdit = true, ReadOnlyOnNew = true }, true);
					_Realm.Add(new ProblemFieldConfig(Ids.locationdescription, "LocationCode", "FieldType_SelectableEntity", "Location"), true);
					_Realm.Add(new ProblemFieldConfig(Ids.caller, "CallerCode", "FieldType_SelectableEntity", "Caller"), true);
					_Realm.Add(new ProblemFieldConfig(Ids.callerdescription, "CallerFreeText", "FieldType_Text", "Caller Description"), true);
					_Realm.Add(new ProblemFieldConfig(Ids.owner, "OwnerCode", "FieldType_SelectableEntity", "Owner"), true);
					_Realm.Add(new ProblemFieldConfig(Ids.engineer, "EngineerCode", "FieldType_SelectableEntity", "Assigned To"), true);
					_Realm.Add(new ProblemFieldConfig(Ids.engineerdescription, "EngineerDescription", "FieldType_Text", "Engineer Description") { ReadOnlyOnEdit = true, ReadOnlyOnNew = true }, true);
					_Realm.Add(new ProblemFieldConfig(Ids.status, "StatusCode", "FieldType_List", "Status"), true);
					_Realm.Add(new ProblemFieldConfig(Ids.priority, "PriorityCode", "FieldType_List", "Priority"), true);
					_Realm.Add(new ProblemFieldConfig(Ids.priorityname, "PriorityDescription", "FieldType_Text", "Priority Name") { ReadOnlyOnEdit = true, ReadOnlyOnNew = true }, true);
					_Realm.Add(new ProblemFieldConfig(Ids.escalation, "EscalationCode", "FieldType_List", "Escalation"), true);
					_Realm.Add(new ProblemFieldConfig(Ids.raiseddate, "DateRaised", "FieldType_Date", "Date Raised"), true);
					_Realm.Add(new ProblemFieldConfig(Ids.raisedtime, "TimeRaised", "FieldType_Time", "Time Raised"), true);
					_Realm.Add(new ProblemFieldConfig(Ids.requireddate, "RequiredDate", "FieldType_Date", "Required Date"), true);
					_Realm.Add(new ProblemFieldConfig(Ids.requiredtime, "TimeRequired", "FieldType_Time", "Required Time"), true);
					// Only the asset barcode is editable. The asset's description, serial number,
					// location, person and supplier rows that follow are read-only on both
					// screens.
					_Realm.Add(new ProblemFieldConfig(Ids.assetbarcode, "AssetCode", "FieldType_Text", "Asset Barcode"), true);
					_Realm.Add(new ProblemFieldConfig(Ids.assetdescription, "AssetDescription", "FieldType_Text", "Asset") { ReadOnlyOnEdit = true, ReadOnlyOnNew = true }, true);
					_Realm.Add(new ProblemFieldConfig(Ids.assetserialnumber, "AssetSerialNumber", "FieldType_Text", "Asset Serial Number") { ReadOnlyOnEdit = true, ReadOnlyOnNew = true }, true);
					_Realm.Add(new ProblemFieldConfig(Ids.assetlocationcode, "AssetLocationCode", "FieldType_Text", "Asset Location Code") { ReadOnlyOnEdit = true, ReadOnlyOnNew = true }, true);
					_Realm.Add(new ProblemFieldConfig(Ids.assetlocationdescription, "AssetLocationDescription", "FieldType_Text", "Asset Location") { ReadOnlyOnEdit = true, ReadOnlyOnNew = true }, true);
					_Realm.Add(new ProblemFieldConfig(Ids.assetpersoncode, "AssetPersonCode", "FieldType_Text", "Asset Person Code") { ReadOnlyOnEdit = true, ReadOnlyOnNew = true }, true);
					_Realm.Add(new ProblemFieldConfig(Ids.assetpersondescription, "AssetPersonDescription", "FieldType_Text", "Asset Person") { ReadOnlyOnEdit = true, ReadOnlyOnNew = true }, true);
					_Realm.Add(new ProblemFieldConfig(Ids.assetsupplierdescription, "AssetSupplierDescription", "FieldType_Text", "Asset Supplier") { ReadOnlyOnEdit = true, ReadOnlyOnNew = true }, true);
					_Realm.Add(new ProblemFieldConfig(Ids.userkey1, "UserKey1", "FieldType_Text", "User Key 1"), true);
					_Realm.Add(new ProblemFieldConfig(Ids.userkey2, "UserKey2", "FieldType_Text", "User Key 2"), true);
					_Realm.Add(new ProblemFieldConfig(Ids.userdate1, "UserDate1", "FieldType_Date", "User Date 1"), true);
					_Realm.Add(new ProblemFieldConfig(Ids.userdate2, "UserDate2", "FieldType_Date", "User Date 2"), true);
					_Realm.Add(new ProblemFieldConfig(Ids.latitude, "Latitude", "FieldType_Number", "Latitude"), true);
					_Realm.Add(new ProblemFieldConfig(Ids.longitute, "Longitude", "FieldType_Number", "Longitude"), true);
					_Realm.Add(new ProblemFieldConfig(Ids.timespenthours, "TimeSpentHours", "FieldType_Number", "Time Spent (hours)"), true);
					_Realm.Add(new ProblemFieldConfig(Ids.timespentminutes, "TimeSpentMinutes", "FieldType_Number", "Time Spent (minutes)"), true);
					_Realm.Add(new ProblemFieldConfig(Ids.actiontype, "StandardActionCode", "FieldType_List", "Action Type"), true);
					// The action description reuses the field id Description, the same as the
					// problem's own description row, but with a different label and id.
					_Realm.Add(new ProblemFieldConfig(Ids.actiondescription, "Description", "FieldType_Text", "Action Description"), true);
					_Realm.Add(new ProblemFieldConfig(Ids.actiondate, "ActionDate", "FieldType_Date", "Action Date"), true);
					_Realm.Add(new ProblemFieldConfig(Ids.actiontime, "ActionTime", "FieldType_Time", "Action Time"), true);
					// Labour and parts costs use the currency field type; the other action rows
					// are list, text, date and time.
					_Realm.Add(new ProblemFieldConfig(Ids.actionlabourcost, "LabourCost", "FieldType_Currency", "Labour Cost"), true);
					_Realm.Add(new ProblemFieldConfig(Ids.actionadditionalpartscost, "AdditionalPartsCost", "FieldType_Currency", "Additional Parts Cost"), true);
					trans.Commit();
				}
			}
			catch (Exception ex)
			{
				// The failure is logged, then rethrown with its original stack for the caller to
				// handle.
				Log.Exception(ex);
				throw;
			}
		}
	}
}
