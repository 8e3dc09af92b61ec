/*
 * Declares a settable contract, not an ICodeEntity, made of a column name list, two Hashtable
 * maps, numeric counts and widths, a flag and string codes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
namespace GalmeVio.Domain
{
    /// <summary>
    /// ISavedSearchGridOptions
    /// </summary>
    public interface ISavedSearchGridOptions
    {
        G.Entities ListType { get; set; }
        int NumColumns { get; set; }
        string Code { get; set; }
        List<string> ColNames { get; set; }
        /// <summary>
        /// Hashtable is non-generic, so its keys and values are object; readers must cast them, and
        /// a cast fails at run time on an unexpected type.
        /// </summary>
        Hashtable ColWidths { get; set; }
        Hashtable ColOrders { get; set; }
        string SortColumn { get; set; }
        string ColSortOrderDesc { get; set; }
        int MaxRecords { get; set; }
        string WorkGroupCode { get; set; }
        Boolean CriteriaVisible { get; set; }
        string GridFields { get; set; }
        decimal DesktopGridWidth { get; set; }
        string PresetClassCode { get; set; }
    }
}
