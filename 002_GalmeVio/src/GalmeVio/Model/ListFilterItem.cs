using static GalmeVio.G;
using GalmeVio.Domain;
using System;
using System.Collections.Generic;

namespace GalmeVio.Model
{
    /// <summary>
    /// Used in the List Data screens when a search filter is chosen.
    /// </summary>
    [Serializable]
    public class ListFilterItem : IListFilterItem
    {
        /// <summary>
        /// Initialises the fields.
        /// </summary>
        public ListFilterItem()
        {
            // Strings start as "" rather than null. RelativeDateScope is not set here and stays
            // null. IncludeBelow stays 0, which by its summary leaves child folders out.
            Id = "";
            Operator = "";
            Property = "";
            MapField = "";
            Value = "";
            // Value2 stays null; by its summary it is only needed for a Between operator.
            Value2 = null;
            RelativeDateType = "";
            // The interval starts at 1, not 0.
            ReletiveDateInterval = 1;
            // None means no child folder type is chosen.
            ChildFolderType = Entities.None;
            IsOrFilter = false;
            SelTypeName = "";
            ChildTypeDisplayName = "";
        }

        /// <summary>
        /// The filter ID.
        /// </summary>
        public string Id { get; set; }
        
        /// <summary>
        /// The SQL operator. GreaterThan etc.
        /// </summary>
        public string Operator { get; set; }
        
        /// <summary>
        /// The filter property, AL_WARRANTY_DATE etc.
        /// </summary>
        public string Property { get; set; }
        
        /// <summary>
        /// The map field.
        /// </summary>
        public string MapField { get; set; }
        
        /// <summary>
        /// The filter's main value, a date for example.
        /// </summary>
        public object Value { get; set; }
        
        /// <summary>
        /// A filter's secondary value, usually for a Between operator.
        /// </summary>
        public object Value2 { get; set; }
        
        /// <summary>
        /// The weekday relative date scope: Day, Week, Month and so on.
        /// </summary>
        public string RelativeDateScope { get; set; }
                        
        /// <summary>
        /// The weekday relative date type: Before, After and so on.
        /// </summary>
        public string RelativeDateType { get; set; }
        
        /// <summary>
        /// Used for weekday relative date.
        /// </summary>
        public int ReletiveDateInterval { get; set; }
        
        /// <summary>
        /// A child folder's type.
        /// </summary>
        public Entities ChildFolderType { get; set; }
        
        /// <summary>
        /// Flag.
        /// </summary>
        public bool IsOrFilter { get; set; }
        
        /// <summary>
        /// The asset type name for asset class filters.
        /// </summary>
        public string SelTypeName { get; set; }
        
        /// <summary>
        /// The type of entity in a child folder, selection in dropdown.
        /// </summary>
        public string ChildTypeDisplayName { get; set; }
        
        /// <summary>
        /// The selected folder for the relevant filter type. Specify 1 to include child folders.
        /// </summary>
        public int IncludeBelow { get; set; }
    }
}
