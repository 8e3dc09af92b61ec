using GalmeVio.Domain;
using System.Collections.Generic;

namespace GalmeVio.UI.Mobile
{
    /// <summary>
    /// Provides an external entity surface to HC Smart System for a "mini" summary after 
    /// scanning a barcode.
    /// </summary>
    /// <remarks>
    /// When a Barcode scan includes ?actiontype=IssueReturn we return Asset + any related Problem/WorkOrder JSON 
    /// which is then stored client-side in the payload field of a new HCEvent WO  in EventHistory dbo for the Asset.
    /// </remarks>
    public interface IUiIssueReturnMini
    {   // fields relating to asset
        string Code { get; set; }
        string Barcode { get; set; }
        string Description { get; set; }
        /// <summary>
        /// EntityType holds the typed value and EntityTypeName holds its text, and each is set
        /// separately.
        /// </summary>
        G.Entities EntityType { get; set; }
        string EntityTypeName { get; set; }
        string StatusCode { get; set; }
        /// <summary>
        /// These asset codes record where the scanned asset currently sits.
        /// </summary>
        string AssetCostCentreCode { get; set; }
        string AssetLocationCode { get; set; }
        string AssetPersonCode { get; set; }
        
        // foreign keys that will help Return action to locate 
        // their own related entities
        List<string> AssetProblems { get; set; }
        /// <summary>
        /// Work orders are listed apart from problems, so each return path can find its own
        /// records.
        /// </summary>
        List<string> AssetWorkOrders { get; set; }

        // To support stock ordering activity on Barcode Scan
        List<UiStockItemMini> StockItems { get; set; }

        // support for IsRecordInUserDomain to enable auth after a scan
        G.IsRecordInUserDomain IsRecordInUserDomain { get; set; }
    }
}
