using System;

using Realms;

using PelleRel.Common.Diagnostics;
using PelleRel.Common.Interfaces;

namespace PelleRel.Common.LocalModel
{
	/// <summary>
	/// Field configuration of the problem type screen: the fields it shows, their order, labels and rules
	/// </summary>
	[Preserve(AllMembers = true)]
	public class ProblemTypesFieldConfig : RealmObject, ILabeller, IFieldConfig
	{
		public enum Ids
		{
			description,
			presetclassname
		}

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

		[Preserve]
		public ProblemTypesFieldConfig() { }

		/// <summary>
		/// A field shown on the edit and new screens, in the order of its id
		/// </summary>
		public ProblemTypesFieldConfig(Ids _Id, string _FieldId, string _FieldType, string _DefaultLabel)
		{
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
				using (var trans = _Realm.BeginWrite())
				{
					_Realm.Add(new ProblemTypesFieldConfig(Ids.description, "Description", "FieldType_Text", "Description") { IsRequired = true }, true);
					_Realm.Add(new ProblemTypesFieldConfig(Ids.presetclassname, "PresetClassCode", "FieldType_List", "Problem Class"), true);
					trans.Commit();
				}
			}
			catch (Exception ex)
			{
				Log.Exception(ex);
				throw;
			}
		}
	}
}
