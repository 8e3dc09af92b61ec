/*
 * Carries one work order as a flat set of properties, most tagged with a DataMapping key whose
 * leading letters track the property type: S_ and C_ on strings, D_ and T_ on nullable DateTime,
 * M_ on nullable decimal, P_ on int, F_ and G_ on nullable double, L_ on nullable long, Y_ on
 * Boolean. Lookups mostly come as a code property beside a name property that carries ChildModel
 * and PreferredUiDisplay. Folder and parent-folder pairs follow the same layout with the
 * selectFolderCode and selectFolder displays. The class holds no logic, and its constructor leaves
 * every property at its default.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;
using GalmeVio;
using GalmeVio.Domain;


namespace GalmeVio.Model
{
    /// <summary>
    /// Work Order data
    /// </summary>
    public class WorkOrderData : IWorkOrder, ICodeEntity, IPresetExtended
    {

        /// <summary>
        /// Sets nothing, so Presets and every reference or nullable property start null,
        /// EstimatedTime and RemainingTime start at 0, and Active starts false; code that reads
        /// Presets must allow for null until a list is assigned.
        /// </summary>
        public WorkOrderData() { }

        /// <summary>
        /// Unlike most properties here, this one carries no DataMapping key, so a mapper driven by
        /// that attribute has nothing to match it to.
        /// </summary>
        public List<IPresetItem> Presets { get; set; }

        /// <summary>
        /// Work Order Code (Primary Key)
        /// </summary>
        [DataMapping("S_Code", true)] 
        public string Code { get; set; }

        /// <summary>
        /// Description of the work done to instigate work order
        /// </summary>
        [DataMapping("S_Description", true)] 
        public string Description { get; set; }


        /// <summary>
        /// Asset work order is being carried out on
        /// </summary>
        [DataMapping("S_AssetCode"), BulkUpdate("WorkOrderAsset", "Asset", "selectlist")] 
        public string WorkOrderAssetCode { get; set; }

        /// <summary>
        /// The BulkUpdate arguments on WorkOrderAssetCode are WorkOrderAsset, Asset and selectlist,
        /// which repeat this property's name, child model and display, so renaming either side
        /// means changing the other to match.
        /// </summary>
        [DataMapping("S_AssetDescription"), ChildModel("Asset"), PreferredUiDisplay("selectlist")]
        public string WorkOrderAsset { get; set; }

        /// <summary>
        /// The asset's barcode and serial number are plain mapped strings with no child model or
        /// display hint.
        /// </summary>
        [DataMapping("S_Barcode")]
        public string WorkOrderAssetBarcode { get; set; }

        [DataMapping("S_SerialNumber")]
        public string WorkOrderAssetSerialNumber { get; set; }


        /// <summary>
        /// Status of work order
        /// </summary>
        [DataMapping("C_Status"), BulkUpdate("Status", "WorkOrderStatus", "droplist")]
        public string StatusCode { get; set; }

        /// <summary>
        /// Paired with StatusCode, whose BulkUpdate passes Status, WorkOrderStatus and droplist,
        /// matching this property's name, ChildModel and PreferredUiDisplay.
        /// </summary>
        [DataMapping("S_StatusName"), ChildModel("WorkOrderStatus"), PreferredUiDisplay("droplist")]
        public string Status { get; set; }


        /// <summary>
        /// Date work order was raised
        /// </summary>
        [DataMapping("D_DateRaised"), PreferredUiDisplay("selectdate")]
        public DateTime? DateRaised { get; set; }


        /// <summary>
        /// TaskCode carries only a mapping key; the code properties that carry BulkUpdate are the
        /// asset, status, location, priority, engineer, category, caller and problem codes.
        /// </summary>
        [DataMapping("S_TaskCode")]
        public string TaskCode { get; set; }


        /// <summary>
        /// The task's display name, shown as a selectlist under the Task child model, with TaskCode
        /// as its code partner.
        /// </summary>
        [DataMapping("S_TaskDescription"), ChildModel("Task"), PreferredUiDisplay("selectlist")] 
        public string Task { get; set; }


        /// <summary>
        /// Workorder Location i.e. Building wing/floor/room
        /// </summary>
        [DataMapping("S_Location"), BulkUpdate("Location", "Location", "selectlist")] 
        public string LocationCode { get; set; }

        /// <summary>
        /// The location's display name, paired with LocationCode, whose BulkUpdate passes Location,
        /// Location and selectlist to match the attributes here.
        /// </summary>
        [DataMapping("S_LocationName"), ChildModel("Location"), PreferredUiDisplay("selectlist")] 
        public string Location { get; set; }


        /// <summary>
        /// In this bulk-update pair the second argument, ProblemPriority, differs from the
        /// partner's ChildModel, Priority, while the third argument, droplist, still matches; in
        /// every other pair both agree.
        /// </summary>
        [DataMapping("S_Priority"), BulkUpdate("Priority", "ProblemPriority", "droplist")]
        public string PriorityCode { get; set; }

        [DataMapping("S_PriorityName"), ChildModel("Priority"), PreferredUiDisplay("droplist")]
        public string Priority { get; set; }


        /// <summary>
        /// EngineerCode maps to S_AssignedTo, and its partner Engineer maps to S_OwnerName. Like
        /// Code, Description, ServiceDate, ServiceTime, ProblemDescription and TimeClosed, it
        /// passes true as the second DataMapping argument.
        /// </summary>
        [DataMapping("S_AssignedTo", true), BulkUpdate("Engineer", "Person", "selectlist")] 
        public string EngineerCode { get; set; }

        /// <summary>
        /// Engineer draws on the Person child model, as do Caller, AssetPerson and LastChUser.
        /// </summary>
        [DataMapping("S_OwnerName"), ChildModel("Person"), PreferredUiDisplay("selectlist")] 
        public string Engineer { get; set; }


        /// <summary>
        /// Scheduled date for engineer to attend to site
        /// This is used to see if w/o is overdue
        /// </summary>
        [DataMapping("D_ServiceDate", true), PreferredUiDisplay("selectdate")] 
        public DateTime? ServiceDate { get; set; }


        /// <summary>
        /// Scheduled time for engineer to attend to site
        /// </summary>
        [DataMapping("T_ServiceTime", true), PreferredUiDisplay("selecttime")] 
        public DateTime? ServiceTime { get; set; }

        /// <summary>
        /// Free user keys held as mapped strings, with no child model or display hint.
        /// </summary>
        [DataMapping("S_User1")] 
        public string UserKey1 { get; set; }

        [DataMapping("S_User2")] 
        public string UserKey2 { get; set; }


        /// <summary>
        /// Category code, whose BulkUpdate passes Category, WorkOrderCategory and droplist,
        /// matching the Category property below.
        /// </summary>
        [DataMapping("S_Category"), BulkUpdate("Category", "WorkOrderCategory", "droplist")] 
        public string CategoryCode { get; set; }

        [DataMapping("S_WOCategoryName"), ChildModel("WorkOrderCategory"), PreferredUiDisplay("droplist")] 
        public string Category { get; set; }



        /// <summary>
        /// ProjectCode has a mapping key but no BulkUpdate; Project below carries the Project child
        /// model and a selectlist display.
        /// </summary>
        [DataMapping("S_Project")] 
        public string ProjectCode { get; set; }

        [DataMapping("S_ProjectName"), ChildModel("Project"), PreferredUiDisplay("selectlist")] 
        public string Project { get; set; }


        /// <summary>
        /// MoreText uses the key S_Dummy, which WorkGroupCode and WorkGroup also use, so three
        /// properties share one key and the key alone cannot tell them apart.
        /// </summary>
        [DataMapping("S_Dummy")] 
        public string MoreText { get; set; } // Extra Description


        /// <summary>
        /// PresetClassCode and PresetClass carry only mapping keys, with no child model or display
        /// hint, unlike the main lookup pairs.
        /// </summary>
        [DataMapping("S_PresetClass")] 
        public string PresetClassCode { get; set; }

        [DataMapping("S_PresetClassName")] 
        public string PresetClass { get; set; }



        /// <summary>
        /// The caller's code; its BulkUpdate passes Caller, Person and selectlist, matching Caller
        /// below.
        /// </summary>
        [DataMapping("S_Caller"), BulkUpdate("Caller", "Person", "selectlist")] 
        public string CallerCode { get; set; }

        [DataMapping("S_CallerName"), ChildModel("Person"), PreferredUiDisplay("selectlist")] 
        public string Caller { get; set; }       
        

        /// <summary>
        /// Period is held as a string under an I_ key, and nothing in this class converts it, so it
        /// is read and written as text.
        /// </summary>
        [DataMapping("I_Period")] 
        public string Period { get; set; }
        

        /// <summary>
        /// Date the work order is being marked as Complete
        /// </summary>
        [DataMapping("D_DateClosed"), PreferredUiDisplay("selectdate")] 
        public DateTime? DateClosed { get; set; }


        /// <summary>
        /// EstimatedTime and RemainingTime are non-nullable ints, so an unloaded value reads 0 and
        /// cannot be told apart from a real zero; both use the timeelapsedtextbox display.
        /// </summary>
        [DataMapping("P_EstimatedTime"), PreferredUiDisplay("timeelapsedtextbox")] 
        public int EstimatedTime { get; set; }


        [DataMapping("P_RemainingTime"), PreferredUiDisplay("timeelapsedtextbox")] 
        public int RemainingTime { get; set; }
        

        /// <summary>
        /// Latitude and Longitude use G_ keys while Altitude uses F_, yet all three are double?
        /// with a doubletextbox display, and null means no value was set.
        /// </summary>
        [DataMapping("G_Latitude"), PreferredUiDisplay("doubletextbox")]
        public double? Latitude { get; set; }

        [DataMapping("G_Longitude"), PreferredUiDisplay("doubletextbox")]
        public double? Longitude { get; set; }

        [DataMapping("F_Altitude"), PreferredUiDisplay("doubletextbox")]
        public double? Altitude { get; set; }


        /// <summary>
        /// The estimated labour and parts costs are decimal? with a currencytextbox display, so
        /// null stays distinct from a zero estimate.
        /// </summary>
        [DataMapping("M_EstLabourCost"), PreferredUiDisplay("currencytextbox")]
        public decimal? EstLabourCost { get; set; }


        [DataMapping("M_EstPartsCost"), PreferredUiDisplay("currencytextbox")]
        public decimal? EstPartsCost { get; set; }


        /// <summary>
        /// ServiceNote and ServiceNoteName have mapping keys, but ServiceNoteText, which sits
        /// between them, has none.
        /// </summary>
        [DataMapping("S_ServiceNote")] 
        public string ServiceNote { get; set; }

        public string ServiceNoteText { get; set; }

        [DataMapping("S_ServiceNoteName")] 
        public string ServiceNoteName { get; set; }



        /// <summary>
        /// In the caller folder pair, the code uses selectFolderCode and the name uses
        /// selectFolder, both under PersonFolder; the location, engineer and asset folder pairs
        /// below follow the same pattern with their own folder child models.
        /// </summary>
        [DataMapping("S_CallerFolderCode")]
        [ChildModel("PersonFolder")]
        [PreferredUiDisplay("selectFolderCode")]
        public string CallerFolderCode { get; set; }

        [DataMapping("S_CallerFolderName")]
        [ChildModel("PersonFolder")]
        [PreferredUiDisplay("selectFolder")]
        public string CallerFolder { get; set; }



        /// <summary>
        /// Location folder pair under the LocationFolder child model, the same one the asset
        /// location folders use.
        /// </summary>
        [DataMapping("S_LocationFolderCode")]
        [ChildModel("LocationFolder")]
        [PreferredUiDisplay("selectFolderCode")]
        public string LocationFolderCode { get; set; }

        [DataMapping("S_LocationFolderName")]
        [ChildModel("LocationFolder")]
        [PreferredUiDisplay("selectFolder")]
        public string LocationFolder { get; set; }



        /// <summary>
        /// The engineer folder pair shares the PersonFolder child model with the caller and asset
        /// owner folders.
        /// </summary>
        [DataMapping("S_EngineerFolderCode")]
        [ChildModel("PersonFolder")]
        [PreferredUiDisplay("selectFolderCode")]
        public string EngineerFolderCode { get; set; }

        [DataMapping("S_EngineerFolderName")]
        [ChildModel("PersonFolder")]
        [PreferredUiDisplay("selectFolder")]
        public string EngineerFolder { get; set; }



        /// <summary>
        /// AssetCostCentreCode carries only a mapping key, while AssetCostCentre carries the
        /// CostCentre child model and a selectlist display; the asset location, owner, supplier and
        /// type codes follow the same split.
        /// </summary>
        [DataMapping("S_AeCostCentreCode")] 
        public string AssetCostCentreCode { get; set; }


        [DataMapping("S_AeCostCentreName")]
        [ChildModel("CostCentre")]
        [PreferredUiDisplay("selectlist")]
        public string AssetCostCentre { get; set; }



        /// <summary>
        /// The cost centre folder code and name both sit under CostCentreFolder, with the usual
        /// selectFolderCode and selectFolder displays.
        /// </summary>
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
        /// The asset's person is keyed as owner, S_AeOwnerCode and S_AeOwnerName, and its folders
        /// as S_AeOwnerFolder and S_AeOwnerParentFolder, so trace these keys by Owner rather than
        /// Person.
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


        /// <summary>
        /// The asset supplier code has only a key, while its name and both supplier folder pairs
        /// use the Supplier and SupplierFolder child models.
        /// </summary>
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


        /// <summary>
        /// The asset type code, paired with AssetType and followed by the AssetTypeFolder pair.
        /// </summary>
        [DataMapping("S_AssetType")] 
        public string AssetTypeCode { get; set; }

        [DataMapping("S_AssetTypeName")]
        [ChildModel("AssetType")]
        [PreferredUiDisplay("selectlist")]
        public string AssetType { get; set; }



        [DataMapping("S_AssetTypeFolderCode")]
        [ChildModel("AssetTypeFolder")]
        [PreferredUiDisplay("selectFolderCode")]
        public string AssetTypeFolderCode { get; set; }


        [DataMapping("S_AssetTypeFolderName")]
        [ChildModel("AssetTypeFolder")]
        [PreferredUiDisplay("selectFolder")]
        public string AssetTypeFolder { get; set; }



        /// <summary>
        /// New in 3.8 - used for Edit
        /// </summary>
        public string AssetTypeParentFolderCode { get; set; }

        /// <summary>
        /// New in 3.8 - used for Edit
        /// </summary>
        public string AssetTypeParentFolder { get; set; }



        /// <summary>
        /// Parent-folder pairs use the same selectFolderCode and selectFolder displays as the
        /// folder pairs; the cost centre pair uses the shortened key S_AeCCParentFolder.
        /// </summary>
        [DataMapping("S_AeCCParentFolderCode")]
        [ChildModel("CostCentreFolder")]
        [PreferredUiDisplay("selectFolderCode")]
        public string AssetCostCentreParentFolderCode { get; set; }


        [DataMapping("S_AeCCParentFolderName")]
        [ChildModel("CostCentreFolder")]
        [PreferredUiDisplay("selectFolder")]
        public string AssetCostCentreParentFolder { get; set; }



        /// <summary>
        /// The asset location parent folder pair stays under LocationFolder, like the asset
        /// location folder pair above.
        /// </summary>
        [DataMapping("S_AeLocationParentFolderCode")]
        [ChildModel("LocationFolder")]
        [PreferredUiDisplay("selectFolderCode")]
        public string AssetLocationParentFolderCode { get; set; }


        [DataMapping("S_AeLocationParentFolderName")]
        [ChildModel("LocationFolder")]
        [PreferredUiDisplay("selectFolder")]
        public string AssetLocationParentFolder { get; set; }



        /// <summary>
        /// The asset owner parent folder pair uses PersonFolder and owner-named keys, matching the
        /// other asset person fields.
        /// </summary>
        [DataMapping("S_AeOwnerParentFolderCode")]
        [ChildModel("PersonFolder")]
        [PreferredUiDisplay("selectFolderCode")]
        public string AssetPersonParentFolderCode { get; set; }


        [DataMapping("S_AeOwnerParentFolderName")]
        [ChildModel("PersonFolder")]
        [PreferredUiDisplay("selectFolder")]
        public string AssetPersonParentFolder { get; set; }



        /// <summary>
        /// New in 3.8 - used for Edit
        /// </summary>
        public string AssetProductParentFolderCode { get; set; }

        /// <summary>
        /// New in 3.8 - used for Edit
        /// </summary>
        public string AssetProductParentFolder { get; set; }


        /// <summary>
        /// The supplier parent folder pair sits under SupplierFolder.
        /// </summary>
        [DataMapping("S_AeSupplierParentFolderCode")]
        [ChildModel("SupplierFolder")]
        [PreferredUiDisplay("selectFolderCode")]
        public string AssetSupplierParentFolderCode { get; set; }


        [DataMapping("S_AeSupplierParentFolderName")]
        [ChildModel("SupplierFolder")]
        [PreferredUiDisplay("selectFolder")]
        public string AssetSupplierParentFolder { get; set; }


        /// <summary>
        /// The caller, location and engineer parent folder pairs below mirror the asset ones, each
        /// under the same child model as its own folder pair.
        /// </summary>
        [DataMapping("S_CallerParentFolderCode")]
        [ChildModel("PersonFolder")]
        [PreferredUiDisplay("selectFolderCode")]
        public string CallerParentFolderCode { get; set; }


        [DataMapping("S_CallerParentFolderName")]
        [ChildModel("PersonFolder")]
        [PreferredUiDisplay("selectFolder")]
        public string CallerParentFolder { get; set; }


        [DataMapping("S_LocationParentFolderCode")]
        [ChildModel("LocationFolder")]
        [PreferredUiDisplay("selectFolderCode")]
        public string LocationParentFolderCode { get; set; }


        [DataMapping("S_LocationParentFolderName")]
        [ChildModel("LocationFolder")]
        [PreferredUiDisplay("selectFolder")]
        public string LocationParentFolder { get; set; }



        [DataMapping("S_EngineerParentFolderCode")]
        [ChildModel("PersonFolder")]
        [PreferredUiDisplay("selectFolderCode")]
        public string EngineerParentFolderCode { get; set; }


        [DataMapping("S_EngineerParentFolderName")]
        [ChildModel("PersonFolder")]
        [PreferredUiDisplay("selectFolder")]
        public string EngineerParentFolder { get; set; }


        /// <summary>
        /// ProblemCode's BulkUpdate passes Problem, Problem and selectlist; its display partner is
        /// ProblemDescription, not a property named Problem.
        /// </summary>
        [DataMapping("S_ProblemCode"), BulkUpdate("Problem", "Problem", "selectlist")] 
        public string ProblemCode { get; set; }


        /// <summary>
        /// ProblemDescription carries the Problem child model and a selectlist display, and it
        /// passes true as the second DataMapping argument.
        /// </summary>
        [DataMapping("S_ProblemDescription", true), ChildModel("Problem"), PreferredUiDisplay("selectlist")]
        public string ProblemDescription { get; set; }


        /// <summary>
        /// Workgroup code (as in Edit so also works in SHIFT)
        /// </summary>
        [DataMapping("S_Dummy"), ChildModel("WorkGroup"), PreferredUiDisplay("droplist")] 
        public string WorkGroupCode { get; set; }

        /// <summary>
        /// Workgroup description (as in Edit so also works in SHIFT)
        /// </summary>
        [DataMapping("S_Dummy"), ChildModel("WorkGroup"), PreferredUiDisplay("droplist")] 
        public string WorkGroup { get; set; }


        /// <summary>
        /// Last Change DateTime
        /// </summary>
        [DataMapping("D_LastChDate"), PreferredUiDisplay("selectdate")]
        public DateTime? LastChangeDate { get; set; }


        /// <summary>
        /// Time the work order is being marked as Complete
        /// </summary>
        [DataMapping("T_TimeClosed", true), PreferredUiDisplay("selecttime")] 
        public DateTime? TimeClosed { get; set; }


        /// <summary>
        /// Work order is shown in fieldservice
        /// </summary>
        [DataMapping("Y_Active"), PreferredUiDisplay("droplist")] 
        public Boolean Active { get; set; }

        /// <summary>
        /// The asset disposal, finance flag and status codes carry C_ keys, and only the finance
        /// flag has a display hint, droplist.
        /// </summary>
        [DataMapping("C_AeDisposalStatusCode")]
        public string AeDisposalStatusCode { get; set; }


        [DataMapping("C_AeFinanceFlagCode"), PreferredUiDisplay("droplist")]
        public string AeFinanceFlagCode { get; set; }


        [DataMapping("C_AeStatusCode")]
        public string AeStatusCode { get; set; }


        /// <summary>
        /// The asset user dates are DateTime? with no display hint, unlike DateRaised and
        /// DateClosed, which use selectdate.
        /// </summary>
        [DataMapping("D_AssetUser1")]
        public DateTime? AssetUser1Date { get; set; }


        [DataMapping("D_AssetUser2")]
        public DateTime? AssetUser2Date { get; set; }


        [DataMapping("D_InitialServiceDate")]
        public DateTime? InitialServiceDate { get; set; }


        [DataMapping("D_POOrderDate")]
        public DateTime? POOrderDate { get; set; }


        [DataMapping("D_PurchaseDate")]
        public DateTime? PurchaseDate { get; set; }


        /// <summary>
        /// ServiceUnits is double?, and NumPeople and ServiceDelay below are long?, so each stays
        /// null when no value is loaded.
        /// </summary>
        [DataMapping("F_ServiceUnits")]
        public double? ServiceUnits { get; set; }


        [DataMapping("L_NumPeople")]
        public long? NumPeople { get; set; }


        [DataMapping("L_ServiceDelay")]
        public long? ServiceDelay { get; set; }


        /// <summary>
        /// ActionLabourCost, ActionPartsCost and ActionsCost are mapped decimals with no display
        /// hint; ActualPartsCost, keyed M_ActionActualPartsCost, and ActionActualLabourCost use
        /// currencytextbox.
        /// </summary>
        [DataMapping("M_ActionLabourCost")]
        public decimal? ActionLabourCost { get; set; }


        [DataMapping("M_ActionPartsCost")]
        public decimal? ActionPartsCost { get; set; }


        [DataMapping("M_ActionsCost")]
        public decimal? ActionsCost { get; set; }


        [DataMapping("M_ActionActualPartsCost"), PreferredUiDisplay("currencytextbox")]
        public decimal? ActualPartsCost { get; set; }


        [DataMapping("M_AmountOrdered")]
        public decimal? AmountOrdered { get; set; }


        [DataMapping("M_AssetUser1")]
        public decimal? AssetUser1Cost { get; set; }


        [DataMapping("M_AssetUser2")]
        public decimal? AssetUser2Cost { get; set; }


        [DataMapping("M_EstCost")]
        public decimal? EstCost { get; set; }


        [DataMapping("M_PartsCost")]
        public decimal? PartsCost { get; set; }


        [DataMapping("M_PurchPrice")]
        public decimal? PurchPrice { get; set; }


        /// <summary>
        /// ActionsTime is int?, unlike EstimatedTime and RemainingTime, so a missing actions time
        /// stays null instead of reading 0.
        /// </summary>
        [DataMapping("P_ActionsTime"), PreferredUiDisplay("timeelapsedtextbox")]
        public int? ActionsTime { get; set; }


        /// <summary>
        /// Downtime and TimeVariance have no mapping key or display hint, and as int? they stay
        /// null until code sets them.
        /// </summary>
        public int? Downtime { get; set; }


        public int? TimeVariance { get; set; }


        /// <summary>
        /// The asset user text fields sit beside the AssetUser1Date, AssetUser2Date, AssetUser1Cost
        /// and AssetUser2Cost values, each under its own key.
        /// </summary>
        [DataMapping("S_AssetUser1")]
        public string AssetUser1 { get; set; }


        [DataMapping("S_AssetUser2")]
        public string AssetUser2 { get; set; }


        /// <summary>
        /// The budget fields come as code and name text pairs, such as Budgetcc with BudgetccName
        /// and BudgetItemTy with BudgetItemTyName, with no child model linking them.
        /// </summary>
        [DataMapping("S_Budgetcc")]
        public string Budgetcc { get; set; }


        [DataMapping("S_BudgetccName")]
        public string BudgetccName { get; set; }


        [DataMapping("S_BudgetItemComment")]
        public string BudgetItemComment { get; set; }


        [DataMapping("S_BudgetItemTy")]
        public string BudgetItemTy { get; set; }


        [DataMapping("S_BudgetItemTyName")]
        public string BudgetItemTyName { get; set; }


        [DataMapping("S_BudgetYear")]
        public string BudgetYear { get; set; }


        [DataMapping("S_BudgetYearDesc")]
        public string BudgetYearDesc { get; set; }


        [DataMapping("S_PoNumber")]
        public string PoNumber { get; set; }


        /// <summary>
        /// The task's project code and name, plus its unit type, are plain mapped strings separate
        /// from ProjectCode and Project.
        /// </summary>
        [DataMapping("S_TaskProjectCode")]
        public string TaskProjectCode { get; set; }


        [DataMapping("S_TaskProjectName")]
        public string TaskProjectName { get; set; }


        [DataMapping("S_TaskUnitType")]
        public string TaskUnitType { get; set; }


        /// <summary>
        /// TkLocationCode is the only Tk location field with a mapping key; the folder, name and
        /// parent folder fields that follow have none.
        /// </summary>
        [DataMapping("S_TkLocationCode")]
        public string TkLocationCode { get; set; }


        /// <summary>
        /// New in 3.8 - used for Edit
        /// </summary>
        public string TkLocationFolderCode { get; set; }

        /// <summary>
        /// New in 3.8 - used for Edit
        /// </summary>
        public string TkLocationFolderName { get; set; }

        /// <summary>
        /// New in 3.8 - used for Edit
        /// </summary>
        public string TkLocationName { get; set; }

        /// <summary>
        /// New in 3.8 - used for Edit
        /// </summary>
        public string TkLocationParentFolderCode { get; set; }

        /// <summary>
        /// New in 3.8 - used for Edit
        /// </summary>
        public string TkLocationParentFolderName { get; set; }


        [DataMapping("S_Type")]
        public string Type { get; set; }


        /// <summary>
        /// LastChTime and TimeRaised are T_-keyed DateTime? values with a selecttime display,
        /// partnering LastChangeDate and DateRaised, which use selectdate.
        /// </summary>
        [DataMapping("T_LastChTime"), PreferredUiDisplay("selecttime")]
        public DateTime? LastChTime { get; set; }


        [DataMapping("T_TimeRaised"), PreferredUiDisplay("selecttime")]
        public DateTime? TimeRaised { get; set; }


        [DataMapping("M_ActionActualLabourCost"), PreferredUiDisplay("currencytextbox")]
        public decimal? ActionActualLabourCost { get; set; }


        /// <summary>
        /// LastChUser carries the Person child model and a selectlist display, but it has no
        /// separate code property.
        /// </summary>
        [DataMapping("S_LastChUser")]
        [ChildModel("Person")]
        [PreferredUiDisplay("selectlist")]
        public string LastChUser { get; set; }



        /// <summary>
        /// The project folder pairs use the Project child model rather than a folder child model,
        /// unlike the other folder pairs, though their displays still use selectFolderCode and
        /// selectFolder.
        /// </summary>
        [DataMapping("S_ProjectFolderCode")]
        [ChildModel("Project")]
        [PreferredUiDisplay("selectFolderCode")]
        public string ProjectFolderCode { get; set; }


        [DataMapping("S_ProjectFolderName")]
        [ChildModel("Project")]
        [PreferredUiDisplay("selectFolder")]
        public string ProjectFolderName { get; set; }



        /// <summary>
        /// The project parent folder code and name follow the same Project child model and folder
        /// displays.
        /// </summary>
        [DataMapping("S_ProjectParentFolderCode")]
        [ChildModel("Project")]
        [PreferredUiDisplay("selectFolderCode")]
        public string ProjectParentFolderCode { get; set; }


        [DataMapping("S_ProjectParentFolderName")]
        [ChildModel("Project")]
        [PreferredUiDisplay("selectFolder")]
        public string ProjectParentFolderName { get; set; }



    }
}
