/*
 * Holds one problem record as a flat set of public auto-properties with no logic of its own. Most
 * properties carry a DataMapping attribute naming a source field. Looked-up values come in pairs:
 * a code property and a display-name property, with ChildModel and PreferredUiDisplay on the name.
 * Folder and parent-folder values follow the same code/name pairing. Each half of a pair is set on
 * its own, and nothing here keeps a code and its name consistent or validates any value.
 */
using GalmeVio.Domain;
using System;
using System.Collections.Generic;


namespace GalmeVio.Model
{
    /// <summary>
    /// Apart from the empty constructor, each member is a public get/set auto-property, so an
    /// instance is freely mutable and does no checking.
    /// </summary>
    public class ProblemData :

        IProblem,
        ICodeEntity,
        IPresetExtended

    {

        /// <summary>
        /// Leaves each property at its default: reference and nullable properties are null,
        /// EstimatedTimeRequired and RemainingTime are 0, and Active and Template are false.
        /// </summary>
        public ProblemData() { }

        /// <summary>
        /// Has no DataMapping and no initialiser, so it is null on a new instance until a caller
        /// assigns a list. Enumerating it before then throws NullReferenceException.
        /// </summary>
        public List<IPresetItem> Presets { get; set; }

        #region IProblem

        #region ICodeEntity

        /// <summary>
        /// Passes true as the second DataMapping argument, as do Summary, ProblemType and
        /// CallerName. The other mapped properties here use the one-argument form.
        /// </summary>
        [DataMapping("S_Code", true)]
        public string Code { get; set; }


        #endregion IProblem

        [DataMapping("S_Summary", true)]
        public string Summary { get; set; }


        /// <summary>
        /// This is the code half of a code/name pair. BulkUpdate's first argument names the
        /// display-name partner property, and its third argument repeats that partner's
        /// PreferredUiDisplay value. Here the partner is ProblemType with selectlist. In the same
        /// way StatusCode points at Status with droplist, and AssetCode points at ProblemAsset with
        /// selectlist. Renaming a name property or changing its display kind therefore also means
        /// changing the BulkUpdate that refers to it.
        /// </summary>
        [DataMapping("S_Type")]
        [BulkUpdate("ProblemType", "ProblemType", "selectlist")]
        public string ProblemTypeCode { get; set; }

        /// <summary>
        /// Stored apart from ProblemTypeCode, so assigning the code leaves this name unchanged and
        /// the reverse.
        /// </summary>
        [ChildModel("ProblemType")]
        [DataMapping("S_ProblemTypeName", true)]
        [PreferredUiDisplay("selectlist")]
        public string ProblemType { get; set; }

        /// <summary>
        /// Each mapping name begins with a prefix that matches the property's type in this class:
        /// S_ and C_ on strings, D_ and T_ on DateTime?, M_ on decimal?, P_ on int or int?, G_ and
        /// F_ on double?, Y_ on bool, and L_ on long?. A new property that keeps this pairing stays
        /// in line with the rest.
        /// </summary>
        [DataMapping("C_Status")]
        [BulkUpdate("Status", "ProblemStatus", "droplist")]
        public string StatusCode { get; set; }

        [ChildModel("ProblemStatus")]
        [DataMapping("S_StatusName")]
        [PreferredUiDisplay("droplist")]
        public string Status { get; set; }


        /// <summary>
        /// Has no DataMapping, unlike the status code and name around it.
        /// </summary>
        public string StatusRgb { get; set; }

        /// <summary>
        /// The caller, engineer and owner codes all give Person as BulkUpdate's second argument.
        /// Their name properties all use the Person child model.
        /// </summary>
        [DataMapping("S_Caller")]
        [BulkUpdate("CallerName", "Person", "selectlist")]
        public string CallerCode { get; set; }

        [DataMapping("S_CallerName", true)]
        [ChildModel("Person")]
        [PreferredUiDisplay("selectlist")]
        public string CallerName { get; set; }


        /// <summary>
        /// The property name and the mapping name differ here (S_CallerDesc), so trace this field
        /// by its mapping name.
        /// </summary>
        [DataMapping("S_CallerDesc")]
        public string CallerFreeText { get; set; }


        [DataMapping("S_CallerPhone")]
        public string CallerPhone { get; set; }


        /// <summary>
        /// Date and time are kept as two separate DateTime? values with D_ and T_ mappings. The
        /// same split is used for the required, last-action, closed and status-change moments, so a
        /// full timestamp needs both halves read together. Either half may be null on its own.
        /// </summary>
        [DataMapping("D_DateReg")]
        [PreferredUiDisplay("selectdate")]
        public DateTime? DateRaised { get; set; }


        [DataMapping("T_TimeReg")]
        [PreferredUiDisplay("selecttime")]
        public DateTime? TimeRaised { get; set; }

        /// <summary>
        /// BulkUpdate names Priority as the partner and droplist as its display kind, which matches
        /// the PreferredUiDisplay on Priority below.
        /// </summary>
        [DataMapping("S_Priority")]
        [BulkUpdate("Priority", "ProblemPriority", "droplist")]
        public string PriorityCode { get; set; }

        [ChildModel("Priority")]
        [DataMapping("S_PriorityName")]
        [PreferredUiDisplay("droplist")]
        public string Priority { get; set; }

        [DataMapping("S_Location")]
        [BulkUpdate("Location", "Location", "selectlist")]
        public string LocationCode { get; set; }

        [ChildModel("Location")]
        [DataMapping("S_LocationName")]
        [PreferredUiDisplay("selectlist")]
        public string Location { get; set; }


        [DataMapping("S_Engineer")]
        [BulkUpdate("Engineer", "Person", "selectlist")]
        public string EngineerCode { get; set; }

        [ChildModel("Person")]
        [DataMapping("S_EngineerName")]
        [PreferredUiDisplay("selectlist")]
        public string Engineer { get; set; }

        [DataMapping("S_Owner")]
        [BulkUpdate("Owner", "Person", "selectlist")]
        public string OwnerCode { get; set; }

        [ChildModel("Person")]
        [DataMapping("S_OwnerName")]
        [PreferredUiDisplay("selectlist")]
        public string Owner { get; set; }


        /// <summary>
        /// BulkUpdate's first argument is ProblemAsset, the name property below, not a property
        /// called Asset.
        /// </summary>
        [DataMapping("S_Asset")]
        [BulkUpdate("ProblemAsset", "Asset", "selectlist")]
        public string AssetCode { get; set; } //S_Asset


        /// <summary>
        /// A plain mapped value with no ChildModel or BulkUpdate, so it has no code/name partner.
        /// </summary>
        [DataMapping("S_AssetBarcode")]
        public string ProblemAssetBarcode { get; set; }



        [DataMapping("S_AssetName")]
        [ChildModel("Asset")]
        [PreferredUiDisplay("selectlist")]
        public string ProblemAsset { get; set; }


        [DataMapping("D_RequiredDate")]
        [PreferredUiDisplay("selectdate")]
        public DateTime? RequiredDate { get; set; }


        [DataMapping("T_RequiredTime")]
        [PreferredUiDisplay("selecttime")]
        public DateTime? TimeRequired { get; set; }


        [DataMapping("S_User1")]
        public string UserKey1 { get; set; }


        [DataMapping("C_EscalationStatus")]
        public string EscalationStatusCode { get; set; }

        [ChildModel("EscalationStatus")]
        [DataMapping("S_EscalationStatusName")]
        [PreferredUiDisplay("droplist")]
        public string EscalationStatus { get; set; }


        [DataMapping("D_LastActDate")]
        [PreferredUiDisplay("selectdate")]
        public DateTime? LastActionDate { get; set; }


        [DataMapping("T_LastActTime")]
        [PreferredUiDisplay("selecttime")]
        public DateTime? LastActionTime { get; set; }


        [DataMapping("S_Escalation")]
        public string EscalationCode { get; set; }

        [ChildModel("ProblemEscalation")]
        [DataMapping("S_EscalationName")]
        [PreferredUiDisplay("droplist")]
        public string Escalation { get; set; }


        [DataMapping("S_Dummy")]
        public string MoreText { get; set; }


        /// <summary>
        /// Unlike the other code/name pairs, neither this code nor PresetClass carries ChildModel,
        /// BulkUpdate or PreferredUiDisplay.
        /// </summary>
        [DataMapping("S_ProblemClass")]
        public string PresetClassCode { get; set; }

        [DataMapping("S_ProblemClassName")]
        public string PresetClass { get; set; }


        /// <summary>
        /// Estimated costs are separate nullable decimals, so null marks "not set" apart from a
        /// zero cost.
        /// </summary>
        [DataMapping("M_EstimatedLabourCost")]
        [PreferredUiDisplay("currencytextbox")]
        public decimal? EstimatedLabourCost { get; set; }


        [DataMapping("M_EstimatedPartsCost")]
        [PreferredUiDisplay("currencytextbox")]
        public decimal? EstimatedPartsCost { get; set; }

        /// <summary>
        /// This is a non-nullable int, so an unset value reads as 0 and cannot be told apart from a
        /// real zero. RemainingTime behaves the same way. ActionsTime, Downtime and TimeVariance
        /// use int? and can be null.
        /// </summary>
        [DataMapping("P_EstimatedTime")]
        [PreferredUiDisplay("timeelapsedtextbox")]
        public int EstimatedTimeRequired { get; set; }


        [DataMapping("D_DateClosed")]
        [PreferredUiDisplay("selectdate")]
        public DateTime? DateClosed { get; set; }


        [DataMapping("T_TimeClosed")]
        [PreferredUiDisplay("selecttime")]
        public DateTime? TimeClosed { get; set; }


        /// <summary>
        /// Latitude, Longitude and Altitude are independent nullable doubles, and no range is
        /// enforced here. Any of the three may be null while the others are set.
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


        [DataMapping("P_RemainingTime")]
        [PreferredUiDisplay("timeelapsedtextbox")]
        public int RemainingTime { get; set; }


        /// <summary>
        /// In each folder pair, both properties share one ChildModel and differ only in
        /// PreferredUiDisplay: selectFolderCode on the code and selectFolder on the name. The same
        /// pairing repeats for the caller, location, engineer and owner folders, for the asset-side
        /// folders, and for the parent-folder pairs below. AssetProductParentFolderCode and
        /// AssetProductParentFolder are the exception, since they carry no attributes.
        /// </summary>
        [DataMapping("S_ProblemTypeFolderCode")]
        [ChildModel("ProblemTypeFolder")]
        [PreferredUiDisplay("selectFolderCode")]
        public string ProblemTypeFolderCode { get; set; }

        [DataMapping("S_ProblemTypeFolderName")]
        [ChildModel("ProblemTypeFolder")]
        [PreferredUiDisplay("selectFolder")]
        public string ProblemTypeFolder { get; set; }



        [DataMapping("S_CallerFolderCode")]
        [ChildModel("PersonFolder")]
        [PreferredUiDisplay("selectFolderCode")]
        public string CallerFolderCode { get; set; }

        [DataMapping("S_CallerFolderName")]
        [ChildModel("PersonFolder")]
        [PreferredUiDisplay("selectFolder")]
        public string CallerFolder { get; set; }


        [DataMapping("S_LocationFolderCode")]
        [ChildModel("LocationFolder")]
        [PreferredUiDisplay("selectFolderCode")]
        public string LocationFolderCode { get; set; }

        [DataMapping("S_LocationFolderName")]
        [ChildModel("LocationFolder")]
        [PreferredUiDisplay("selectFolder")]
        public string LocationFolder { get; set; }



        [DataMapping("S_EngineerFolderCode")]
        [ChildModel("PersonFolder")]
        [PreferredUiDisplay("selectFolderCode")]
        public string EngineerFolderCode { get; set; }

        [DataMapping("S_EngineerFolderName")]
        [ChildModel("PersonFolder")]
        [PreferredUiDisplay("selectFolder")]
        public string EngineerFolder { get; set; }


        [DataMapping("S_OwnerFolderCode")]
        [ChildModel("PersonFolder")]
        [PreferredUiDisplay("selectFolderCode")]
        public string OwnerFolderCode { get; set; }

        [DataMapping("S_OwnerFolderName")]
        [ChildModel("PersonFolder")]
        [PreferredUiDisplay("selectFolder")]
        public string OwnerFolder { get; set; }


        /// <summary>
        /// The asset-side codes here carry only DataMapping. ChildModel and PreferredUiDisplay sit
        /// on the matching name; for example, AssetCostCentre has CostCentre and selectlist.
        /// </summary>
        [DataMapping("S_AeCostCentreCode")]
        public string AssetCostCentreCode { get; set; }

        [DataMapping("S_AeCostCentreName")]
        [ChildModel("CostCentre")]
        [PreferredUiDisplay("selectlist")]
        public string AssetCostCentre { get; set; }


        [DataMapping("S_AeCostCentreFolderCode")]
        [ChildModel("CostCentreFolder")]
        [PreferredUiDisplay("selectFolderCode")]
        public string AssetCostCentreFolderCode { get; set; }

        [DataMapping("S_AeCostCentreFolderName")]
        [ChildModel("CostCentreFolder")]
        [PreferredUiDisplay("selectFolder")]
        public string AssetCostCentreFolder { get; set; }


        [DataMapping("S_AeLocationCode")]
        public string AssetLocationCode { get; set; }

        [DataMapping("S_AeLocationName")]
        [ChildModel("Location")]
        [PreferredUiDisplay("selectlist")]
        public string AssetLocation { get; set; }


        [DataMapping("S_AeLocationFolderCode")]
        [ChildModel("LocationFolder")]
        [PreferredUiDisplay("selectFolderCode")]
        public string AssetLocationFolderCode { get; set; }

        [DataMapping("S_AeLocationFolderName")]
        [ChildModel("LocationFolder")]
        [PreferredUiDisplay("selectFolder")]
        public string AssetLocationFolder { get; set; }


        /// <summary>
        /// The property names say Person where the mapping names say Owner (S_AeOwnerCode). The
        /// same holds for the folder and parent-folder properties that follow.
        /// </summary>
        [DataMapping("S_AeOwnerCode")]
        public string AssetPersonCode { get; set; }

        [DataMapping("S_AeOwnerName")]
        [ChildModel("Person")]
        [PreferredUiDisplay("selectlist")]
        public string AssetPerson { get; set; }


        [DataMapping("S_AeOwnerFolderCode")]
        [ChildModel("PersonFolder")]
        [PreferredUiDisplay("selectFolderCode")]
        public string AssetPersonFolderCode { get; set; }

        [DataMapping("S_AeOwnerFolderName")]
        [ChildModel("PersonFolder")]
        [PreferredUiDisplay("selectFolder")]
        public string AssetPersonFolder { get; set; }


        [DataMapping("S_AeSupplierCode")]
        public string AssetSupplierCode { get; set; }

        [DataMapping("S_AeSupplierName")]
        [ChildModel("Supplier")]
        [PreferredUiDisplay("selectlist")]
        public string AssetSupplier { get; set; }


        [DataMapping("S_AeSupplierFolderCode")]
        [ChildModel("SupplierFolder")]
        [PreferredUiDisplay("selectFolderCode")]
        public string AssetSupplierFolderCode { get; set; }

        [DataMapping("S_AeSupplierFolderName")]
        [ChildModel("SupplierFolder")]
        [PreferredUiDisplay("selectFolder")]
        public string AssetSupplierFolder { get; set; }


        [DataMapping("S_AssetType")]
        public string AssetTypeCode { get; set; }

        [DataMapping("S_AssetTypeName")]
        [ChildModel("AssetType")]
        [PreferredUiDisplay("selectlist")]
        public string AssetType { get; set; }


        [DataMapping("S_AeAssetTypeFolderCode")]
        [ChildModel("AssetTypeFolder")]
        [PreferredUiDisplay("selectFolderCode")]
        public string AssetTypeFolderCode { get; set; }

        [DataMapping("S_AeAssetTypeFolderName")]
        [ChildModel("AssetTypeFolder")]
        [PreferredUiDisplay("selectFolder")]
        public string AssetTypeFolder { get; set; }



        /// <summary>
        /// A parent-folder pair reuses the child model of the folder one level down, here
        /// AssetTypeFolder. Only the mapping name separates the folder from its parent.
        /// </summary>
        [DataMapping("S_AeAssetTypeParentFolderCode")]
        [ChildModel("AssetTypeFolder")]
        [PreferredUiDisplay("selectFolderCode")]
        public string AssetTypeParentFolderCode { get; set; }

        [DataMapping("S_AeAssetTypeParentFolderName")]
        [ChildModel("AssetTypeFolder")]
        [PreferredUiDisplay("selectFolder")]
        public string AssetTypeParentFolder { get; set; }



        [DataMapping("S_AeCCParentFolderCode")]
        [ChildModel("CostCentreFolder")]
        [PreferredUiDisplay("selectFolderCode")]
        public string AssetCostCentreParentFolderCode { get; set; }

        [DataMapping("S_AeCCParentFolderName")]
        [ChildModel("CostCentreFolder")]
        [PreferredUiDisplay("selectFolder")]
        public string AssetCostCentreParentFolder { get; set; }



        [DataMapping("S_AeLocationParentFolderCode")]
        [ChildModel("LocationFolder")]
        [PreferredUiDisplay("selectFolderCode")]
        public string AssetLocationParentFolderCode { get; set; }

        [DataMapping("S_AeLocationParentFolderName")]
        [ChildModel("LocationFolder")]
        [PreferredUiDisplay("selectFolder")]
        public string AssetLocationParentFolder { get; set; }



        [DataMapping("S_AeOwnerParentFolderCode")]
        [ChildModel("PersonFolder")]
        [PreferredUiDisplay("selectFolderCode")]
        public string AssetPersonParentFolderCode { get; set; }

        [DataMapping("S_AeOwnerParentFolderName")]
        [ChildModel("PersonFolder")]
        [PreferredUiDisplay("selectFolder")]
        public string AssetPersonParentFolder { get; set; }


        /// <summary>
        /// This pair has no DataMapping, nor do Presets, StatusRgb, Supervisor, SupervisorName and
        /// ImageName, so they carry no mapping name to be matched by.
        /// </summary>
        public string AssetProductParentFolderCode { get; set; }
        public string AssetProductParentFolder { get; set; }


        [DataMapping("S_AeSupplierParentFolderCode")]
        [ChildModel("SupplierFolder")]
        [PreferredUiDisplay("selectFolderCode")]
        public string AssetSupplierParentFolderCode { get; set; }

        [DataMapping("S_AeSupplierParentFolderName")]
        [ChildModel("SupplierFolder")]
        [PreferredUiDisplay("selectFolder")]
        public string AssetSupplierParentFolder { get; set; }



        /// <summary>
        /// These property names repeat as ParentFolderFolder for the problem type, caller,
        /// location, engineer and owner, while the mapping names use a single ParentFolder. Search
        /// by the mapping name when tracing these properties.
        /// </summary>
        [DataMapping("S_ProblemTypeParentFolderCode")]
        [ChildModel("ProblemTypeFolder")]
        [PreferredUiDisplay("selectFolderCode")]
        public string ProblemTypeParentFolderFolderCode { get; set; }

        [DataMapping("S_ProblemTypeParentFolderName")]
        [ChildModel("ProblemTypeFolder")]
        [PreferredUiDisplay("selectFolder")]
        public string ProblemTypeParentFolderFolder { get; set; }



        [DataMapping("S_CallerParentFolderCode")]
        [ChildModel("PersonFolder")]
        [PreferredUiDisplay("selectFolderCode")]
        public string CallerParentFolderFolderCode { get; set; }

        [DataMapping("S_CallerParentFolderName")]
        [ChildModel("PersonFolder")]
        [PreferredUiDisplay("selectFolder")]
        public string CallerParentFolderFolder { get; set; }



        [DataMapping("S_LocationParentFolderCode")]
        [ChildModel("LocationFolder")]
        [PreferredUiDisplay("selectFolderCode")]
        public string LocationParentFolderFolderCode { get; set; }

        [DataMapping("S_LocationParentFolderName")]
        [ChildModel("LocationFolder")]
        [PreferredUiDisplay("selectFolder")]
        public string LocationParentFolderFolder { get; set; }



        [DataMapping("S_EngineerParentFolderCode")]
        [ChildModel("PersonFolder")]
        [PreferredUiDisplay("selectFolderCode")]
        public string EngineerParentFolderFolderCode { get; set; }

        [DataMapping("S_EngineerParentFolderName")]
        [ChildModel("PersonFolder")]
        [PreferredUiDisplay("selectFolder")]
        public string EngineerParentFolderFolder { get; set; }



        [DataMapping("S_OwnerParentFolderCode")]
        [ChildModel("PersonFolder")]
        [PreferredUiDisplay("selectFolderCode")]
        public string OwnerParentFolderFolderCode { get; set; }

        [DataMapping("S_OwnerParentFolderName")]
        [ChildModel("PersonFolder")]
        [PreferredUiDisplay("selectFolder")]
        public string OwnerParentFolderFolder { get; set; }


        [DataMapping("S_Dummy")]
        [ChildModel("WorkGroup")]
        [PreferredUiDisplay("droplist")]
        public string WorkGroupCode { get; set; }


        [DataMapping("S_Dummy")]
        [ChildModel("WorkGroup")]
        [PreferredUiDisplay("droplist")]
        public string WorkGroup { get; set; }


        /// <summary>
        /// A non-nullable bool, so it reads false on a new instance until set, and it cannot hold a
        /// missing value.
        /// </summary>
        [DataMapping("Y_Active")]
        [PreferredUiDisplay("droplist")]
        public bool Active { get; set; }


        [DataMapping("C_AeDisposalStatusCode")]
        public string AeDisposalStatusCode { get; set; }



        [DataMapping("C_AeStatusCode")]
        public string AeStatusCode { get; set; }



        [DataMapping("D_AssetUser1")]
        public DateTime? AssetUser1Date { get; set; }



        [DataMapping("D_AssetUser2")]
        public DateTime? AssetUser2Date { get; set; }



        [DataMapping("D_MaintDateFrm")]
        public DateTime? MaintDateFrm { get; set; }



        [DataMapping("D_MaintDateTo")]
        public DateTime? MaintDateTo { get; set; }



        [DataMapping("D_StatusChangeDate")]
        public DateTime? StatusChangeDate { get; set; }


        /// <summary>
        /// Labour, parts, combined and actual costs are each stored as their own mapped value.
        /// ActionsCost is not computed here from ActionLabourCost and ActionPartsCost.
        /// </summary>
        [DataMapping("M_ActionLabourCost")]
        [PreferredUiDisplay("currencytextbox")]
        public decimal? ActionLabourCost { get; set; }


        [DataMapping("M_ActionPartsCost")]
        [PreferredUiDisplay("currencytextbox")]
        public decimal? ActionPartsCost { get; set; }


        [DataMapping("M_ActionsCost")]
        [PreferredUiDisplay("currencytextbox")]
        public decimal? ActionsCost { get; set; }


        [DataMapping("M_ActionActualPartsCost")]
        [PreferredUiDisplay("currencytextbox")]
        public decimal? ActualPartsCost { get; set; }



        [DataMapping("M_AssetUser1")]
        public decimal? AssetUser1Cost { get; set; }



        [DataMapping("M_AssetUser2")]
        public decimal? AssetUser2Cost { get; set; }



        [DataMapping("M_EstimatedCost")]
        public decimal? EstimatedCost { get; set; }



        [DataMapping("M_PartsCost")]
        public decimal? PartsCost { get; set; }


        [DataMapping("P_ActionsTime")]
        [PreferredUiDisplay("timeelapsedtextbox")]
        public int? ActionsTime { get; set; }


        [DataMapping("P_Downtime")]
        [PreferredUiDisplay("timeelapsedtextbox")]
        public int? Downtime { get; set; }


        [DataMapping("P_TimeVariance")]
        [PreferredUiDisplay("timeelapsedtextbox")]
        public int? TimeVariance { get; set; }



        [DataMapping("S_AeSerialNumber")]
        public string AeSerialNumber { get; set; }



        [DataMapping("S_AssetUser1")]
        public string AssetUser1 { get; set; }



        [DataMapping("S_AssetUser2")]
        public string AssetUser2 { get; set; }



        [DataMapping("S_LoggedBy")]
        public string LoggedBy { get; set; }



        [DataMapping("S_MaintenanceSupplier")]
        public string MaintenanceSupplier { get; set; }



        [DataMapping("S_MaintenanceSupplierName")]
        public string MaintenanceSupplierName { get; set; }



        [DataMapping("S_ParentCode")]
        public string ParentCode { get; set; }



        [DataMapping("S_Resolution")]
        public string Resolution { get; set; }



        [DataMapping("S_ResolutionName")]
        public string ResolutionName { get; set; }



        /// <summary>
        /// Supervisor and SupervisorName have no DataMapping, unlike the Resolution pair above.
        /// </summary>
        public string Supervisor { get; set; }



        public string SupervisorName { get; set; }


        [DataMapping("T_StatusChangeTime")]
        [PreferredUiDisplay("selecttime")]
        public DateTime? StatusChangeTime { get; set; }


        [DataMapping("S_User2")]
        public string UserKey2 { get; set; }


        [DataMapping("D_User1")]
        [PreferredUiDisplay("selectdate")]
        public DateTime? UserDate1 { get; set; }


        [DataMapping("D_User2")]
        [PreferredUiDisplay("selectdate")]
        public DateTime? UserDate2 { get; set; }


        [DataMapping("M_ActionActualLabourCost")]
        [PreferredUiDisplay("currencytextbox")]
        public decimal? ActionActualLabourCost { get; set; }


        /// <summary>
        /// A nullable count, so an unset value is null rather than 0.
        /// </summary>
        [DataMapping("L_NumActions")]
        public long? NumActions { get; set; }



        /// <summary>
        /// Unlike Product.ImageName, which maps to S_ImageName, this property has no mapping.
        /// </summary>
        public string ImageName { get; set; }


        /// <summary>
        /// A non-nullable bool that starts false on a new instance.
        /// </summary>
        [DataMapping("Y_Template")]
        public bool Template { get; set; }

        #endregion ICodeEntity

    }
}
