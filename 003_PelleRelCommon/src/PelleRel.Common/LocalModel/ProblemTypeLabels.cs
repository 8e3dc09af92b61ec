/*
 * Persists one configurable label per problem-type custom field in Realm, keyed by the Ids enum
 * stored as an int.
 */
using System;

using Realms;

using PelleRel.Common.Diagnostics;
using PelleRel.Common.Interfaces;

namespace PelleRel.Common.LocalModel
{
	[Preserve(AllMembers = true)]
	public class ProblemTypeLabels : RealmObject, ILabeller
	{
		/// <summary>
		/// Stored as ints 0 to 5 in declaration order, so reordering changes existing rows.
		/// </summary>
		public enum Ids
		{
			Location_CustomField,
			Department_CustomField,
			Person_CustomField,
			Other_CustomField,
			Repair_CustomField,
			Fault_CustomField
		}

		/// <summary>
		/// Kept in the "Id" column; callers use the enum Id.
		/// </summary>
		[PrimaryKey]
		[Preserve]
		[MapTo("Id")]
		private int _Id { get; set; }
		[Preserve]
		public string Label { get; set; }
		[Preserve]
		public string DefaultLabel { get; set; }
		[Preserve]
		[Indexed]
		public string GarveviaFieldKey { get; set; }

		public Ids Id
		{
			get { return (Ids)_Id; }
			set { _Id = (int)value; }
		}

		[Preserve]
		public ProblemTypeLabels() { }

		public ProblemTypeLabels(Ids _Id, string _GarveviaFieldKey, string _DefaultLabel)
		{
			GarveviaFieldKey = _GarveviaFieldKey;
			DefaultLabel = _DefaultLabel;
			Id = _Id;
		}

		/// <summary>
		/// Opens the realm with the shared configuration and commits an empty write; failures are
		/// logged and rethrown.
		/// </summary>
		public static void InitialiseTable()
		{
			try
			{
				Realm db = Realm.GetInstance(Configuration.GetRealmConfiguration());
				using (var trans = db.BeginWrite())
				{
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
