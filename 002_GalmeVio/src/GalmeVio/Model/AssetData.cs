/*
 * Describes a single asset record as a flat set of auto-properties, each tagged with a DataMapping
 * name and, for many, with ChildModel, PreferredUiDisplay and BulkUpdate hints. Most looked-up
 * values come as a pair: a code property carrying BulkUpdate, and a display-name property carrying
 * ChildModel, with both sides repeating the same child-model string and display hint. Folder and
 * parent-folder values follow a similar pairing but put ChildModel on both halves and use no
 * BulkUpdate. The class holds no logic; the attributes are only declared here, and the code that
 * reads them lives outside this file, so renaming a mapped name or hint changes behaviour only
 * through that outside code.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using GalmeVio.Domain;

namespace GalmeVio.Model
{
    /// <summary>
    /// In the mapped names the leading letters track the declared property type: S_ and C_ sit on
    /// strings, D_ and T_ on DateTime?, M_ on decimal?, G_ and F_ on double?, P_ on int?, and Y_
    /// and I_ on bool. L_ is used both for the string colour fields and for the long? failure
    /// count, so for L_ the prefix alone does not settle the type.
    /// </summary>
    public class AssetData : IAsset, ICodeEntity, IPresetExtended
    {
        #region Constructors

        /// <summary>
        /// Sets nothing, so a new instance has null in every string, every nullable value and the
        /// Presets list, and false in the five bool properties: FromPurchasing, IsInternal,
        /// DefLocation, Linear and IsRFIDASCII.
        /// </summary>
        public AssetData()
        {
        }

        #endregion

        #region Assets

        /// <summary>
        /// Code, Barcode, Description and the AssetType name are the only four properties marked
        /// keyField: true; every other mapping leaves that argument out.
        /// </summary>
        [DataMapping("S_Code", keyField: true)]
        public string Code { get; set; }

        [DataMapping("S_Barcode", keyField: true)]
        public string Barcode { get; set; }

        [DataMapping("S_SerialNumber")]
        public string SerialNumber { get; set; }

        [DataMapping("S_Description", keyField: true)]
        public string Description { get; set; }

        #region Tab 1

        /// <summary>
        /// Pattern for the looked-up pairs: the ...Code property carries BulkUpdate and the code
        /// mapping, and its partner carries the name mapping, ChildModel and PreferredUiDisplay.
        /// The second and third BulkUpdate arguments repeat the partner's ChildModel and display
        /// hint, here "Location" and "selectlist" on both sides, and they agree in every pair whose
        /// name property has a ChildModel, so a change on one side needs the same change on the
        /// other.
        /// </summary>
        [BulkUpdate("Location", "Location", "selectlist")]
        [DataMapping("S_Location")]
        public string LocationCode { get; set; }

        /// <summary>
        /// Holds the display name that goes with LocationCode; it has no BulkUpdate, which in every
        /// pair sits only on the code side.
        /// </summary>
        [DataMapping("S_LocationName")]
        [ChildModel("Location")]
        [PreferredUiDisplay("selectlist")]
        public string Location { get; set; }

        [BulkUpdate("Person", "Person", "selectlist")]
        [DataMapping("S_Owner")]
        public string PersonCode { get; set; }

        [DataMapping("S_PersonName")]
        [ChildModel("Person")]
        [PreferredUiDisplay("selectlist")]
        public string Person { get; set; }

        [BulkUpdate("Supplier", "Supplier", "selectlist")]
        [DataMapping("S_Supplier")]
        public string SupplierCode { get; set; }

        [DataMapping("S_SupplierName")]
        [ChildModel("Supplier")]
        [PreferredUiDisplay("selectlist")]
        public string Supplier { get; set; }

        [BulkUpdate("CostCentre", "CostCentre", "selectlist")]
        [DataMapping("S_CostCentre")]
        public string CostCentreCode { get; set; }

        [DataMapping("S_CostCentreName")]
        [ChildModel("CostCentre")]
        [PreferredUiDisplay("selectlist")]
        public string CostCentre { get; set; }

        [BulkUpdate("AssetType", "AssetType", "selectlist")]
        [DataMapping("S_AssetType")]
        public string AssetTypeCode { get; set; }

        /// <summary>
        /// Unlike the other name properties this one is a key field, while its code partner
        /// AssetTypeCode is not.
        /// </summary>
        [DataMapping("S_AssetTypeName", keyField: true)]
        [ChildModel("AssetType")]
        [PreferredUiDisplay("selectlist")]
        public string AssetType { get; set; }

        /// <summary>
        /// The status, maintenance condition, finance status, disposal status, lease period,
        /// depreciation status and floor pairs use droplist where the other pairs use selectlist.
        /// </summary>
        [BulkUpdate("AssetStatus", "AssetStatus", "droplist")]
        [DataMapping("C_Status")]
        public string AssetStatusCode { get; set; }

        [DataMapping("S_StatusName")]
        [ChildModel("AssetStatus")]
        [PreferredUiDisplay("droplist")]
        public string AssetStatus { get; set; }

        /// <summary>
        /// A colour value kept as a string under an L_ name; this, MaintConditionRgb,
        /// PurchaseCurrencyCode and CurrencySymbol are the only four properties with the "none"
        /// hint.
        /// </summary>
        [DataMapping("L_StatusColour")]
        [PreferredUiDisplay("none")]
        public string StatusRgb { get; set; }

        [BulkUpdate("Product", "Product", "selectlist")]
        [DataMapping("S_ProductCode")]
        public string ProductCode { get; set; }

        [DataMapping("S_ProductName")]
        [ChildModel("Product")]
        [PreferredUiDisplay("selectlist")]
        public string Product { get; set; }

        [DataMapping("D_PurchaseDate")]
        [PreferredUiDisplay("selectdate")]
        public DateTime? PurchaseDate { get; set; }

        [DataMapping("M_PurchPrice")]
        [PreferredUiDisplay("currencytextbox")]
        public decimal? PurchasePrice { get; set; }

        [DataMapping("D_WarrantyExp")]
        [PreferredUiDisplay("selectdate")]
        public DateTime? WarrantyExpDate { get; set; }

        [DataMapping("S_PoNumber")]
        public string PoNumber { get; set; }

        /// <summary>
        /// The property name and the mapped name differ here (EOLDate against D_DeathDate), so
        /// search by the mapped name when following this value to storage.
        /// </summary>
        [DataMapping("D_DeathDate")]
        [PreferredUiDisplay("selectdate")]
        public DateTime? EOLDate { get; set; }

        [DataMapping("S_InvoiceNum")]
        public string InvoiceNumber { get; set; }

        [DataMapping("S_User1")]
        public string UserKey1 { get; set; }

        [DataMapping("S_User2")]
        public string UserKey2 { get; set; }

        /// <summary>
        /// MoreText is bound to S_Dummy; as with EOLDate, the two names do not match.
        /// </summary>
        [DataMapping("S_Dummy")]
        public string MoreText { get; set; }

        [DataMapping("M_User1")]
        [PreferredUiDisplay("currencytextbox")]
        public decimal? UserCurrency1 { get; set; }

        [DataMapping("M_User2")]
        [PreferredUiDisplay("currencytextbox")]
        public decimal? UserCurrency2 { get; set; }

        [DataMapping("D_User1")]
        [PreferredUiDisplay("selectdate")]
        public DateTime? UserDate1 { get; set; }

        [DataMapping("D_User2")]
        [PreferredUiDisplay("selectdate")]
        public DateTime? UserDate2 { get; set; }

        #endregion

        #region Tab 2

        /// <summary>
        /// This pair has no BulkUpdate on the code and no PreferredUiDisplay on the name, so it
        /// sits outside the pattern above; PresetClass still carries "PresetClass" as its child
        /// model.
        /// </summary>
        [DataMapping("S_AssetClass")]
        public string PresetClassCode { get; set; }

        [DataMapping("S_AssetClassName")]
        [ChildModel("PresetClass")]
        public string PresetClass { get; set; }

        /// <summary>
        /// Here the first BulkUpdate argument ("MaintCondition") differs from the second
        /// ("AssetMaintCondition"), and it is the second that matches the name property's
        /// ChildModel. The same split appears in several later pairs, such as MaintSupplier and
        /// AssetDisposeStatus.
        /// </summary>
        [BulkUpdate("MaintCondition", "AssetMaintCondition", "droplist")]
        [DataMapping("S_Condition")]
        public string MaintConditionCode { get; set; }

        [DataMapping("S_ConditionName")]
        [ChildModel("AssetMaintCondition")]
        [PreferredUiDisplay("droplist")]
        public string MaintCondition { get; set; }

        [DataMapping("L_ConditionColour")]
        [PreferredUiDisplay("none")]
        public string MaintConditionRgb { get; set; }

        /// <summary>
        /// Shares the "Supplier" child model and selectlist hint with SupplierCode and Supplier, so
        /// two separate supplier pairs on one asset carry identical tags and only their mapped
        /// names tell them apart.
        /// </summary>
        [BulkUpdate("MaintSupplier", "Supplier", "selectlist")]
        [DataMapping("S_MaintSupplier")]
        public string MaintSupplierCode { get; set; }

        [DataMapping("S_MaintSupplierName")]
        [ChildModel("Supplier")]
        [PreferredUiDisplay("selectlist")]
        public string MaintSupplier { get; set; }

        [BulkUpdate("ServiceLevel", "ServiceLevel", "selectlist")]
        [DataMapping("S_Availability")]
        public string ServiceLevelCode { get; set; }

        [DataMapping("S_ServiceLevelName")]
        [ChildModel("ServiceLevel")]
        [PreferredUiDisplay("selectlist")]
        public string ServiceLevel { get; set; }

        [BulkUpdate("AssetFinanceStatus", "AssetFinanceStatus", "droplist")]
        [DataMapping("C_FinanceFlag")]
        public string AssetFinanceStatusCode { get; set; }

        [ChildModel("AssetFinanceStatus")]
        [DataMapping("S_FinanceFlag")]
        [PreferredUiDisplay("droplist")]
        public string AssetFinanceStatus { get; set; }

        [DataMapping("M_DisposedFor")]
        [PreferredUiDisplay("currencytextbox")]
        public decimal? DisposalValue { get; set; }

        [DataMapping("S_DisposedRef")]
        public string DisposalRef { get; set; }

        [DataMapping("D_DisposedDate")]
        [PreferredUiDisplay("selectdate")]
        public DateTime? DisposalDate { get; set; }

        [DataMapping("M_EstDisposedFor")]
        [PreferredUiDisplay("currencytextbox")]
        public decimal? EstDisposalValue { get; set; }

        [DataMapping("M_DisposedForOther")]
        [PreferredUiDisplay("currencytextbox")]
        public decimal? DisposalOtherValue { get; set; }

        [BulkUpdate("AssetDisposeStatus", "AssetDisposalStatus", "droplist")]
        [DataMapping("C_DisposalStatus")]
        public string DisposeStatusCode { get; set; }

        [DataMapping("S_DisposalStatusName")]
        [ChildModel("AssetDisposalStatus")]
        [PreferredUiDisplay("droplist")]
        public string DisposeStatus { get; set; }

        /// <summary>
        /// Asset coordinates as nullable doubles. The Location... coordinates in Tab 3 are a
        /// separate set under G_Location and F_Location names, and they carry no display hint.
        /// </summary>
        [DataMapping("G_Latitude")]
        [PreferredUiDisplay("doubletextbox")]
        public double? Latitude { get; set; }

        [DataMapping("G_Longitude")]
        [PreferredUiDisplay("doubletextbox")]
        public double? Longitude { get; set; }

        [DataMapping("F_Altitude")]
        [PreferredUiDisplay("doubletextbox")]
        public double? Altitude { get; set; }

        [DataMapping("S_RFID")]
        public string RFID { get; set; }

        /// <summary>
        /// A non-nullable bool with a droplist hint, so once an instance exists, an unset value
        /// cannot be told apart from false.
        /// </summary>
        [DataMapping("I_FromPurchasing")]
        [PreferredUiDisplay("droplist")]
        public bool FromPurchasing { get; set; }

        [DataMapping("S_PurchaseCurrency")]
        [PreferredUiDisplay("none")]
        public string PurchaseCurrencyCode { get; set; }

        [DataMapping("D_IssueDate")]
        [PreferredUiDisplay("selectdate")]
        public DateTime? IssueDate { get; set; }

        [DataMapping("D_ReturnDate")]
        [PreferredUiDisplay("selectdate")]
        public DateTime? ReturnDate { get; set; }

        [DataMapping("M_ValReplace")]
        [PreferredUiDisplay("currencytextbox")]
        public decimal? ReplacementValue { get; set; }

        [DataMapping("D_ValRepDate")]
        [PreferredUiDisplay("selectdate")]
        public DateTime? ReplacementValDate { get; set; }

        [DataMapping("D_AuditLastDate")]
        [PreferredUiDisplay("selectdate")]
        public DateTime? LastAuditDate { get; set; }

        /// <summary>
        /// Folder pairs differ from the code/name pairs: both halves carry the same ChildModel, the
        /// code side is hinted selectFolderCode and the name side selectFolder, and neither side
        /// has BulkUpdate.
        /// </summary>
        [DataMapping("S_AssetTypeFolderCode")]
        [ChildModel("AssetTypeFolder")]
        [PreferredUiDisplay("selectFolderCode")]
        public string AssetTypeFolderCode { get; set; }

        [DataMapping("S_AssetTypeFolderName")]
        [ChildModel("AssetTypeFolder")]
        [PreferredUiDisplay("selectFolder")]
        public string AssetTypeFolder { get; set; }

        [DataMapping("D_LeaseStart")]
        [PreferredUiDisplay("selectdate")]
        public DateTime? LeaseStart { get; set; }

        [DataMapping("D_LeaseEnd")]
        [PreferredUiDisplay("selectdate")]
        public DateTime? LeaseEnd { get; set; }

        [BulkUpdate("LeasePeriod", "LeasePeriod", "droplist")]
        [DataMapping("C_LeasePeriod")]
        public string LeasePeriodCode { get; set; }

        [DataMapping("S_LeasePeriod")]
        [ChildModel("LeasePeriod")]
        [PreferredUiDisplay("droplist")]
        public string LeasePeriod { get; set; }

        [DataMapping("M_LeasePdAmt")]
        [PreferredUiDisplay("currencytextbox")]
        public decimal? LeasePeriodAmount { get; set; }

        [DataMapping("S_LeaseRef")]
        public string LeaseReference { get; set; }

        #endregion

        #region Tab 3

        [DataMapping("G_LocationLatitude")]
        public double? LocationLatitude { get; set; }

        [DataMapping("G_LocationLongitude")]
        public double? LocationLongitude { get; set; }

        [DataMapping("F_LocationAltitude")]
        public double? LocationAltitude { get; set; }

        [DataMapping("D_ValDate")]
        [PreferredUiDisplay("selectdate")]
        public DateTime? CurrentValuDate { get; set; }

        [DataMapping("M_ValCurrent")]
        [PreferredUiDisplay("currencytextbox")]
        public decimal? CurrentValue { get; set; }

        [DataMapping("D_DepStartDate")]
        [PreferredUiDisplay("selectdate")]
        public DateTime? DepreciationStartDate { get; set; }

        /// <summary>
        /// The depreciation class and status pairs have BulkUpdate on the code and a matching
        /// display hint on the name, but their name properties carry no ChildModel.
        /// </summary>
        [BulkUpdate("DepreciationClass", "AssetDepreciationClass", "selectlist")]
        [DataMapping("S_DepClass")]
        public string DepreciationClassCode { get; set; }

        [DataMapping("S_DepClassName")]
        [PreferredUiDisplay("selectlist")]
        public string DepreciationClass { get; set; }

        [BulkUpdate("DepreciationStatus", "AssetDepreciateStatus", "droplist")]
        [DataMapping("C_Depreciation")]
        public string DepreciationStatusCode { get; set; }

        [DataMapping("S_DepreciationName")]
        [PreferredUiDisplay("droplist")]
        public string DepreciationStatus { get; set; }

        [DataMapping("D_CreateDate")]
        [PreferredUiDisplay("selectdate")]
        public DateTime? CreationDate { get; set; }

        [DataMapping("S_CostCentreFolderCode")]
        [ChildModel("CostCentreFolder")]
        [PreferredUiDisplay("selectFolderCode")]
        public string CostCentreFolderCode { get; set; }

        [DataMapping("S_CostCentreFolderName")]
        [ChildModel("CostCentreFolder")]
        [PreferredUiDisplay("selectFolder")]
        public string CostCentreFolder { get; set; }

        [DataMapping("S_LocationFolderCode")]
        [ChildModel("LocationFolder")]
        [PreferredUiDisplay("selectFolderCode")]
        public string LocationFolderCode { get; set; }

        [DataMapping("S_LocationFolderName")]
        [ChildModel("LocationFolder")]
        [PreferredUiDisplay("selectFolder")]
        public string LocationFolder { get; set; }

        [DataMapping("S_PersonFolderCode")]
        [ChildModel("PersonFolder")]
        [PreferredUiDisplay("selectFolderCode")]
        public string PersonFolderCode { get; set; }

        [DataMapping("S_PersonFolderName")]
        [ChildModel("PersonFolder")]
        [PreferredUiDisplay("selectFolder")]
        public string PersonFolder { get; set; }

        [DataMapping("S_ProductFolderCode")]
        [ChildModel("ProductFolder")]
        [PreferredUiDisplay("selectFolderCode")]
        public string ProductFolderCode { get; set; }

        [DataMapping("S_ProductFolderName")]
        [ChildModel("ProductFolder")]
        [PreferredUiDisplay("selectFolder")]
        public string ProductFolder { get; set; }

        [DataMapping("S_SupplierFolderCode")]
        [ChildModel("SupplierFolder")]
        [PreferredUiDisplay("selectFolderCode")]
        public string SupplierFolderCode { get; set; }

        [DataMapping("S_SupplierFolderName")]
        [ChildModel("SupplierFolder")]
        [PreferredUiDisplay("selectFolder")]
        public string SupplierFolder { get; set; }

        /// <summary>
        /// Parent-folder pairs reuse the folder's ChildModel, so AssetTypeFolderCode and
        /// AssetTypeParentFolderCode both carry "AssetTypeFolder" and only the mapped name
        /// separates them.
        /// </summary>
        [DataMapping("S_AssetTypeParentFolderCode")]
        [ChildModel("AssetTypeFolder")]
        [PreferredUiDisplay("selectFolderCode")]
        public string AssetTypeParentFolderCode { get; set; }

        [DataMapping("S_AssetTypeParentFolderName")]
        [ChildModel("AssetTypeFolder")]
        [PreferredUiDisplay("selectFolder")]
        public string AssetTypeParentFolder { get; set; }

        [DataMapping("S_CostCentreParentFolderCode")]
        [ChildModel("CostCentreFolder")]
        [PreferredUiDisplay("selectFolderCode")]
        public string CostCentreParentFolderCode { get; set; }

        [DataMapping("S_CostCentreParentFolderName")]
        [ChildModel("CostCentreFolder")]
        [PreferredUiDisplay("selectFolder")]
        public string CostCentreParentFolder { get; set; }

        [DataMapping("S_LocationParentFolderCode")]
        [ChildModel("LocationFolder")]
        [PreferredUiDisplay("selectFolderCode")]
        public string LocationParentFolderCode { get; set; }

        [DataMapping("S_LocationParentFolderName")]
        [ChildModel("LocationFolder")]
        [PreferredUiDisplay("selectFolder")]
        public string LocationParentFolder { get; set; }

        /// <summary>
        /// From here on, the Person, Product and Supplier parent-folder code properties carry
        /// selectFolder on the code side, whereas the AssetType, CostCentre and Location parent
        /// codes above carry selectFolderCode.
        /// </summary>
        [DataMapping("S_PersonParentFolderCode")]
        [ChildModel("PersonFolder")]
        [PreferredUiDisplay("selectFolder")]
        public string PersonParentFolderCode { get; set; }

        [DataMapping("S_PersonParentFolderName")]
        [ChildModel("PersonFolder")]
        [PreferredUiDisplay("selectFolder")]
        public string PersonParentFolder { get; set; }

        [DataMapping("S_ProductParentFolderCode")]
        [ChildModel("ProductFolder")]
        [PreferredUiDisplay("selectFolder")]
        public string ProductParentFolderCode { get; set; }

        [DataMapping("S_ProductParentFolderName")]
        [ChildModel("ProductFolder")]
        [PreferredUiDisplay("selectFolder")]
        public string ProductParentFolder { get; set; }

        [DataMapping("S_SupplierParentFolderCode")]
        [ChildModel("SupplierFolder")]
        [PreferredUiDisplay("selectFolder")]
        public string SupplierParentFolderCode { get; set; }

        [DataMapping("S_SupplierParentFolderName")]
        [ChildModel("SupplierFolder")]
        [PreferredUiDisplay("selectFolder")]
        public string SupplierParentFolder { get; set; }

        /// <summary>
        /// CurrencySymbol holds the S_DisposalCurrency value. DisposalCurrencySymbol further down
        /// maps S_DisposalCurrencySymbol, so the two are distinct fields despite their similar
        /// names.
        /// </summary>
        [DataMapping("S_DisposalCurrency")]
        [PreferredUiDisplay("none")]
        public string CurrencySymbol { get; set; }

        [DataMapping("Y_Internal")]
        public bool IsInternal { get; set; }

        /// <summary>
        /// Default-location pair: it reuses the "Location" child model and selectlist hint, and its
        /// first BulkUpdate argument is the name property's own name, DefLocationName.
        /// </summary>
        [BulkUpdate("DefLocationName", "Location", "selectlist")]
        [DataMapping("S_DefLocation")]
        public string DefLocationCode { get; set; }

        [DataMapping("S_DefLocationName")]
        [ChildModel("Location")]
        [PreferredUiDisplay("selectlist")]
        public string DefLocationName { get; set; }

        /// <summary>
        /// A plain string with no hints, distinct from DefLocationFolderName, which maps
        /// S_DefLocationFolderName.
        /// </summary>
        [DataMapping("S_DefLocationFolder")]
        public string DefLocationFolder { get; set; }

        [DataMapping("S_DefLocationFolderCode")]
        [ChildModel("LocationFolder")]
        [PreferredUiDisplay("selectFolderCode")]
        public string DefLocationFolderCode { get; set; }

        [DataMapping("S_DefLocationFolderName")]
        [ChildModel("LocationFolder")]
        [PreferredUiDisplay("selectFolder")]
        public string DefLocationFolderName { get; set; }

        [DataMapping("S_DefLocationParentFolderCode")]
        [ChildModel("LocationFolder")]
        [PreferredUiDisplay("selectFolder")]
        public string DefLocationParentFolderCode { get; set; }

        [DataMapping("S_DefLocationParentFolderName")]
        [ChildModel("LocationFolder")]
        [PreferredUiDisplay("selectFolder")]
        public string DefLocationParentFolderName { get; set; }

        /// <summary>
        /// The name partner of FloorCode is LocationFloorName in Additional Fields, tagged
        /// "LocationFloors" and droplist to match the arguments here.
        /// </summary>
        [BulkUpdate("LocationFloors", "LocationFloors", "droplist")]
        [DataMapping("S_LocationFloorCode")]
        public string FloorCode { get; set; }

        [DataMapping("D_LastChDate")]
        [PreferredUiDisplay("selectdate")]
        public DateTime? LastChangeDate { get; set; }

        /// <summary>
        /// The barcode fields for the related records carry only a mapping, with no child model or
        /// display hint.
        /// </summary>
        [DataMapping("S_CostCentreBarcode")]
        public string CostCentreBarcode { get; set; }

        [DataMapping("S_DefLocationBarcode")]
        public string DefLocationBarcode { get; set; }

        [DataMapping("S_LocationBarcode")]
        public string LocationBarcode { get; set; }

        [DataMapping("S_PersonBarcode")]
        public string PersonBarcode { get; set; }

        [DataMapping("S_ProdBarcode")]
        public string ProductBarcode { get; set; }

        [DataMapping("S_SupplierBarcode")]
        public string SupplierBarcode { get; set; }

        [DataMapping("M_ValInsurance")]
        [PreferredUiDisplay("currencytextbox")]
        public decimal? InsuranceValue { get; set; }

        #endregion

        /// <summary>
        /// The only property without a DataMapping. The constructor does not create it, so it stays
        /// null until assigned, and code that iterates it has to allow for that.
        /// </summary>
        public List<IPresetItem> Presets { get; set; }

        #endregion

        #region Additional Fields

        /// <summary>
        /// Carries the "Maintenance" child model and a droplist hint but, unlike the pairs above,
        /// has no partner property with BulkUpdate.
        /// </summary>
        [DataMapping("C_MaintPeriod")]
        [ChildModel("Maintenance")]
        [PreferredUiDisplay("droplist")]
        public string MaintPeriod { get; set; }

        [DataMapping("D_InstallDate")]
        public DateTime? InstallDate { get; set; }

        [DataMapping("D_MaintDateFrm")]
        public DateTime? MaintDateFrm { get; set; }

        [DataMapping("D_MaintDateTo")]
        public DateTime? MaintDateTo { get; set; }

        [DataMapping("D_ValInsDate")]
        public DateTime? ValInsDate { get; set; }

        [DataMapping("L_NumFailures")]
        public long? NumFailures { get; set; }

        [DataMapping("M_AddCostTotal")]
        public decimal? AddCostTotal { get; set; }

        [DataMapping("M_InsuranceGap")]
        public decimal? InsuranceGap { get; set; }

        [DataMapping("M_MaintAmount")]
        public decimal? MaintAmount { get; set; }

        [DataMapping("M_MultiPurchPrice")]
        public decimal? MultiPurchPrice { get; set; }

        [DataMapping("M_ProdBuyPrice")]
        public decimal? ProdBuyPrice { get; set; }

        [DataMapping("M_ProdSellPrice")]
        public decimal? ProdSellPrice { get; set; }

        [DataMapping("M_TotalBuyPrice")]
        public decimal? TotalBuyPrice { get; set; }

        [DataMapping("M_TotalSellPrice")]
        public decimal? TotalSellPrice { get; set; }

        /// <summary>
        /// These three P_ values are nullable ints with the timeelapsedtextbox hint; the class
        /// stores them as given and does no conversion.
        /// </summary>
        [DataMapping("P_MeanTimeBetweenFailure")]
        [PreferredUiDisplay("timeelapsedtextbox")]
        public int? MeanTimeBetweenFailure { get; set; }

        [DataMapping("P_MeanTimeToRepair")]
        [PreferredUiDisplay("timeelapsedtextbox")]
        public int? MeanTimeToRepair { get; set; }

        [DataMapping("P_TotalMaintDowntime")]
        [PreferredUiDisplay("timeelapsedtextbox")]
        public int? TotalMaintDowntime { get; set; }

        /// <summary>
        /// The ATUser, CCUser, LNUser, PDUser, PPUser and SUUser pairs are plain strings with only
        /// a mapping.
        /// </summary>
        [DataMapping("S_ATUser1")]
        public string ATUser1 { get; set; }

        [DataMapping("S_ATUser2")]
        public string ATUser2 { get; set; }

        [DataMapping("S_CCUser1")]
        public string CCUser1 { get; set; }

        [DataMapping("S_CCUser2")]
        public string CCUser2 { get; set; }

        [DataMapping("S_CreateUser")]
        public string CreateUser { get; set; }

        [DataMapping("S_DepClassFolderCode")]
        public string DepClassFolderCode { get; set; }

        [DataMapping("S_DepClassFolderName")]
        public string DepClassFolderName { get; set; }

        [DataMapping("S_DepClassParentFolderCode")]
        public string DepClassParentFolderCode { get; set; }

        [DataMapping("S_DepClassParentFolderName")]
        public string DepClassParentFolderName { get; set; }

        [DataMapping("S_DisposalCurrencyDescription")]
        public string DisposalCurrencyDescription { get; set; }

        [DataMapping("S_DisposalCurrencySymbol")]
        public string DisposalCurrencySymbol { get; set; }

        [DataMapping("S_LastChUser")]
        public string LastChUser { get; set; }

        [DataMapping("S_LNUser1")]
        public string LNUser1 { get; set; }

        [DataMapping("S_LNUser2")]
        public string LNUser2 { get; set; }

        [DataMapping("S_LocationFloorName")]
        [ChildModel("LocationFloors")]
        [PreferredUiDisplay("droplist")]
        public string LocationFloorName { get; set; }

        [DataMapping("S_MaintClass")]
        public string MaintClass { get; set; }

        [DataMapping("S_MaintClassName")]
        public string MaintClassName { get; set; }

        /// <summary>
        /// This code/name pair has mappings only, unlike MaintPeriod above, which carries the
        /// "Maintenance" child model.
        /// </summary>
        [DataMapping("C_Maintenance")]
        public string MaintenanceCode { get; set; }

        [DataMapping("S_Maintenance")]
        public string Maintenance { get; set; }

        [DataMapping("S_MaintRef")]
        public string MaintRef { get; set; }

        [DataMapping("S_PDUser1")]
        public string PDUser1 { get; set; }

        [DataMapping("S_PDUser2")]
        public string PDUser2 { get; set; }

        [DataMapping("S_PPUser1")]
        public string PPUser1 { get; set; }

        [DataMapping("S_PPUser2")]
        public string PPUser2 { get; set; }

        [DataMapping("S_ProdBrand")]
        public string ProdBrand { get; set; }

        [DataMapping("S_ProdSuppPartNo")]
        public string ProdSuppPartNo { get; set; }

        [DataMapping("S_PurchaseCurrencyDescription")]
        public string PurchaseCurrencyDescription { get; set; }

        [DataMapping("S_PurchaseCurrencySymbol")]
        public string PurchaseCurrencySymbol { get; set; }

        [DataMapping("S_SUUser1")]
        public string SUUser1 { get; set; }

        [DataMapping("S_SUUser2")]
        public string SUUser2 { get; set; }

        /// <summary>
        /// Time parts are separate DateTime? properties under T_ names with the selecttime hint,
        /// apart from the D_ dates such as LastAuditDate, LastChangeDate, IssueDate and ReturnDate,
        /// so setting one leaves the other unchanged.
        /// </summary>
        [DataMapping("T_AuditLastTime")]
        [PreferredUiDisplay("selecttime")]
        public DateTime? AuditLastTime { get; set; }

        [DataMapping("T_LastChTime")]
        [PreferredUiDisplay("selecttime")]
        public DateTime? LastChTime { get; set; }

        [DataMapping("Y_DefLocation")]
        public bool DefLocation { get; set; }

        [DataMapping("Y_Linear")]
        public bool Linear { get; set; }

        [DataMapping("Y_IsRFIDASCII")]
        public bool IsRFIDASCII { get; set; }

        [DataMapping("S_AuditLastUser")]
        public string LastAuditUser { get; set; }

        [DataMapping("T_IssueTime")]
        [PreferredUiDisplay("selecttime")]
        public DateTime? IssueTime { get; set; }

        [DataMapping("T_ReturnTime")]
        [PreferredUiDisplay("selecttime")]
        public DateTime? ReturnTime { get; set; }

        /// <summary>
        /// The attributes are listed in the reverse of the usual order here, which does not change
        /// what they hold. The pair otherwise matches the default-location one: it reuses "Person"
        /// and selectlist and names DefPersonName as the first BulkUpdate argument.
        /// </summary>
        [DataMapping("S_DefOwner")]
        [BulkUpdate("DefPersonName", "Person", "selectlist")]
        public string DefPersonCode { get; set; }

        [DataMapping("S_DefPersonName")]
        [ChildModel("Person")]
        [PreferredUiDisplay("selectlist")]
        public string DefPersonName { get; set; }
        
        /// <summary>
        /// Both default-person folder properties carry selectFolder, and the name is declared
        /// before the code; the parent-folder and barcode values below carry a mapping only.
        /// </summary>
        [DataMapping("S_DefPersonFolderName")]
        [ChildModel("PersonFolder")]
        [PreferredUiDisplay("selectFolder")]
        public string DefPersonFolder { get; set; }

        [DataMapping("S_DefPersonFolderCode")]
        [ChildModel("PersonFolder")]
        [PreferredUiDisplay("selectFolder")]
        public string DefPersonFolderCode { get; set; }

        [DataMapping("S_DefPersonParentFolderCode")]
        public string DefPersonParentFolderCode { get; set; }

        [DataMapping("S_DefPersonParentFolderName")]
        public string DefPersonParentFolderName { get; set; }

        [DataMapping("S_DefPersonBarcode")]
        public string DefPersonBarcode { get; set; }

        [DataMapping("S_ImageName")]
        public string ImageName { get; set; }

        /// <summary>
        /// Mapped separately from LastAuditUser, which reads S_AuditLastUser, so the two hold
        /// different columns.
        /// </summary>
        [DataMapping("S_LastAuditUserName")]
        public string LastAuditUserName { get; set; }

        #endregion
    }
}
