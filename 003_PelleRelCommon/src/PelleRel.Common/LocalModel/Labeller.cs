using System;
using System.Collections.Generic;
using System.Linq;
using PelleRel.Common.Diagnostics;
using PelleRel.Common.Interfaces;
using Realms;

namespace PelleRel.Common.LocalModel
{
	/// <summary>
	/// Reads the texts of the screens from the label tables: the label the server gave, else the default label.
	/// </summary>
	public static class Labeller
	{
		/// <summary>
		/// The label tables with the method that fills them with their defaults
		/// </summary>
		private static readonly Dictionary<Type, Action<Realm>> s_Tables = new Dictionary<Type, Action<Realm>>
		{
			{ typeof(MainMenuLabels), MainMenuLabels.InitialiseTable },
			{ typeof(AssetFieldConfig), AssetFieldConfig.InitialiseTable },
			{ typeof(ProblemFieldConfig), ProblemFieldConfig.InitialiseTable },
			{ typeof(WorkOrderFieldConfig), WorkOrderFieldConfig.InitialiseTable },
			{ typeof(AssetTypeFieldConfig), AssetTypeFieldConfig.InitialiseTable },
			{ typeof(LocationsFieldConfig), LocationsFieldConfig.InitialiseTable },
			{ typeof(PeopleFieldConfig), PeopleFieldConfig.InitialiseTable },
			{ typeof(ProductsFieldConfig), ProductsFieldConfig.InitialiseTable },
			{ typeof(CostCentreFieldConfig), CostCentreFieldConfig.InitialiseTable },
			{ typeof(SupplierFieldConfig), SupplierFieldConfig.InitialiseTable },
			{ typeof(ProblemTypesFieldConfig), ProblemTypesFieldConfig.InitialiseTable },
			{ typeof(StockTransferFieldConfig), StockTransferFieldConfig.InitialiseTable },
			{ typeof(StockManagementFieldConfig), StockManagementFieldConfig.InitialiseTable },
			{ typeof(StockManagementPropertiesFieldConfig), StockManagementPropertiesFieldConfig.InitialiseTable },
			{ typeof(StockCaptureFieldConfig), StockCaptureFieldConfig.InitialiseTable },
		};

		/// <summary>
		/// Gets the text of a label of the table <typeparamref name="T"/>; a table still empty is filled with its defaults first.
		/// </summary>
		/// <param name="_Id">Id of the label in its table</param>
		public static string Get<T>(int _Id) where T : RealmObject, ILabeller
		{
			var realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
			var label = realm.Find<T>(_Id);
			// Defaults are seeded only if all of these hold: the label is missing, the table is
			// wholly empty, the type has an initialiser, and no write transaction is open, since
			// the initialiser begins its own. A table with rows that lacks this id is not
			// refilled.
			if (label == null && !realm.IsInTransaction && !realm.All<T>().Any() && s_Tables.TryGetValue(typeof(T), out var initialise))
			{
				initialise(realm);
				label = realm.Find<T>(_Id);
			}

			// A missing label is logged and shown as an empty string, not an exception.
			if (label == null)
			{
				Log.Debug($"Labeller: no label {_Id} in {typeof(T).Name}");
				return string.Empty;
			}

			// A non-empty label from the server wins over the default.
			return string.IsNullOrEmpty(label.Label) ? label.DefaultLabel : label.Label;
		}

		/// <summary>
		/// Gets the text of a label of the main menu labels
		/// </summary>
		public static string Get(int _Id) => Get<MainMenuLabels>(_Id);
	}
}
