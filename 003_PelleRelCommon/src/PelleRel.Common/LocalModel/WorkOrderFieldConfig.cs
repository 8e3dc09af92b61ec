/*
 * Stores, as Realm rows keyed by an enum value, how each field of the maintenance work order
 * screen is shown: the data field it binds to, its input type, its label, its position and whether
 * it is displayed, required or read-only. The constructor turns each enum value into a row with
 * shared defaults, and its number also becomes the row's Order. InitialiseTable builds the whole
 * default set in one write transaction, and the object initialisers there override the defaults
 * field by field.
 */
using System;

using Realms;

using PelleRel.Common.Diagnostics;
using PelleRel.Common.Interfaces;

namespace PelleRel.Common.LocalModel
{
	/// <summary>
	/// Field configuration of the maintenance work order screen: the fields it shows, their order, labels and rules
	/// </summary>
	[Preserve(AllMembers = true)]
	public class WorkOrderFieldConfig : RealmObject, ILabeller, IFieldConfig
	{
		/// <summary>
		/// The numbers of these members are stored as primary keys and copied into Order, so their
		/// order matters: code is 0, description 1, and actionadditionalpartscost 36, the last of
		/// the 37. Inserting or reordering a member shifts every later number and changes which
		/// stored row each name reads.
		/// </summary>
		public enum Ids
		{
			code,
			description,
			taskcode,
			taskname,
			presetclass,
			location,
			locationcode,
			locationdescription,
			caller,
			callerdescription,
			engineer,
			engineercode,
			status,
			priority,
			priorityname,
			raiseddate,
			servicedate,
			servicetime,
			assetbarcode,
			assetdescription,
			assetlocation,
			assetlocationcode,
			assetcondition,
			userkey1,
			userkey2,
			latitude,
			longitute,
			timespenthours,
			timespentminutes,
			standardactions,
			actiondate,
			actiontime,
			actionduration,
			actioncost,
			actionpartscost,
			actionlabourcost,
			actionadditionalpartscost
		}

		/// <summary>
		/// Each constant is the number of one Ids member: Locations is 7 (locationdescription, not
		/// location), Engineer 10, StatusDescription 12, PriorityDescription 13 and ServiceDate 16.
		/// </summary>
		public const int Locations = (int)Ids.locationdescription;
		public const int Engineer = (int)Ids.engineer;
		public const int StatusDescription = (int)Ids.status;
		public const int PriorityDescription = (int)Ids.priority;
		public const int ServiceDate = (int)Ids.servicedate;

		/// <summary>
		/// Realm persists the id as a plain int in a column named Id; the public Id property below
		/// is the typed view of it.
		/// </summary>
		[PrimaryKey]
		[Preserve]
		[MapTo("Id")]
		private int _Id { get; set; }

		/// <summary>
		/// The casts do no range check, so a stored int with no matching member reads back as an
		/// unnamed Ids value.
		/// </summary>
		public Ids Id
		{
			get { return (Ids)_Id; }
			set { _Id = (int)value; }
		}

		#region ILabeller
		public string Label { get; set; }
		public string DefaultLabel { get; set; }
		/// <summary>
		/// Indexed for lookups by key. It need not be unique: several rows are built with the same
		/// FieldId, which the constructor copies in here.
		/// </summary>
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

		[Preserve]
		public WorkOrderFieldConfig() { }

		/// <summary>
		/// A field shown on the edit and new screens, in the order of its id
		/// </summary>
		public WorkOrderFieldConfig(Ids _Id, string _FieldId, string _FieldType, string _DefaultLabel)
		{
			Id = _Id;
			FieldId = _FieldId;
			FieldType = _FieldType;
			// The key starts equal to FieldId, so location, locationcode and locationdescription
			// all get "LocationCode", and engineer and engineercode both get "EngineerCode".
			GarveviaFieldKey = _FieldId;
			DefaultLabel = _DefaultLabel;
			// Screen order follows the enum, e.g. status gets Order 12 and priority 13.
			Order = (int)_Id;
			// Every field starts visible on both screens; IsRequired and both read-only flags stay
			// false unless an initialiser sets them.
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
				// All rows go in one transaction. If any Add throws, the using block disposes the
				// transaction without a commit, so none of the rows are written.
				using (var trans = _Realm.BeginWrite())
				{
					// The second argument to Add makes it an upsert on the primary key: a row with
					// the same Id is overwritten in every property, including Label, which the
					// constructor leaves null. The code is read-only on both screens and hidden
					// when creating.
					_Realm.Add(new WorkOrderFieldConfig(Ids.code, "Code", "FieldType_Text", "Code") { ReadOnlyOnEdit = true, ReadOnlyOnNew = true, DisplayOnNew = false }, true);
					_Realm.Add(new WorkOrderFieldConfig(Ids.description, "Description", "FieldType_Text", "Description") { IsRequired = true }, true);
					_Realm.Add(new WorkOrderFieldConfig(Ids.taskcode, "TaskCode", "FieldType_Text", "Task Code") { ReadOnlyOnEdit = true, ReadOnlyOnNew = true }, true);
					_Realm.Add(new WorkOrderFieldConfig(Ids.taskname, "TaskDescription", "FieldType_Text", "Task") { ReadOnlyOnEdit = true, ReadOnlyOnNew = true }, true);
					_Realm.Add(new WorkOrderFieldConfig(Ids.presetclass, "PresetClassCode", "FieldType_List", "Work Order Class"), true);
					_Realm.Add(new WorkOrderFieldConfig(Ids.location, "LocationCode", "FieldType_Text", "Location") { ReadOnlyOnEdit = true, ReadOnlyOnNew = true }, true);
					_Realm.Add(new WorkOrderFieldConfig(Ids.locationcode, "LocationCode", "FieldType_Text", "Location Code") { ReadOnlyOnEdit = true, ReadOnlyOnNew = true }, true);
					// Of the three rows bound to LocationCode, this one is the editable,
					// selectable entity; the other two show the same field as read-only text.
					_Realm.Add(new WorkOrderFieldConfig(Ids.locationdescription, "LocationCode", "FieldType_SelectableEntity", "Location"), true);
					_Realm.Add(new WorkOrderFieldConfig(Ids.caller, "CallerCode", "FieldType_Text", "Caller") { ReadOnlyOnEdit = true, ReadOnlyOnNew = true }, true);
					_Realm.Add(new WorkOrderFieldConfig(Ids.callerdescription, "CallerDescription", "FieldType_Text", "Caller Description") { ReadOnlyOnEdit = true, ReadOnlyOnNew = true }, true);
					// The engineer is picked as a selectable entity, while engineercode shows the
					// same EngineerCode field as read-only text.
					_Realm.Add(new WorkOrderFieldConfig(Ids.engineer, "EngineerCode", "FieldType_SelectableEntity", "Engineer"), true);
					_Realm.Add(new WorkOrderFieldConfig(Ids.engineercode, "EngineerCode", "FieldType_Text", "Engineer Code") { ReadOnlyOnEdit = true, ReadOnlyOnNew = true }, true);
					_Realm.Add(new WorkOrderFieldConfig(Ids.status, "StatusCode", "FieldType_List", "Status"), true);
					_Realm.Add(new WorkOrderFieldConfig(Ids.priority, "PriorityCode", "FieldType_List", "Priority"), true);
					_Realm.Add(new WorkOrderFieldConfig(Ids.priorityname, "PriorityDescription", "FieldType_Text", "Priority Name") { ReadOnlyOnEdit = true, ReadOnlyOnNew = true }, true);
					_Realm.Add(new WorkOrderFieldConfig(Ids.raiseddate, "DateRaised", "FieldType_Date", "Date Raised") { ReadOnlyOnEdit = true, ReadOnlyOnNew = true }, true);
					_Realm.Add(new WorkOrderFieldConfig(Ids.servicedate, "ServiceDate", "FieldType_Date", "Service Date"), true);
					_Realm.Add(new WorkOrderFieldConfig(Ids.servicetime, "ServiceTime", "FieldType_Time", "Service Time"), true);
					_Realm.Add(new WorkOrderFieldConfig(Ids.assetbarcode, "AssetCode", "FieldType_Text", "Asset Barcode") { ReadOnlyOnEdit = true, ReadOnlyOnNew = true }, true);
					_Realm.Add(new WorkOrderFieldConfig(Ids.assetdescription, "AssetDescription", "FieldType_Text", "Asset") { ReadOnlyOnEdit = true, ReadOnlyOnNew = true }, true);
					_Realm.Add(new WorkOrderFieldConfig(Ids.assetlocation, "AssetLocationDescription", "FieldType_Text", "Asset Location") { ReadOnlyOnEdit = true, ReadOnlyOnNew = true }, true);
					_Realm.Add(new WorkOrderFieldConfig(Ids.assetlocationcode, "AssetLocationCode", "FieldType_Text", "Asset Location Code") { ReadOnlyOnEdit = true, ReadOnlyOnNew = true }, true);
					_Realm.Add(new WorkOrderFieldConfig(Ids.assetcondition, "ConditionCode", "FieldType_List", "Asset Condition"), true);
					_Realm.Add(new WorkOrderFieldConfig(Ids.userkey1, "UserKey1", "FieldType_Text", "User Key 1"), true);
					_Realm.Add(new WorkOrderFieldConfig(Ids.userkey2, "UserKey2", "FieldType_Text", "User Key 2"), true);
					_Realm.Add(new WorkOrderFieldConfig(Ids.latitude, "Latitude", "FieldType_Number", "Latitude"), true);
					_Realm.Add(new WorkOrderFieldConfig(Ids.longitute, "Longitude", "FieldType_Number", "Longitude"), true);
					_Realm.Add(new WorkOrderFieldConfig(Ids.timespenthours, "TimeSpentHours", "FieldType_Number", "Time Spent (hours)"), true);
					_Realm.Add(new WorkOrderFieldConfig(Ids.timespentminutes, "TimeSpentMinutes", "FieldType_Number", "Time Spent (minutes)"), true);
					_Realm.Add(new WorkOrderFieldConfig(Ids.standardactions, "StandardActionCode", "FieldType_List", "Standard Action"), true);
					_Realm.Add(new WorkOrderFieldConfig(Ids.actiondate, "ActionDate", "FieldType_Date", "Action Date"), true);
					_Realm.Add(new WorkOrderFieldConfig(Ids.actiontime, "ActionTime", "FieldType_Time", "Action Time"), true);
					_Realm.Add(new WorkOrderFieldConfig(Ids.actionduration, "Duration", "FieldType_Number", "Duration"), true);
					_Realm.Add(new WorkOrderFieldConfig(Ids.actioncost, "Cost", "FieldType_Currency", "Cost") { ReadOnlyOnEdit = true, ReadOnlyOnNew = true }, true);
					_Realm.Add(new WorkOrderFieldConfig(Ids.actionpartscost, "PartsCost", "FieldType_Currency", "Parts Cost") { ReadOnlyOnEdit = true, ReadOnlyOnNew = true }, true);
					_Realm.Add(new WorkOrderFieldConfig(Ids.actionlabourcost, "LabourCost", "FieldType_Currency", "Labour Cost"), true);
					_Realm.Add(new WorkOrderFieldConfig(Ids.actionadditionalpartscost, "AdditionalPartsCost", "FieldType_Currency", "Additional Parts Cost"), true);
					trans.Commit();
				}
			}
			catch (Exception ex)
			{
				// The error is logged and then rethrown with its original stack, so the caller
				// still sees the failure.
				Log.Exception(ex);
				throw;
			}
		}
	}
}
