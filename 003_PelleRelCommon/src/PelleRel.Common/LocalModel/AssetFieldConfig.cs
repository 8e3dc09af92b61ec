/*
 * Keeps one Realm row per field of the asset screen, keyed by the int of the field's Ids member,
 * and seeds the table with defaults. Each default row takes its display order from that same int
 * and uses its field id as GarveviaFieldKey. In the defaults only the description is required, and
 * every field is shown on edit and new and stays editable.
 */
using System;

using Realms;

using PelleRel.Common.Diagnostics;
using PelleRel.Common.Interfaces;

namespace PelleRel.Common.LocalModel
{
	/// <summary>
	/// Field configuration of the asset screen: the fields it shows, their order, labels and rules
	/// </summary>
	[Preserve(AllMembers = true)]
	public class AssetFieldConfig : RealmObject, ILabeller, IFieldConfig
	{
		/// <summary>
		/// Each member's int is both the primary key and the default order, e.g. barcode 0, rfid
		/// 12, longitute 18. Inserting a member before others shifts the ids of rows already
		/// stored, so new members go at the end.
		/// </summary>
		public enum Ids
		{
			barcode,
			product,
			assettype,
			description,
			serialnumber,
			status,
			condition,
			location,
			deflocation,
			person,
			defperson,
			costcentrename,
			rfid,
			userkey1,
			userkey2,
			userdate1,
			userdate2,
			latitude,
			longitute
		}

		/// <summary>
		/// Realm stores this int under the column name Id. Id below is the typed view and casts on
		/// each get and set; an int with no matching member still casts without error.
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
		/// Realm needs a parameterless constructor to build the objects it reads back.
		/// </summary>
		[Preserve]
		public AssetFieldConfig() { }

		/// <summary>
		/// A field shown on the edit and new screens, in the order of its id
		/// </summary>
		public AssetFieldConfig(Ids _Id, string _FieldId, string _FieldType, string _DefaultLabel)
		{
			// GarveviaFieldKey starts equal to the field id; IsRequired and both read-only flags
			// stay false unless the caller's initializer sets them.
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
				// Add with update true replaces a stored row with the same id, so rerunning this
				// resets every row, Label included, to these defaults. If any Add throws, the
				// transaction is disposed without Commit and nothing is written.
				using (var trans = _Realm.BeginWrite())
				{
					_Realm.Add(new AssetFieldConfig(Ids.barcode, "Barcode", "FieldType_Text", "Barcode"), true);
					_Realm.Add(new AssetFieldConfig(Ids.product, "ProductCode", "FieldType_SelectableEntity", "Product"), true);
					_Realm.Add(new AssetFieldConfig(Ids.assettype, "AssetTypeCode", "FieldType_SelectableEntity", "Asset Type"), true);
					_Realm.Add(new AssetFieldConfig(Ids.description, "Description", "FieldType_Text", "Description") { IsRequired = true }, true);
					_Realm.Add(new AssetFieldConfig(Ids.serialnumber, "SerialNumber", "FieldType_Text", "Serial Number"), true);
					_Realm.Add(new AssetFieldConfig(Ids.status, "StatusCode", "FieldType_List", "Status"), true);
					_Realm.Add(new AssetFieldConfig(Ids.condition, "ConditionCode", "FieldType_List", "Condition"), true);
					_Realm.Add(new AssetFieldConfig(Ids.location, "LocationCode", "FieldType_SelectableEntity", "Location"), true);
					_Realm.Add(new AssetFieldConfig(Ids.deflocation, "DefLocationCode", "FieldType_SelectableEntity", "Default Location"), true);
					_Realm.Add(new AssetFieldConfig(Ids.person, "PersonCode", "FieldType_SelectableEntity", "Person"), true);
					_Realm.Add(new AssetFieldConfig(Ids.defperson, "DefPersonCode", "FieldType_SelectableEntity", "Default Person"), true);
					_Realm.Add(new AssetFieldConfig(Ids.costcentrename, "CostCentreCode", "FieldType_SelectableEntity", "Cost Centre"), true);
					_Realm.Add(new AssetFieldConfig(Ids.rfid, "RFID", "FieldType_Rfid", "RFID"), true);
					_Realm.Add(new AssetFieldConfig(Ids.userkey1, "UserKey1", "FieldType_Text", "User Key 1"), true);
					_Realm.Add(new AssetFieldConfig(Ids.userkey2, "UserKey2", "FieldType_Text", "User Key 2"), true);
					_Realm.Add(new AssetFieldConfig(Ids.userdate1, "UserDate1", "FieldType_Date", "User Date 1"), true);
					_Realm.Add(new AssetFieldConfig(Ids.userdate2, "UserDate2", "FieldType_Date", "User Date 2"), true);
					_Realm.Add(new AssetFieldConfig(Ids.latitude, "Latitude", "FieldType_Number", "Latitude"), true);
					_Realm.Add(new AssetFieldConfig(Ids.longitute, "Longitude", "FieldType_Number", "Longitude"), true);
					trans.Commit();
				}
			}
			catch (Exception ex)
			{
				// The exception is logged and then rethrown unchanged to the caller.
				Log.Exception(ex);
				throw;
			}
		}
	}
}
