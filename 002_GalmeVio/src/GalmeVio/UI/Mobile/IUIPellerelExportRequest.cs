namespace GalmeVio.UI.Mobile
{
    public interface IUIPellerelExportRequest
    {
        // using strings because this is driven by python code that will not always
        // be strictly typed like C#
        string JobNumber { get; set; }
        string Entity { get; set; }
        /// <summary>
        /// PageSize is an int even though the fields around it are strings, so callers must send a
        /// whole number.
        /// </summary>
        int PageSize { get; set; }
        string LastChangeDate { get; set; }

        // Global filters (formerly Search param in WebAPI method)
        string GlobalClass { get; set; }
        string StdClass { get; set; }

        // HC SmartUser Filters intended to support writing cached data
        string SavedSearch { get; set; }

        int[] pg { get; set; }
    }
}
