using System.Collections.Generic;

//  Model for an asset summary. Derived from UIModel.
namespace GalmeVio.UI.Mobile
{
    /// <summary>
    ///  Model for an asset summary. Derived from UIModel.
    /// </summary>
    public class UIAssetSummary : UIModel
    {
        /// <summary>
        /// Barcode property: Primary barcode associated with an asset
        /// </summary>
        public string Barcode { get; set; }


        /// <summary>
        /// Condition property: State of a asset's repair
        /// </summary>
        public UICondition Condition { get; set; }

        /// <summary>
        /// Status property: the status of the asset
        /// </summary>
        public UIAssetStatus Status { get; set; }

        /// <summary>
        /// AssetBalance property: The balance of asset units associated with the asset
        /// </summary>
        public IList<UIAssetUnits> AssetUnits { get; set; }


        /// <summary>
        /// None of the reference-typed properties here are initialised, so Condition, Status,
        /// AssetUnits, Product and the other summary objects stay null until a caller sets them.
        /// Check them before dereferencing. PurchaseDate, UserDate1, UserDate2 and LastAuditDate
        /// are plain strings and are neither parsed nor validated here. UserCurrency1 is nullable,
        /// so an absent value stays distinct from zero.
        /// </summary>
        public string ApiClientReference { get; set; }

        /// <summary>
        /// SerialNumber property: key identifier set by the user
        /// </summary>
        public string SerialNumber { get; set; }

        /// <summary>
        /// Product property: Product summary (if required)
        /// </summary>
        public UIAssetProduct Product { get; set; }

        /// <summary>
        /// AssetType property: Asset type summary
        /// </summary>
        public UIAssetType AssetType { get; set; }


        /// <summary>
        /// Location property: Location summary
        /// </summary>
        /// 
        public UILocation Location { get; set; }


        /// <summary>
        /// Supplier property: Supplier summary
        /// </summary>
        /// 
        public UISupplier Supplier { get; set; }

        /// <summary>
        /// Person property: Person summary
        /// </summary>
        /// 
        public UIPerson Person { get; set; }


        /// <summary>
        /// CostCentre property: Cost Centre summary
        /// </summary>
        /// 
        public UICostCentre CostCentre { get; set; }


        /// <summary>
        /// UserKey1 property: User string 1
        /// </summary>
        public string UserKey1 { get; set; }

        /// <summary>
        /// UserKey2 property: User string 2
        /// </summary>
        public string UserKey2 { get; set; }

        /// <summary>
        /// UserCurrency1 property: user decimal
        /// </summary>
        public decimal? UserCurrency1 { get; set; }
        /// <summary>
        /// PurchaseDate property: Purchase date
        /// </summary>
        public string PurchaseDate { get; set; }

        /// <summary>
        /// UserDate1 property: user dateTime 1
        /// </summary>
        public string UserDate1 { get; set; }

        /// <summary>
        /// UserDate2 property: user dateTime 2
        /// </summary>
        public string UserDate2 { get; set; }


        /// <summary>
        /// LastAuditDate property: date of last audit
        /// </summary>
        public string LastAuditDate { get; set; }

        /// <summary>
        /// RFID is a plain string with no IsRFIDASCII flag beside it, unlike UiAssetCreate,
        /// UiAssetMini and UiAssetSummaryMini.
        /// </summary>
        public string RFID { get; set; }
    }
}
