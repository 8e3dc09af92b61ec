/*
 * Keeps one Realm row per field of the cost centre screen, keyed by the int of its Ids member, and
 * seeds the table with defaults. The defaults put description first and make it the only required
 * field. Apart from rfid, every field is plain text, and all of them are shown and editable on
 * both screens.
 */
using System;

using Realms;

using PelleRel.Common.Diagnostics;
using PelleRel.Common.Interfaces;

namespace PelleRel.Common.LocalModel
{
	/// <summary>
	/// Field configuration of the cost centre screen: the fields it shows, their order, labels and rules
	/// </summary>
	[Preserve(AllMembers = true)]
	public class CostCentreFieldConfig : RealmObject, ILabeller, IFieldConfig
	{
		/// <summary>
		/// Each member's int is both the stored key and the default order: description 0, barcode
		/// 1, gps 16. Members added anywhere but the end would renumber the rows already saved.
		/// </summary>
		public enum Ids
		{
			description,
			barcode,
			rfid,
			addressline1,
			addressline2,
			addressline3,
			city,
			state,
			country,
			postcode,
			contactname,
			contactposition,
			contactphone,
			contactfax,
			contactdepartment,
			url,
			gps
		}

		/// <summary>
		/// Only this int is persisted, under the name Id; the enum property casts it both ways on
		/// each access.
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
		/// Realm uses this constructor when it materialises rows from the file.
		/// </summary>
		[Preserve]
		public CostCentreFieldConfig() { }

		/// <summary>
		/// A field shown on the edit and new screens, in the order of its id
		/// </summary>
		public CostCentreFieldConfig(Ids _Id, string _FieldId, string _FieldType, string _DefaultLabel)
		{
			// Order copies the enum's int, so defaults appear in declaration order. Required and
			// read-only stay false here and are set through object initializers.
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
				// Each Add upserts by primary key, so calling this again overwrites existing rows
				// with the defaults. A throw before Commit leaves the file unchanged when the
				// transaction is disposed.
				using (var trans = _Realm.BeginWrite())
				{
					_Realm.Add(new CostCentreFieldConfig(Ids.description, "Description", "FieldType_Text", "Description") { IsRequired = true }, true);
					_Realm.Add(new CostCentreFieldConfig(Ids.barcode, "Barcode", "FieldType_Text", "Barcode"), true);
					_Realm.Add(new CostCentreFieldConfig(Ids.rfid, "RFID", "FieldType_Rfid", "RFID"), true);
					_Realm.Add(new CostCentreFieldConfig(Ids.addressline1, "AddressLine1", "FieldType_Text", "Address Line 1"), true);
					_Realm.Add(new CostCentreFieldConfig(Ids.addressline2, "AddressLine2", "FieldType_Text", "Address Line 2"), true);
					_Realm.Add(new CostCentreFieldConfig(Ids.addressline3, "AddressLine3", "FieldType_Text", "Address Line 3"), true);
					_Realm.Add(new CostCentreFieldConfig(Ids.city, "City", "FieldType_Text", "City"), true);
					_Realm.Add(new CostCentreFieldConfig(Ids.state, "State", "FieldType_Text", "State"), true);
					_Realm.Add(new CostCentreFieldConfig(Ids.country, "Country", "FieldType_Text", "Country"), true);
					_Realm.Add(new CostCentreFieldConfig(Ids.postcode, "PostCode", "FieldType_Text", "Post Code"), true);
					_Realm.Add(new CostCentreFieldConfig(Ids.contactname, "Name", "FieldType_Text", "Contact Name"), true);
					_Realm.Add(new CostCentreFieldConfig(Ids.contactposition, "ContactPosition", "FieldType_Text", "Contact Position"), true);
					_Realm.Add(new CostCentreFieldConfig(Ids.contactphone, "ContactPhone", "FieldType_Text", "Contact Phone"), true);
					_Realm.Add(new CostCentreFieldConfig(Ids.contactfax, "ContactFax", "FieldType_Text", "Contact Fax"), true);
					_Realm.Add(new CostCentreFieldConfig(Ids.contactdepartment, "ContactDepartment", "FieldType_Text", "Contact Department"), true);
					_Realm.Add(new CostCentreFieldConfig(Ids.url, "URL", "FieldType_Text", "URL"), true);
					_Realm.Add(new CostCentreFieldConfig(Ids.gps, "GPS", "FieldType_Text", "GPS"), true);
					trans.Commit();
				}
			}
			catch (Exception ex)
			{
				// Logging happens here, and the bare throw keeps the original stack trace.
				Log.Exception(ex);
				throw;
			}
		}
	}
}
