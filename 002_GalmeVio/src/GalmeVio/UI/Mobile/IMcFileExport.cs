namespace GalmeVio.UI.Mobile
{
    public interface IMcFileExport
    {
        G.Entities Entity { get; set; }
        /// <summary>
        /// PageSize and PresetPageSize are separate, so presets can be paged at a different size
        /// from the main records.
        /// </summary>
        int PageSize { get; set; }
        int PresetPageSize { get; set; }
        /// <summary>
        /// LastChangeDate is a string, so its format is not checked by this type.
        /// </summary>
        string LastChangeDate { get; set; }

        bool IsUseSQLPresets { get; set; }
        bool IsUseSQLMoreText { get; set; }
        bool IsZipFiles { get; set; }
        bool IsSetComplete { get; set; }

        // Global filters (formerly Search param in WebAPI method)
        string GlobalClass { get; set; }
        string StdClass { get; set; }

        // HC SmartUser Filters intended to support writing cached data
        // VALUES MUST BE SAVED SEARCHES
        string SearchCodeAsset { get; set; }
        string SearchCodeProblem { get; set; }
        string SearchCodeStock { get; set; }
        string SearchCodeWorkOrder { get; set; }

        // Implementations that can be switchable on a per operator
        // using the shared web domain, they must supply an operator code.
        string SaveAsUser { get; set; }
    }
}
