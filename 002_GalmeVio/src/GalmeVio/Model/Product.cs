/*
 * Holds one product record as mapped auto-properties covering folder and parent folder, stock and
 * asset type, barcode, prices, supplier, alternate code, warranty, preset class and audit fields.
 * Each looked-up value comes as a code property and a name property. The names and folder codes
 * carry ChildModel, and the remaining codes mostly carry only DataMapping. The currency, tax code,
 * alternate name and serial-number flag properties have no mapping at all.
 */
using System;
using GalmeVio.Domain;

namespace GalmeVio.Model
{
    public class Product :

        IProduct,
        ICodeEntity

    {
        #region ICodeEntity

        [DataMapping("S_Code", true)]
        public string Code { get; set; }


        #endregion ICodeEntity

        #region IStockItem

        /// <summary>
        /// A non-nullable long, so an unassigned folder reads 0. FolderCode and FolderDescription
        /// are stored separately from it.
        /// </summary>
        [DataMapping("L_Folder")]
        public long FolderId { get; set; }


        /// <summary>
        /// Both folder properties share the ProductFolder child model and differ only in
        /// PreferredUiDisplay: selectFolderCode on the code and selectFolder on the name.
        /// </summary>
        [DataMapping("S_FolderCode")]
        [ChildModel("ProductFolder")]
        [PreferredUiDisplay("selectFolderCode")]
        public string FolderCode { get; set; }


        [DataMapping("S_FolderName")]
        [ChildModel("ProductFolder")]
        [PreferredUiDisplay("selectFolder")]
        public string FolderDescription { get; set; }


        [DataMapping("S_Description")]
        public string Description { get; set; }


        [DataMapping("S_StockType")]
        public string StockTypeCode { get; set; }


        [DataMapping("S_StockTypeName")]
        [ChildModel("StockType")]
        [PreferredUiDisplay("selectlist")]
        public string StockType { get; set; }


        [DataMapping("S_AssetType")]
        public string AssetTypeCode { get; set; }


        [DataMapping("S_AssetTypeName")]
        [ChildModel("AssetType")]
        [PreferredUiDisplay("selectlist")]
        public string AssetType { get; set; }


        [DataMapping("S_Barcode")]
        public string Barcode { get; set; }


        [DataMapping("S_Brand")]
        public string Brand { get; set; }


        /// <summary>
        /// Sell and buy prices are nullable, so null marks an unknown price apart from zero. No
        /// currency is tied to them by mapping.
        /// </summary>
        [DataMapping("M_SellPrice")]
        public decimal? SellPrice { get; set; }


        [DataMapping("M_BuyPrice")]
        public decimal? BuyPrice { get; set; }


        /// <summary>
        /// CurrencyCode and Currency have no DataMapping, unlike the prices beside them.
        /// </summary>
        public string CurrencyCode { get; set; }


        public string Currency { get; set; }


        [DataMapping("S_Supplier1")]
        public string SupplierCode { get; set; }


        [DataMapping("S_SupplierName")]
        [ChildModel("Supplier")]
        [PreferredUiDisplay("selectlist")]
        public string Supplier { get; set; }


        [DataMapping("S_SuppPartNo")]
        public string SuppliersPartNumber { get; set; }


        /// <summary>
        /// A non-nullable bool with no mapping, so it stays false unless set in code.
        /// </summary>
        public bool SerialNumberRequired { get; set; }


        /// <summary>
        /// Only the code is mapped (S_Alternate). Alternate, its name partner, has no mapping.
        /// </summary>
        [DataMapping("S_Alternate")]
        public string AlternateCode { get; set; }


        public string Alternate { get; set; }


        /// <summary>
        /// All four tax code properties are unmapped code/name pairs.
        /// </summary>
        public string TaxCode1Code { get; set; }


        public string TaxCode1 { get; set; }


        public string TaxCode2Code { get; set; }


        public string TaxCode2 { get; set; }


        /// <summary>
        /// Uses the L_ prefix but is typed int?, not long. Null means no warranty value is set.
        /// </summary>
        [DataMapping("L_Warranty")]
        public int? Warranty { get; set; }


        [DataMapping("S_RFID")]
        public string RFID { get; set; }


        [DataMapping("S_ParentFolderCode")]
        [ChildModel("ProductFolder")]
        [PreferredUiDisplay("selectFolderCode")]
        public string ParentFolderCode { get; set; }


        /// <summary>
        /// Parent-folder properties reuse the ProductFolder child model of the folder pair above,
        /// so only the mapping names tell them apart.
        /// </summary>
        [DataMapping("S_ParentFolderName")]
        [ChildModel("ProductFolder")]
        [PreferredUiDisplay("selectFolder")]
        public string ParentFolder { get; set; }


        [DataMapping("D_LastChDate")]
        [PreferredUiDisplay("selectdate")]
        public DateTime? LastChangeDate { get; set; }


        [DataMapping("T_LastChTime")]
        [PreferredUiDisplay("selecttime")]
        public DateTime? LastChangeTime { get; set; }


        [DataMapping("S_EntityType")]
        public string PresetClassCode { get; set; }


        /// <summary>
        /// The only ChildModel here without a PreferredUiDisplay.
        /// </summary>
        [DataMapping("S_EntityTypeName")]
        [ChildModel("PresetClass")]
        public string PresetClass { get; set; }


        [DataMapping("S_User1")]
        public string UserKey1 { get; set; }


        [DataMapping("S_User2")]
        public string UserKey2 { get; set; }

        #endregion IStockItem

        [DataMapping("S_ImageName")]
        public string ImageName { get; set; }


        [DataMapping("D_CreateDate")]
        public DateTime? CreateDate { get; set; }


        [DataMapping("S_CreateUser")]
        public string CreateUser { get; set; }

        [DataMapping("S_LastChUser")]
        public string LastChUser { get; set; }

    }
}
