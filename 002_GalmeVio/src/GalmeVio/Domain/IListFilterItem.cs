namespace GalmeVio.Domain
{
    using static GalmeVio.G;

    public interface IListFilterItem
    {
        /// <summary>
        /// The unique Id is required for serialization of AngularJs chips components.
        /// </summary>
        string Id { get; set; }

        string Operator { get; set; }

        /// <summary>
        /// This is the data type as named in the HC DLL.
        /// </summary>
        string Property { get; set; }

        string MapField { get; set; }

        object Value { get; set; }

        object Value2 { get; set; }

        string RelativeDateScope { get; set; }

        string RelativeDateType { get; set; }

        int ReletiveDateInterval { get; set; }

        G.Entities ChildFolderType { get; set; }

        bool IsOrFilter { get; set; }

        string SelTypeName { get; set; }

        string ChildTypeDisplayName { get; set; }

        /// <summary>
        /// If filtering on a folder, should we include child
        /// folders and their records. (by default yes).
        /// </summary>
        int IncludeBelow { get; set; }
    }
}
