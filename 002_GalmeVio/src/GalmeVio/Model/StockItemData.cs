/*
 * Holds one stock item record: a stock code, the location, cost centre, person, work order,
 * problem and asset it is tied to, its quantity and reorder limits, and copies of many stock,
 * product, supplier and folder fields. The assignable links carry BulkUpdate, whose first two
 * arguments repeat the linked entity name and whose third is selectlist. Each link appears as a
 * code property plus a name property, and PreferredUiDisplay("none") usually hides the name. Six
 * properties carry no DataMapping at all, and no member holds any logic.
 */
using System;
using GalmeVio.Domain;

namespace GalmeVio.Model
{
    public class StockItemData :
        IStockItem,
        ICodeEntity
    {
        /// <summary>
        /// The empty constructor leaves every string and nullable property null, and AutoReplenish
        /// and RestrictedItem false.
        /// </summary>
        public StockItemData()
        {

        }

        /// <summary>
        /// Unlike StockData, Code here passes no second DataMapping argument. ItemCode at the end
        /// of the class maps to a separate S_ItemCode field.
        /// </summary>
        [DataMapping("S_Code")]
        public string Code { get; set; }

        /// <summary>
        /// StockCode is the first of seven code properties tagged BulkUpdate: stock, location, work
        /// order, cost centre, problem, asset and person. StockCode has no matching name property
        /// in this class.
        /// </summary>
        [DataMapping("S_StockCode"), BulkUpdate("Stock", "Stock", "selectlist")]
        public string StockCode { get; set; }

        [DataMapping("S_Description")]
        public string Description { get; set; }

        /// <summary>
        /// The stock area pair maps to S_Type and S_StockTypeName, the same name StockData uses for
        /// its StockType. The code is hidden with none, while the description carries
        /// ChildModel("StockType") with selectlist.
        /// </summary>
        [DataMapping("S_Type"), PreferredUiDisplay("none")]
        public string StockAreaCode { get; set; }

        [DataMapping("S_StockTypeName"), ChildModel("StockType"), PreferredUiDisplay("selectlist")]
        public string StockAreaDescription { get; set; }

        /// <summary>
        /// For location, cost centre and person, the code stays visible with its BulkUpdate
        /// selectlist while the matching name property is hidden. For work order, problem and
        /// asset, both the code and the name are hidden with none.
        /// </summary>
        [DataMapping("S_Location"), BulkUpdate("Location", "Location", "selectlist")]
        public string LocationCode { get; set; }

        [DataMapping("S_LocationName"), PreferredUiDisplay("none")]
        public string Location { get; set; }

        [DataMapping("S_WorkOrder"), BulkUpdate("WorkOrder", "WorkOrder", "selectlist"), PreferredUiDisplay("none")]
        public string WorkOrderCode { get; set; }

        [DataMapping("S_WorkOrderDescription"), PreferredUiDisplay("none")]
        public string WorkOrder { get; set; }

        [DataMapping("S_CostCentre"), BulkUpdate("CostCentre", "CostCentre", "selectlist")]
        public string CostCentreCode { get; set; }

        [DataMapping("S_CostCentreName"), PreferredUiDisplay("none")]
        public string CostCentre { get; set; }

        [DataMapping("S_Problem"), BulkUpdate("Problem", "Problem", "selectlist"), PreferredUiDisplay("none")]
        public string ProblemCode { get; set; }

        [DataMapping("S_ProblemSummary"), PreferredUiDisplay("none")]
        public string Problem { get; set; }

        [DataMapping("S_Asset"), BulkUpdate("Asset", "Asset", "selectlist"), PreferredUiDisplay("none")]
        public string AssetCode { get; set; }

        [DataMapping("S_AssetName"), PreferredUiDisplay("none")]
        public string AssetName { get; set; }

        [DataMapping("S_Person"), BulkUpdate("Person", "Person", "selectlist")]
        public string PersonCode { get; set; }

        [DataMapping("S_PersonName"), PreferredUiDisplay("none")]
        public string Person { get; set; }

        /// <summary>
        /// Quantity and the limits below are double?, so fractional amounts fit, and a missing
        /// value stays null, distinct from 0.
        /// </summary>
        [DataMapping("F_Quantity")]
        public double? Quantity { get; set; }

        [DataMapping("D_LastQtyChangeDate"), PreferredUiDisplay("selectdate")]
        public DateTime? LastQtyChangeDate { get; set; }

        /// <summary>
        /// LastQtyChangeTime and LastQuantityChangeTime further down both map T_LastQtyChangeTime
        /// with the selecttime hint, so the class holds that mapped field in two properties.
        /// </summary>
        [DataMapping("T_LastQtyChangeTime"), PreferredUiDisplay("selecttime")]
        public DateTime? LastQtyChangeTime { get; set; }

        [DataMapping("F_MinQuantity")]
        public double? MinQuantity { get; set; }

        [DataMapping("F_MaxQuantity")]
        public double? MaxQuantity { get; set; }

        [DataMapping("F_ReorderPoint")]
        public double? ReorderPoint { get; set; }

        [DataMapping("F_ReorderQuantity")]
        public double? ReorderQuantity { get; set; }

        /// <summary>
        /// T_LastChangeTime here and D_LastChangeDate below split one change stamp into a time
        /// property and a date property.
        /// </summary>
        [DataMapping("T_LastChangeTime"), PreferredUiDisplay("selecttime")]
        public DateTime? LastChangeTime { get; set; }

        [DataMapping("D_LastAuditDate"), PreferredUiDisplay("selectdate") ]
        public DateTime? LastAuditDate { get; set; }

        [DataMapping("T_LastAuditTime"), PreferredUiDisplay("selecttime") ]
        public DateTime? LastAuditTime { get; set; }

        [DataMapping("S_PoNumber")]
        public string PoNumber { get; set; }

        [DataMapping("S_Barcode")]
        public string Barcode { get; set; }

        [DataMapping("S_SerialNumber")]
        public string Serial { get; set; }

        // ReSharper disable once MemberCanBePrivate.Global
        public string StockAreaType { get; set; }

        // ReSharper disable once MemberCanBePrivate.Global
        public string StockAreaTypeName { get; set; }

        // ReSharper disable once MemberCanBePrivate.Global
        // ReSharper disable once UnusedAutoPropertyAccessor.Global
        public string StockChildEntityCode { get; set; }

        // ReSharper disable once MemberCanBePrivate.Global
        public string StockChildEntityDescription { get; set; }

        /// <summary>
        /// StockAreaType, StockAreaTypeName, StockChildEntityCode and StockChildEntityDescription
        /// above have no DataMapping and keep their default null unless code assigns them.
        /// PurchasePrice maps M_BuyPrice, whereas StockData's PurchasePrice maps M_PurchasePrice.
        /// </summary>
        [DataMapping("M_BuyPrice")]
        public decimal? PurchasePrice { get; set; }

        /// <summary>
        /// From here the class repeats stock-level, product, supplier and folder fields, mostly
        /// under the mapped names StockData uses. Here they carry no ChildModel hints, and the code
        /// properties drop the Code suffix: Supplier, Alternate and StockType map the codes that
        /// StockData maps to SupplierCode, AlternateCode and StockTypeCode.
        /// </summary>
        [DataMapping("S_ProductCode")]
        public string ProductCode { get; set; }

        [DataMapping("S_ProductName")]
        public string Product { get; set; }

        [DataMapping("S_CostCentreBarcode")]
        public string CostCentreBarcode { get; set; }

        [DataMapping("S_LocationBarcode")]
        public string LocationBarcode { get; set; }

        [DataMapping("S_PersonBarcode")]
        public string PersonBarcode { get; set; }

        [DataMapping("S_ProductBarcode")]
        public string ProductBarcode { get; set; }

        [DataMapping("S_SupplierBarcode")]
        public string SupplierBarcode { get; set; }

        [DataMapping("D_HighPurchaseDate"), PreferredUiDisplay("selectdate")]
        public DateTime? HighPurchaseDate { get; set; }

        [DataMapping("D_LastChangeDate"), PreferredUiDisplay("selectdate")]
        public DateTime? LastChangeDate { get; set; }

        [DataMapping("D_LastPurchaseDate"), PreferredUiDisplay("selectdate")]
        public DateTime? LastPurchaseDate { get; set; }

        [DataMapping("D_LowPurchaseDate"), PreferredUiDisplay("selectdate")]
        public DateTime? LowPurchaseDate { get; set; }

        [DataMapping("F_IssuePerOrder")]
        public double? IssuePerOrder { get; set; }

        [DataMapping("F_OrderUnits")]
        public double? OrderUnits { get; set; }

        [DataMapping("F_QtyOnOrder")]
        public double? QtyOnOrder { get; set; }

        [DataMapping("F_QuantityOnHand")]
        public double? QuantityOnHand { get; set; }

        /// <summary>
        /// ShelfLife, SupplyTime and Warranty are long? here but int? in StockData for the same L_
        /// names. SupplyTime also uses selecttime here rather than integertextbox.
        /// </summary>
        [DataMapping("L_ShelfLife")]
        public long? ShelfLife { get; set; }

        [DataMapping("L_SupplyTime"), PreferredUiDisplay("selecttime")]
        public long? SupplyTime { get; set; }

        [DataMapping("L_Warranty")]
        public long? Warranty { get; set; }

        [DataMapping("M_AveragePrice")]
        public decimal? AveragePrice { get; set; }

        [DataMapping("M_HighPurchasePrice")]
        public decimal? HighPurchasePrice { get; set; }

        [DataMapping("M_LastPurchasePrice")]
        public decimal? LastPurchasePrice { get; set; }

        [DataMapping("M_LowPurchasePrice")]
        public decimal? LowPurchasePrice { get; set; }

        [DataMapping("M_SalePrice")]
        public decimal? SalePrice { get; set; }

        /// <summary>
        /// TotalBuyPrice and TotalSellPrice have no DataMapping, and nothing in this class fills
        /// them, so they stay null unless a caller sets them.
        /// </summary>
        public decimal? TotalBuyPrice { get; set; }

        public decimal? TotalSellPrice { get; set; }

        [DataMapping("M_TotalValue")]
        public decimal? TotalValue { get; set; }

        /// <summary>
        /// Value maps M_Value, which is separate from TotalValue, ValueOnHand and ValueOnOrder;
        /// those three reuse StockData's mapped names.
        /// </summary>
        [DataMapping("M_Value")]
        public decimal? Value { get; set; }

        [DataMapping("M_ValueOnHand")]
        public decimal? ValueOnHand { get; set; }

        [DataMapping("M_ValueOnOrder")]
        public decimal? ValueOnOrder { get; set; }

        [DataMapping("S_Alternate")]
        public string Alternate { get; set; }

        /// <summary>
        /// The folder code/name strings from here on have no ChildModel or UI hints. Cost centre,
        /// location, person, product and stock type each have a folder pair and a parent-folder
        /// pair, while alternate and supplier have only a folder pair.
        /// </summary>
        [DataMapping("S_AlternateFolderCode")]
        public string AlternateFolderCode { get; set; }

        [DataMapping("S_AlternateFolderName")]
        public string AlternateFolderName { get; set; }

        [DataMapping("S_AlternateName")]
        public string AlternateName { get; set; }

        [DataMapping("S_AssetBarcode")]
        public string AssetBarcode { get; set; }

        [DataMapping("S_Brand")]
        public string Brand { get; set; }

        [DataMapping("S_CostCentreFolderCode")]
        public string CostCentreFolderCode { get; set; }

        [DataMapping("S_CostCentreFolderName")]
        public string CostCentreFolderName { get; set; }

        [DataMapping("S_CostCentreParentFolderCode")]
        public string CostCentreParentFolderCode { get; set; }

        [DataMapping("S_CostCentreParentFolderName")]
        public string CostCentreParentFolderName { get; set; }

        [DataMapping("S_LocationFolderCode")]
        public string LocationFolderCode { get; set; }

        [DataMapping("S_LocationFolderName")]
        public string LocationFolderName { get; set; }

        [DataMapping("S_LocationParentFolderCode")]
        public string LocationParentFolderCode { get; set; }

        [DataMapping("S_LocationParentFolderName")]
        public string LocationParentFolderName { get; set; }

        [DataMapping("S_PersonFolderCode")]
        public string PersonFolderCode { get; set; }

        [DataMapping("S_PersonFolderName")]
        public string PersonFolderName { get; set; }

        [DataMapping("S_PersonParentFolderCode")]
        public string PersonParentFolderCode { get; set; }

        [DataMapping("S_PersonParentFolderName")]
        public string PersonParentFolderName { get; set; }

        [DataMapping("S_ProductFolderCode")]
        public string ProductFolderCode { get; set; }

        [DataMapping("S_ProductFolderName")]
        public string ProductFolderName { get; set; }

        [DataMapping("S_ProductParentFolderCode")]
        public string ProductParentFolderCode { get; set; }

        [DataMapping("S_ProductParentFolderName")]
        public string ProductParentFolderName { get; set; }

        [DataMapping("S_StockType")]
        public string StockType { get; set; }

        [DataMapping("S_StockTypeFolderCode")]
        public string StockTypeFolderCode { get; set; }

        [DataMapping("S_StockTypeFolderName")]
        public string StockTypeFolderName { get; set; }

        [DataMapping("S_StockTypeParentFolderCode")]
        public string StockTypeParentFolderCode { get; set; }

        [DataMapping("S_StockTypeParentFolderName")]
        public string StockTypeParentFolderName { get; set; }

        [DataMapping("S_Supplier")]
        public string Supplier { get; set; }

        [DataMapping("S_SupplierFolderCode")]
        public string SupplierFolderCode { get; set; }

        [DataMapping("S_SupplierFolderName")]
        public string SupplierFolderName { get; set; }

        [DataMapping("S_SupplierName")]
        public string SupplierName { get; set; }

        [DataMapping("S_SuppPartNo")]
        public string SuppPartNo { get; set; }

        /// <summary>
        /// TaxCode1 and TaxCode2 map S_TaxCode1 and S_TaxCode2 directly. StockData maps those names
        /// to TaxCode1Code and TaxCode2Code and gives its own TaxCode1 and TaxCode2 the S_Dummy
        /// name.
        /// </summary>
        [DataMapping("S_TaxCode1")]
        public string TaxCode1 { get; set; }

        [DataMapping("S_TaxCode2")]
        public string TaxCode2 { get; set; }

        [DataMapping("S_User1")]
        public string User1 { get; set; }

        [DataMapping("S_User2")]
        public string User2 { get; set; }

        // ReSharper disable once UnusedAutoPropertyAccessor.Global
        [DataMapping("T_LastQtyChangeTime"), PreferredUiDisplay("selecttime")]
        public DateTime? LastQuantityChangeTime { get; set; }

        /// <summary>
        /// AutoReplenish and RestrictedItem are non-nullable bool here and have no droplist hint,
        /// so an absent value reads as false.
        /// </summary>
        [DataMapping("Y_AutoReplenish")]
        public bool AutoReplenish { get; set; }

        [DataMapping("Y_RestrictedItem")]
        public bool RestrictedItem { get; set; }

        /// <summary>
        /// ItemCode maps S_ItemCode and is separate from Code, which maps S_Code at the top of the
        /// class.
        /// </summary>
        [DataMapping("S_ItemCode")]
        public string ItemCode { get; set; }

    }
}
