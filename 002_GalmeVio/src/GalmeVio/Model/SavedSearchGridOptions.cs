/*
 * Holds a user's grid layout for a search: column names, widths and orders, sorting, the record
 * limit and display flags. The constructor gives most members neutral defaults.
 */
using System.Collections;
using System.Collections.Generic;
using GalmeVio.Domain;
using static GalmeVio.G;

namespace GalmeVio.Model
{
   /// <summary>
	/// Model class that represents a user's grid options for a specific search available to a user.
   /// </summary>
   public class SavedSearchGridOptions : ISavedSearchGridOptions
   {
		/// <summary>
		/// Default constructor
		/// </summary>
		public SavedSearchGridOptions()
		{
			ListType = Entities.None;
			Code = "";
			NumColumns = 0;
			ColNames = new List<string>();
			// ColWidths and ColOrders are untyped Hashtables, so callers must cast both keys and
			// values when reading them.
			ColWidths = new Hashtable();
			ColOrders = new Hashtable();
			SortColumn = "";
			ColSortOrderDesc = "";
			WorkGroupCode = "";
			// The criteria panel defaults to visible, which is the only boolean in this
			// constructor that starts true.
			CriteriaVisible = true;
			DesktopGridWidth = 0;
		}
		public Entities ListType { get; set; }

		public int NumColumns { get; set; }

		public string Code { get; set; }

		public List<string> ColNames { get; set; }
		
		public Hashtable ColWidths { get; set; }

		public Hashtable ColOrders { get; set; }

		public string SortColumn { get; set; }

        public string ColSortOrderDesc { get; set; }

		/// <summary>
		/// MaxRecords, GridFields and PresetClassCode are not set by the constructor, so they start
		/// as 0, null and null.
		/// </summary>
		public int MaxRecords { get; set; }

        public string WorkGroupCode { get; set; }

        public bool CriteriaVisible { get; set; }

        public string GridFields { get; set; }

        public decimal DesktopGridWidth { get; set; }

        public string PresetClassCode { get; set; }
    
   }
}
