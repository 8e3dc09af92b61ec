/*
 * Holds one stock record as a flat set of auto-properties with no logic or validation. Each
 * property carries a DataMapping name, and some also carry ChildModel and PreferredUiDisplay hints
 * that other code reads. Most related entities appear as a pair: a code property with a plain
 * mapping, and a name property whose ChildModel and selectlist hints point at the related model.
 * Mapped-name prefixes match the property types in this class: S_ for strings, D_ and T_ for dates
 * and times, M_ for decimals, F_ for doubles, L_ for ints and Y_ for bools.
 */
using System;
using GalmeVio.Domain;

namespace GalmeVio.Model
{
    public class StockData :
        IStock,
        ICodeEntity

    {
        /// <summary>
        /// The parameterless constructor sets nothing. A new instance has every string and nullable
        /// property null, and its three bool flags (RestrictedItem, AutoReplenish, IsUseIntegers)
        /// false until something assigns them.
        /// </summary>
        public StockData()
        {

        }
        /// <summary>
        /// Code is the only property in this class whose DataMapping passes a second argument, set
        /// to true.
        /// </summary>
        [DataMapping("S_Code", true)]
        public string Code { get; set; }

        [DataMapping("S_ProductCode")]
        public string ProductCode { get; set; }

        /// <summary>
        /// Product is the display name paired with ProductCode above; the ChildModel and selectlist
        /// hints sit on the name, not on the code.
        /// </summary>
        [DataMapping("S_ProductName"), ChildModel("Product"), PreferredUiDisplay("selectlist")]
        public string Product { get; set; }

        [DataMapping("S_StockType")]
        public string StockTypeCode { get; set; }

        [DataMapping("S_StockTypeName"), ChildModel("StockType"), PreferredUiDisplay("selectlist")]
        public string StockType { get; set; }

        [DataMapping("S_Description")]
        public string Description { get; set; }

        /// <summary>
        /// The change stamp is split across two properties: LastChDate holds the date under a
        /// selectdate hint, and LastChTime further down holds the time under selecttime, each as
        /// its own DateTime?.
        /// </summary>
        [DataMapping("D_LastChDate"), PreferredUiDisplay("selectdate")]
        public DateTime? LastChDate { get; set; }       

        [DataMapping("S_Supplier")]
        public string SupplierCode { get; set; }

        [DataMapping("S_SupplierName"), ChildModel("Supplier"), PreferredUiDisplay("selectlist")]
        public string Supplier { get; set; }

        [DataMapping("S_Alternate")]
        public string AlternateCode { get; set; }

        /// <summary>
        /// Alternate uses ChildModel("Supplier") just as Supplier does, so both names point at the
        /// same related model. Its mapped name, S_MaintSupplierName, does not follow the
        /// S_Alternate name of its code property.
        /// </summary>
        [DataMapping("S_MaintSupplierName"), ChildModel("Supplier"), PreferredUiDisplay("selectlist")]
        public string Alternate { get; set; }

        [DataMapping("S_SuppPartNo")]
        public string SuppliersPartNumber { get; set; }

        [DataMapping("S_Barcode")]
        public string Barcode { get; set; }

        [DataMapping("S_Brand")]
        public string Brand { get; set; }

        [DataMapping("S_SerialNumber")]
        public string Serial { get; set; }

        /// <summary>
        /// SupplyTime is the only int? here with the integertextbox hint; ShelfLife and Warranty,
        /// the other int? fields, carry no UI hint.
        /// </summary>
        [DataMapping("L_SupplyTime"), PreferredUiDisplay("integertextbox")]
        public int? SupplyTime { get; set; }

        [DataMapping("M_PurchasePrice")]
        public decimal? PurchasePrice { get; set; }

        [DataMapping("S_TaxCode1" )]
        public string TaxCode1Code { get; set; }

        /// <summary>
        /// TaxCode1, TaxCode2 and MoreText all map to the same name, S_Dummy, so three properties
        /// of this class share one mapped name. The tax code values themselves sit in TaxCode1Code
        /// and TaxCode2Code.
        /// </summary>
        [DataMapping("S_Dummy" )]
        public string TaxCode1 { get; set; }

        [DataMapping("S_TaxCode2" )]
        public string TaxCode2Code { get; set; }

        [DataMapping("S_Dummy" )]
        public string TaxCode2 { get; set; }

        [DataMapping("M_SalePrice")]
        public decimal? SalePrice { get; set; }

        [DataMapping("L_ShelfLife")]
        public int? ShelfLife { get; set; }

        [DataMapping("L_Warranty")]
        public int? Warranty { get; set; }

        /// <summary>
        /// RestrictedItem and AutoReplenish are plain bool, not bool?. An unset value reads as
        /// false and cannot be told apart from an explicit false; both use the droplist hint.
        /// </summary>
        [DataMapping("Y_RestrictedItem"),PreferredUiDisplay("droplist") ]
        public bool RestrictedItem { get; set; }

        [DataMapping("F_OrderUnits")]
        public double? OrderUnits { get; set; }

        [DataMapping("F_IssuePerOrder")]
        public double? IssuePerOrder { get; set; }

        [DataMapping("Y_AutoReplenish"),PreferredUiDisplay("droplist")]
        public bool AutoReplenish { get; set; }

        [DataMapping("M_LowPurchasePrice")]
        public decimal? LowPurchasePrice { get; set; }

        [DataMapping("D_LowPurchaseDate"), PreferredUiDisplay("selectdate")]
        public DateTime? LowPurchaseDate { get; set; }

        [DataMapping("M_HighPurchasePrice")]
        public decimal? HighPurchasePrice { get; set; }

        [DataMapping("D_HighPurchaseDate"), PreferredUiDisplay("selectdate")]
        public DateTime? HighPurchaseDate { get; set; }

        [DataMapping("M_LastPurchasePrice")]
        public decimal? LastPurchasePrice { get; set; }

        [DataMapping("D_LastPurchaseDate"), PreferredUiDisplay("selectdate")]
        public DateTime? LastPurchaseDate { get; set; }

        [DataMapping("F_QtyOnOrder")]
        public double? QtyOnOrder { get; set; }

        [DataMapping("S_User1")]
        public string UserKey1 { get; set; }

        [DataMapping("S_User2")]
        public string UserKey2 { get; set; }

        [DataMapping("S_Dummy")]
        public string MoreText { get; set; }

        /// <summary>
        /// Folder fields come in code/name pairs that share one ChildModel, with the
        /// selectFolderCode hint on the code and selectFolder on the name. The parent-folder fields
        /// further down have neither a hint nor a ChildModel.
        /// </summary>
        [DataMapping("S_StockTypeFolderCode"), ChildModel("StockTypeFolder"), PreferredUiDisplay("selectFolderCode")]
        public string StockTypeFolderCode { get; set; }

        [DataMapping("S_StockTypeFolderName"),ChildModel("StockTypeFolder"),PreferredUiDisplay("selectFolder")]
        public string StockTypeFolder { get; set; }

        [DataMapping("S_ProductFolderCode"), ChildModel("ProductFolder"), PreferredUiDisplay("selectFolderCode")]
        public string ProductFolderCode { get; set; }

        [DataMapping("S_ProductFolderName"), ChildModel("ProductFolder"), PreferredUiDisplay("selectFolder")]
        public string ProductFolder { get; set; }

        [DataMapping("S_ProductBarcode")]
        public string ProductBarcode { get; set; }

        [DataMapping("S_SupplierBarcode")]
        public string SupplierBarcode { get; set; }

        [DataMapping("F_QuantityAll")]
        public double? QuantityAll { get; set; }

        [DataMapping("F_QuantityOnHand")]
        public double? QuantityOnHand { get; set; }

        [DataMapping("M_AveragePrice")]
        public decimal? AveragePrice { get; set; }

        [DataMapping("M_TotalValue")]
        public decimal? TotalValue { get; set; }

        [DataMapping("M_ValueOnHand")]
        public decimal? ValueOnHand { get; set; }

        [DataMapping("M_ValueOnOrder")]
        public decimal? ValueOnOrder { get; set; }

        [DataMapping("S_ProductParentFolderCode")]
        public string ProductParentFolderCode { get; set; }

        [DataMapping("S_ProductParentFolderName")]
        public string ProductParentFolderName { get; set; }

        [DataMapping("S_StockTypeParentFolderCode")]
        public string StockTypeParentFolderCode { get; set; }

        [DataMapping("S_StockTypeParentFolderName")]
        public string StockTypeParentFolderName { get; set; }

        [DataMapping("T_LastChTime"),PreferredUiDisplay("selecttime")  ]
        public DateTime? LastChTime { get; set; }

        /// <summary>
        /// PresetClassCode and PresetClass map to S_PresetClass and S_PresetClassName with no
        /// ChildModel. StockTypeData maps its preset class pair to S_EntityType names instead.
        /// </summary>
        [DataMapping("S_PresetClass")]
        public string PresetClassCode { get; set; }

        [DataMapping("S_PresetClassName")]
        public string PresetClass { get; set; }

        [DataMapping("Y_UseIntegers")]
        public bool IsUseIntegers { get; set; }
    }

}
