using System.Collections.Generic;
using GalmeVio.Domain;

namespace GalmeVio.Model
{
    /// <summary>
    /// HC Smart User's searches are made up of criteria which ae built using this data structure.
    /// </summary>
    /// <remarks>Key, Oper and Value are populated directly from
    /// user input. Prop and IsOrFilter are used in constructing
    /// the TSQL where clause.</remarks>
    public interface ISearchFilterExtended : IListFilterItem
    {
        // extended properties for screen behaviours
        bool AllowFolderTree { get; set; }
        List<string> ChildFolderCodes { get; set; }
        string ChildModelType { get; set; }
        int DisplayIndex { get; set; }
        string EditMask { get; set; }
        string FieldAlias { get; set; }
        string FieldValueFormatted { get; set; }
        string FieldValueFormatted2 { get; set; }
        /// <summary>
        /// Operator choices and option values are ShortListItem lists, kept apart from the
        /// criterion values inherited from IListFilterItem.
        /// </summary>
        List<ShortListItem> FilterOperatorsList { get; set; }
        string FilterUserKey { get; set; }
        bool HasMetaData { get; set; }
        bool IsAllowOrderBy { get; set; }
        bool IsIncludeClause { get; set; }
        bool IsMandatory { get; set; }
        /// <summary>
        /// MaxLength is a plain int and cannot be null, so any meaning of zero is left to the
        /// implementation.
        /// </summary>
        int MaxLength { get; set; }
        List<ShortListItem> OptionList { get; set; }
        string PreferredUi { get; set; }
    }
}
