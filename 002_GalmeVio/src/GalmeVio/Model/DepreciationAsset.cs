/*
 * Holds one asset's depreciation record as a flat set of settable properties with no logic of
 * their own: identity keys, decimal amounts, thirteen adjustment and thirteen period values,
 * dates, account strings, and the code, folder and name details of linked entities. Nearly every
 * property carries a DataMapping attribute whose field-name prefix follows the property type: S_
 * and C_ for strings, M_ for decimal?, D_ for DateTime?, F_ for double? and Y_ for bool. Decimal
 * amounts mostly add PreferredUiDisplay("currencytextbox") and dates "selectdate". The name of
 * each linked entity pairs "selectlist" or "droplist" with a ChildModel attribute.
 */
using System;

using GalmeVio.Domain;

namespace GalmeVio.Model
{
    public class DepreciationAsset : IDepreciationAsset
    {
        /// <summary>
        /// Code maps S_Code and is a separate field from AssetCode further down, which maps
        /// S_Asset, so the two need not hold the same value.
        /// </summary>
        [DataMapping("S_Code")]
        public string Code { get; set; }

        /// <summary>
        /// All amounts on this class are nullable decimals, so null means no value was supplied
        /// rather than zero, and any arithmetic on them has to handle both cases.
        /// </summary>
        [DataMapping("M_AssetAddCost"), PreferredUiDisplay("currencytextbox")]
        public decimal? AssetAddCost { get; set; }

        [DataMapping("M_Additions"), PreferredUiDisplay("currencytextbox")]
        public decimal? Additions { get; set; }

        /// <summary>
        /// Adjust01Val through Adjust13Val are thirteen numbered slots mapped one to one from
        /// M_Adjust01Val to M_Adjust13Val, the same count as the Period01 to Period13 values
        /// further down.
        /// </summary>
        [DataMapping("M_Adjust01Val"), PreferredUiDisplay("currencytextbox")]
        public decimal? Adjust01Val { get; set; }

        [DataMapping("M_Adjust02Val"), PreferredUiDisplay("currencytextbox")]
        public decimal? Adjust02Val { get; set; }

        [DataMapping("M_Adjust03Val"), PreferredUiDisplay("currencytextbox")]
        public decimal? Adjust03Val { get; set; }

        [DataMapping("M_Adjust04Val"), PreferredUiDisplay("currencytextbox")]
        public decimal? Adjust04Val { get; set; }

        [DataMapping("M_Adjust05Val"), PreferredUiDisplay("currencytextbox")]
        public decimal? Adjust05Val { get; set; }

        [DataMapping("M_Adjust06Val"), PreferredUiDisplay("currencytextbox")]
        public decimal? Adjust06Val { get; set; }

        [DataMapping("M_Adjust07Val"), PreferredUiDisplay("currencytextbox")]
        public decimal? Adjust07Val { get; set; }

        [DataMapping("M_Adjust08Val"), PreferredUiDisplay("currencytextbox")]
        public decimal? Adjust08Val { get; set; }

        [DataMapping("M_Adjust09Val"), PreferredUiDisplay("currencytextbox")]
        public decimal? Adjust09Val { get; set; }

        [DataMapping("M_Adjust10Val"), PreferredUiDisplay("currencytextbox")]
        public decimal? Adjust10Val { get; set; }

        [DataMapping("M_Adjust11Val"), PreferredUiDisplay("currencytextbox")]
        public decimal? Adjust11Val { get; set; }

        [DataMapping("M_Adjust12Val"), PreferredUiDisplay("currencytextbox")]
        public decimal? Adjust12Val { get; set; }

        [DataMapping("M_Adjust13Val"), PreferredUiDisplay("currencytextbox")]
        public decimal? Adjust13Val { get; set; }

        /// <summary>
        /// Company and Set are plain string keys with no display hint; from AssetCode onward, the
        /// properties follow a roughly alphabetical order of property name rather than a grouping
        /// by meaning.
        /// </summary>
        [DataMapping("S_Company")]
        public string Company { get; set; }

        [DataMapping("S_Set")]
        public string Set { get; set; }

        /// <summary>
        /// The asset's own identity is split over three fields, with AssetBarcode mapped from
        /// S_Barcode rather than an S_Asset-prefixed name.
        /// </summary>
        [DataMapping("S_Asset")]
        public string AssetCode { get; set; }

        [DataMapping("S_AssetName")]
        public string AssetName { get; set; }

        [DataMapping("S_Barcode")]
        public string AssetBarcode { get; set; }

        /// <summary>
        /// Disposal status and asset status each come as a C_ code plus an S_ name; only the status
        /// name is tagged droplist with ChildModel("AssetStatus"), and its code sits beside it as
        /// plain data.
        /// </summary>
        [DataMapping("C_AeDisposalStatusCode")]
        public string AssetDisposalStatusCode { get; set; }

        [DataMapping("S_AeDisposalStatusName")]
        public string AssetDisposalStatusName { get; set; }

        [DataMapping("C_AeStatusCode")]
        public string AssetStatusCode { get; set; }

        [DataMapping("S_AeStatusName"), PreferredUiDisplay("droplist")]
        [ChildModel("AssetStatus")]
        public string AssetStatusName { get; set; }

        /// <summary>
        /// The asset type, cost centre, location, person, supplier and product groups share one
        /// pattern: a code, a folder, folder code and folder name, an entity name tagged selectlist
        /// with a ChildModel, and a parent folder code and name.
        /// </summary>
        [DataMapping("S_AssetType")]
        public string AssetTypeCode { get; set; }

        [DataMapping("S_AssetTypeFolder")]
        public string AssetTypeFolder { get; set; }

        [DataMapping("S_AssetTypeFolderCode")]
        public string AssetTypeFolderCode { get; set; }

        [DataMapping("S_AssetTypeFolderName")]
        public string AssetTypeFolderName { get; set; }

        [DataMapping("S_AssetTypeName"), PreferredUiDisplay("selectlist")]
        [ChildModel("AssetType")]
        public string AssetTypeName { get; set; }

        [DataMapping("S_AssetTypeParentFolderCode")]
        public string AssetTypeParentFolderCode { get; set; }

        [DataMapping("S_AssetTypeParentFolderName")]
        public string AssetTypeParentFolderName { get; set; }

        /// <summary>
        /// AssetUser1 and AssetUser2 are free strings, and AssetUserDate1 and AssetUserDate2 are
        /// their date counterparts, each mapped from an S_ or D_ field with the same suffix.
        /// </summary>
        [DataMapping("S_AssetUser1")]
        public string AssetUser1 { get; set; }

        [DataMapping("S_AssetUser2")]
        public string AssetUser2 { get; set; }

        [DataMapping("D_AssetUser1"), PreferredUiDisplay("selectdate")]
        public DateTime? AssetUserDate1 { get; set; }

        [DataMapping("D_AssetUser2"), PreferredUiDisplay("selectdate")]
        public DateTime? AssetUserDate2 { get; set; }

        [DataMapping("M_BalanceCharge"), PreferredUiDisplay("currencytextbox")]
        public decimal? BalanceCharge { get; set; }

        [DataMapping("D_BeginWhenDisposed"), PreferredUiDisplay("selectdate")]
        public DateTime? BeginWhenDisposedDate { get; set; }

        /// <summary>
        /// CWDValue maps M_CWDVal; the Val-to-Value difference between field and property names
        /// recurs in YTDOWDValue, YTDStartValue and YTDValue.
        /// </summary>
        [DataMapping("M_CWDVal"), PreferredUiDisplay("currencytextbox")]
        public decimal? CWDValue { get; set; }

        [DataMapping("M_CarryingVal"), PreferredUiDisplay("currencytextbox")]
        public decimal? CarryingValue { get; set; }

        [DataMapping("M_CloseDepVal"), PreferredUiDisplay("currencytextbox")]
        public decimal? CloseAcmDep { get; set; }

        [DataMapping("M_CloseDepVal"), PreferredUiDisplay("currencytextbox")]
        public decimal? CloseValue { get; set; }

        /// <summary>
        /// CombinedGainLossPlusMinus maps M_TotalGainLoss, while GainLossOPlusMinus further down
        /// maps M_GainLoss; despite similar names, these are separate source fields.
        /// </summary>
        [DataMapping("M_TotalGainLoss"), PreferredUiDisplay("currencytextbox")]
        public decimal? CombinedGainLossPlusMinus { get; set; }

        [DataMapping("M_CostAdjustment"), PreferredUiDisplay("currencytextbox")]
        public decimal? CostAdjustment { get; set; }

        [DataMapping("S_CostCentre")]
        public string CostCentreCode { get; set; }

        [DataMapping("S_CostCentreFolder")]
        public string CostCentreFolder { get; set; }

        [DataMapping("S_CostCentreFolderCode")]
        public string CostCentreFolderCode { get; set; }

        [DataMapping("S_CostCentreFolderName")]
        public string CostCentreFolderName { get; set; }

        [DataMapping("S_CostCentreName"), PreferredUiDisplay("selectlist")]
        [ChildModel("CostCentre")]
        public string CostCentreName { get; set; }

        [DataMapping("S_CostCentreParentFolderCode")]
        public string CostCentreParentFolderCode { get; set; }

        [DataMapping("S_CostCentreParentFolderName")]
        public string CostCentreParentFolderName { get; set; }

        /// <summary>
        /// CreatedBy and CreationDate come from S_CreateUser and D_CreateDate; no code on this
        /// class sets them.
        /// </summary>
        [DataMapping("S_CreateUser")]
        public string CreatedBy { get; set; }

        [DataMapping("D_CreateDate"), PreferredUiDisplay("selectdate")]
        public DateTime? CreationDate { get; set; }

        [DataMapping("M_DeemedGainLoss"), PreferredUiDisplay("currencytextbox")]
        public decimal? DeemedGL { get; set; }

        [DataMapping("M_DeemedProceeds"), PreferredUiDisplay("currencytextbox")]
        public decimal? DeemedProceeds { get; set; }

        [DataMapping("S_DepAssetWhyZero")]
        public string DepAssetWhyZero { get; set; }

        /// <summary>
        /// The depreciation method is held as a C_ code and S_ name pair, like the statuses.
        /// </summary>
        [DataMapping("C_Method")]
        public string DepMethodCode { get; set; }

        [DataMapping("S_MethodName")]
        public string DepMethodName { get; set; }

        /// <summary>
        /// DepRate is the only double-typed property, taken from an F_ field, so combining it with
        /// the decimal amounts needs an explicit conversion in C#.
        /// </summary>
        [DataMapping("F_Rate")]
        public double? DepRate { get; set; }

        /// <summary>
        /// DepRemaining has neither a DataMapping nor a display attribute, unlike the decimal
        /// amounts around it.
        /// </summary>
        public decimal? DepRemaining { get; set; }

        /// <summary>
        /// The depreciation class group repeats the folder pattern with an extra
        /// DepreciationParentFolder, but its name has no ChildModel or display hint, so it is not
        /// tagged as a pick list like the other linked entities.
        /// </summary>
        [DataMapping("S_DepClass")]
        public string DepreciationClass { get; set; }

        [DataMapping("S_DepClassFolder")]
        public string DepreciationClassFolder { get; set; }

        [DataMapping("S_DepClassFolderCode")]
        public string DepreciationClassFolderCode { get; set; }

        [DataMapping("S_DepClassFolderName")]
        public string DepreciationClassFolderName { get; set; }

        [DataMapping("S_DepClassName")]
        public string DepreciationClassName { get; set; }

        [DataMapping("S_DepClassParentFolder")]
        public string DepreciationParentFolder { get; set; }

        [DataMapping("S_DepClassParentFolderCode")]
        public string DepreciationParentFolderCode { get; set; }

        [DataMapping("S_DepClassParentFolderName")]
        public string DepreciationParentFolderName { get; set; }

        [DataMapping("M_DepreciationWB"), PreferredUiDisplay("currencytextbox")]
        public decimal? DepreciationWB { get; set; }

        /// <summary>
        /// DisposalDate maps D_DisposedDate, and DisposalValue below maps M_DisposedFor;
        /// DisposalRef, like DepRemaining, has no attribute at all.
        /// </summary>
        [DataMapping("D_DisposedDate"), PreferredUiDisplay("selectdate")]
        public DateTime? DisposalDate { get; set; }

        public string DisposalRef { get; set; }

        [DataMapping("M_DisposedFor"), PreferredUiDisplay("currencytextbox")]
        public decimal? DisposalValue { get; set; }

        [DataMapping("M_DisposedForOther"), PreferredUiDisplay("currencytextbox")]
        public decimal? DisposalValuOtherCur { get; set; }

        [DataMapping("M_Disposals"), PreferredUiDisplay("currencytextbox")]
        public decimal? Disposals { get; set; }

        /// <summary>
        /// Disposed is a non-nullable bool mapped from Y_DisposedByEndDate, so a new instance reads
        /// false until set, and an absent value cannot be told apart from false.
        /// </summary>
        [DataMapping("Y_DisposedByEndDate")]
        public bool Disposed { get; set; }

        /// <summary>
        /// EndLifeDate maps D_DeathDate and EndOfLifeDate maps D_EOLDate; these are two different
        /// source fields, so keep them distinct when editing.
        /// </summary>
        [DataMapping("D_DeathDate"), PreferredUiDisplay("selectdate")]
        public DateTime? EndLifeDate { get; set; }

        [DataMapping("D_EOLDate"), PreferredUiDisplay("selectdate")]
        public DateTime? EndOfLifeDate { get; set; }

        [DataMapping("M_EstDisposedFor"), PreferredUiDisplay("currencytextbox")]
        public decimal? EstDisposalValue { get; set; }

        /// <summary>
        /// Finance holds the C_FinanceFlag code and FinanceStatus the matching S_FinanceFlag text,
        /// the same code-and-name pairing used for the statuses.
        /// </summary>
        [DataMapping("C_FinanceFlag")]
        public string Finance { get; set; }

        [DataMapping("S_FinanceFlag")]
        public string FinanceStatus { get; set; }

        /// <summary>
        /// GL1 to GL11 hold account strings; because they are declared in text order of their
        /// names, GL10 and GL11 sit between GL1 and GL2.
        /// </summary>
        [DataMapping("S_PurchaseCost")]
        public string GL1Purchase { get; set; }

        [DataMapping("S_LossOnRevaluation")]
        public string GL10LossonRevaluation { get; set; }

        [DataMapping("S_RetainedEarnings")]
        public string GL11RetainedEarnings { get; set; }

        [DataMapping("S_DepExpense")]
        public string GL2Expense { get; set; }

        [DataMapping("S_DepAccum")]
        public string GL3AccDep { get; set; }

        [DataMapping("S_SaleProceeds")]
        public string GL4Proceeds { get; set; }

        [DataMapping("S_GainOnSale")]
        public string GL5SaleGain { get; set; }

        [DataMapping("S_LossOnSale")]
        public string GL6SaleLoss { get; set; }

        [DataMapping("S_ImpairmentExpense")]
        public string GL7ImpairmentExpense { get; set; }

        [DataMapping("S_AccumulatedImpairment")]
        public string GL8AccImpairment { get; set; }

        [DataMapping("S_RevaluationReserve")]
        public string GL9RevaluationReserve { get; set; }

        /// <summary>
        /// GainLossOPlusMinus is the one M_ amount outside the Period values that is mapped but has
        /// no currencytextbox hint.
        /// </summary>
        [DataMapping("M_GainLoss")]
        public decimal? GainLossOPlusMinus { get; set; }

        [DataMapping("D_AuditLastDate"), PreferredUiDisplay("selectdate")]
        public DateTime? LastAuditDate { get; set; }

        [DataMapping("M_LifeToDate"), PreferredUiDisplay("currencytextbox")]
        public decimal? LifetoDate { get; set; }

        /// <summary>
        /// Besides the shared folder pattern, the location group also carries LocationUser1 and
        /// LocationUser2, mapped from S_LNUser1 and S_LNUser2.
        /// </summary>
        [DataMapping("S_Location")]
        public string LocationCode { get; set; }

        [DataMapping("S_LocationFolder")]
        public string LocationFolder { get; set; }

        [DataMapping("S_LocationFolderCode")]
        public string LocationFolderCode { get; set; }

        [DataMapping("S_LocationFolderName")]
        public string LocationFolderName { get; set; }

        [DataMapping("S_LocationName"), PreferredUiDisplay("selectlist")]
        [ChildModel("Location")]
        public string LocationName { get; set; }

        [DataMapping("S_LocationParentFolderCode")]
        public string LocationParentFolderCode { get; set; }

        [DataMapping("S_LocationParentFolderName")]
        public string LocationParentFolderName { get; set; }

        [DataMapping("S_LNUser1")]
        public string LocationUser1 { get; set; }

        [DataMapping("S_LNUser2")]
        public string LocationUser2 { get; set; }

        /// <summary>
        /// Period01 to Period13 map M_Period01Val to M_Period13Val; unlike the Adjust slots, they
        /// carry no currencytextbox hint.
        /// </summary>
        [DataMapping("M_Period01Val")]
        public decimal? Period01 { get; set; }

        [DataMapping("M_Period02Val")]
        public decimal? Period02 { get; set; }

        [DataMapping("M_Period03Val")]
        public decimal? Period03 { get; set; }

        [DataMapping("M_Period04Val")]
        public decimal? Period04 { get; set; }

        [DataMapping("M_Period05Val")]
        public decimal? Period05 { get; set; }

        [DataMapping("M_Period06Val")]
        public decimal? Period06 { get; set; }

        [DataMapping("M_Period07Val")]
        public decimal? Period07 { get; set; }

        [DataMapping("M_Period08Val")]
        public decimal? Period08 { get; set; }

        [DataMapping("M_Period09Val")]
        public decimal? Period09 { get; set; }

        [DataMapping("M_Period10Val")]
        public decimal? Period10 { get; set; }

        [DataMapping("M_Period11Val")]
        public decimal? Period11 { get; set; }

        [DataMapping("M_Period12Val")]
        public decimal? Period12 { get; set; }

        [DataMapping("M_Period13Val")]
        public decimal? Period13 { get; set; }

        /// <summary>
        /// PersonCode maps S_Owner rather than an S_Person field, while the rest of the person
        /// group uses S_Person-prefixed names.
        /// </summary>
        [DataMapping("S_Owner")]
        public string PersonCode { get; set; }

        [DataMapping("S_PersonFolder")]
        public string PersonFolder { get; set; }

        [DataMapping("S_PersonFolderCode")]
        public string PersonFolderCode { get; set; }

        [DataMapping("S_PersonFolderName")]
        public string PersonFolderName { get; set; }

        [DataMapping("S_PersonName"), PreferredUiDisplay("selectlist")]
        [ChildModel("Person")]
        public string PersonName { get; set; }

        [DataMapping("S_PersonParentFolderCode")]
        public string PersonParentFolderCode { get; set; }

        [DataMapping("S_PersonParentFolderName")]
        public string PersonParentFolderName { get; set; }

        /// <summary>
        /// The product group has no code property of its own; it starts at its folder and holds
        /// only folder, name and parent-folder fields.
        /// </summary>
        [DataMapping("S_ProductFolder")]
        public string ProductFolder { get; set; }

        [DataMapping("S_ProductFolderCode")]
        public string ProductFolderCode { get; set; }

        [DataMapping("S_ProductFolderName")]
        public string ProductFolderName { get; set; }

        [DataMapping("S_ProductName"), PreferredUiDisplay("selectlist")]
        [ChildModel("Product")]
        public string ProductName { get; set; }

        [DataMapping("S_ProductParentFolderCode")]
        public string ProductParentFolderCode { get; set; }

        [DataMapping("S_ProductParentFolderName")]
        public string ProductParentFolderName { get; set; }

        /// <summary>
        /// The supplier group follows the full pattern: code, folder, folder code and name, a
        /// selectlist name with ChildModel("Supplier"), and parent folder code and name.
        /// </summary>
        [DataMapping("S_Supplier")]
        public string SupplierCode { get; set; }

        [DataMapping("S_SupplierFolder")]
        public string SupplierFolder { get; set; }

        [DataMapping("S_SupplierFolderCode")]
        public string SupplierFolderCode { get; set; }

        [DataMapping("S_SupplierFolderName")]
        public string SupplierFolderName { get; set; }

        [DataMapping("S_SupplierName"), PreferredUiDisplay("selectlist")]
        [ChildModel("Supplier")]
        public string SupplierName { get; set; }

        [DataMapping("S_SupplierParentFolderCode")]
        public string SupplierParentFolderCode { get; set; }

        [DataMapping("S_SupplierParentFolderName")]
        public string SupplierParentFolderName { get; set; }

        /// <summary>
        /// Total and year-to-date amounts close the class; each is a nullable decimal with a
        /// currencytextbox hint, mapped from an M_Total or M_YTD field.
        /// </summary>
        [DataMapping("M_TotalCostAdjustment"), PreferredUiDisplay("currencytextbox")]
        public decimal? TotalCostAdjustment { get; set; }

        [DataMapping("M_TotalDepreciationWB"), PreferredUiDisplay("currencytextbox")]
        public decimal? TotalDepreciationWB { get; set; }

        [DataMapping("M_TotalRevalGainLoss"), PreferredUiDisplay("currencytextbox")]
        public decimal? TotalRevalGainLoss { get; set; }

        [DataMapping("M_YTDAdditions"), PreferredUiDisplay("currencytextbox")]
        public decimal? YTDAdditions { get; set; }

        [DataMapping("M_YTDCostAdjustment"), PreferredUiDisplay("currencytextbox")]
        public decimal? YTDCostAdjustment { get; set; }

        [DataMapping("M_YTDDepreciationWB"), PreferredUiDisplay("currencytextbox")]
        public decimal? YTDDepreciationWB { get; set; }

        [DataMapping("M_YTDDisposals"), PreferredUiDisplay("currencytextbox")]
        public decimal? YTDDisposals { get; set; }

        /// <summary>
        /// YTDGainLossPlusMinus maps M_YTDGainLoss, so its PlusMinus suffix has no counterpart in
        /// the field name.
        /// </summary>
        [DataMapping("M_YTDGainLoss"), PreferredUiDisplay("currencytextbox")]
        public decimal? YTDGainLossPlusMinus { get; set; }

        [DataMapping("M_YTDOWDVal"), PreferredUiDisplay("currencytextbox")]
        public decimal? YTDOWDValue { get; set; }

        [DataMapping("M_YTDRevalGainLoss"), PreferredUiDisplay("currencytextbox")]
        public decimal? YTDRevalGainLoss { get; set; }

        [DataMapping("M_YTDStartVal"), PreferredUiDisplay("currencytextbox")]
        public decimal? YTDStartValue { get; set; }

        [DataMapping("M_YTDVal"), PreferredUiDisplay("currencytextbox")]
        public decimal? YTDValue { get; set; }
    }
}
