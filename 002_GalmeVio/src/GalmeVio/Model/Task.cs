using System;
using GalmeVio.Domain;

namespace GalmeVio.Model
{
    public class Task : ITask
    {
        /// <summary>
        /// Gets or sets Code.
        /// </summary>
        [DataMapping("S_Code")]
        public string Code { get; set; }

        /// <summary>
        /// Gets or sets Description.
        /// </summary>
        [DataMapping("S_Description")]
        public string Description { get; set; }


        /// <summary>
        /// Gets or sets BaseDate.
        /// </summary>
        [DataMapping("D_StartDate")]
        public DateTime? BaseDate { get; set; }

        /// <summary>
        /// Gets or sets CreateDate.
        /// </summary>
        [DataMapping("D_CreateDate")]
        public DateTime? CreateDate { get; set; }

        /// <summary>
        /// Gets or sets EndDate.
        /// </summary>
        [DataMapping("D_EndDate")]
        public DateTime? EndDate { get; set; }

        /// <summary>
        /// Gets or sets LastChDate.
        /// </summary>
        [DataMapping("D_LastChDate")]
        public DateTime? LastChDate { get; set; }

        /// <summary>
        /// Gets or sets StartDate.
        /// </summary>
        [DataMapping("D_StartDate")]
        public DateTime? StartDate { get; set; }


        /// <summary>
        /// Gets or sets BaseUnits.
        /// </summary>
        [DataMapping("F_StartUnits")]
        public double? BaseUnits { get; set; }

        /// <summary>
        /// Gets or sets UnitIncrement.
        /// </summary>
        [DataMapping("F_UnitIncrement")]
        public double? UnitIncrement { get; set; }


        /// <summary>
        /// Gets or sets CycleDay.
        /// </summary>
        [DataMapping("I_CycleDay")]
        public int? CycleDay { get; set; }

        /// <summary>
        /// Gets or sets CycleMonth.
        /// </summary>
        [DataMapping("I_CycleMonth")]
        public int? CycleMonth { get; set; }

        /// <summary>
        /// Gets or sets CyclePeriod.
        /// </summary>
        [DataMapping("I_CyclePeriod")]
        public int? CyclePeriod { get; set; }


        /// <summary>
        /// Gets or sets EstDays.
        /// </summary>
        [DataMapping("L_EstDays")]
        public long EstDays { get; set; }

        /// <summary>
        /// Gets or sets NumPeople.
        /// </summary>
        [DataMapping("L_NumPeople")]
        public long NumPeople { get; set; }


        /// <summary>
        /// Gets or sets ActualPartsCost.
        /// </summary>
        [DataMapping("M_ActualPartsCost")]
        public decimal? ActualPartsCost { get; set; }

        /// <summary>
        /// Gets or sets EstLabourCost.
        /// </summary>
        [DataMapping("M_EstLabourCost")]
        public decimal? EstLabourCost { get; set; }

        /// <summary>
        /// Gets or sets EstPartsCost.
        /// </summary>
        [DataMapping("M_EstPartsCost")]
        public decimal? EstPartsCost { get; set; }


        /// <summary>
        /// Gets or sets EstimatedTime.
        /// </summary>
        [DataMapping("P_EstimatedTime")]
        public int? EstimatedTime { get; set; }


        /// <summary>
        /// Gets or sets Availability.
        /// </summary>
        [DataMapping("S_Availability")]
        public string Availability { get; set; }

        /// <summary>
        /// Gets or sets AvailibilityName.
        /// </summary>
        [DataMapping("S_AvailibilityName")]
        public string AvailibilityName { get; set; }

        /// <summary>
        /// Gets or sets CategoryCode.
        /// </summary>
        [DataMapping("S_Category")]
        public string CategoryCode { get; set; }

        /// <summary>
        /// Gets or sets Category.
        /// </summary>
        public string Category { get; set; }

        /// <summary>
        /// Gets or sets CreateUser.
        /// </summary>
        [DataMapping("S_CreateUser")]
        public string CreateUser { get; set; }

        /// <summary>
        /// Gets or sets ImageName.
        /// </summary>
        [DataMapping("S_ImageName")]
        public string ImageName { get; set; }

        /// <summary>
        /// Gets or sets LastChName.
        /// </summary>
        [DataMapping("S_LastChName")]
        public string LastChName { get; set; }

        /// <summary>
        /// Gets or sets LastChUser.
        /// </summary>
        [DataMapping("S_LastChUser")]
        public string LastChUser { get; set; }

        /// <summary>
        /// Gets or sets LocationCode.
        /// </summary>
        [DataMapping("S_Location")]
        public string LocationCode { get; set; }

        /// <summary>
        /// Gets or sets LocationFolderCode.
        /// </summary>
        [DataMapping("S_LocationFolderCode")]
        public string LocationFolderCode { get; set; }

        /// <summary>
        /// Gets or sets LocationFolderName.
        /// </summary>
        [DataMapping("S_LocationFolderName")]
        public string LocationFolderName { get; set; }

        /// <summary>
        /// Gets or sets Location.
        /// </summary>
        [DataMapping("S_LocationName")]
        [ChildModel("Location")]
        public string Location { get; set; }

        /// <summary>
        /// Gets or sets LocationParentFolderCode.
        /// </summary>
        [DataMapping("S_LocationParentFolderCode")]
        public string LocationParentFolderCode { get; set; }

        /// <summary>
        /// Gets or sets LocationParentFolderName.
        /// </summary>
        [DataMapping("S_LocationParentFolderName")]
        public string LocationParentFolderName { get; set; }

        /// <summary>
        /// Gets or sets OwnerCode.
        /// </summary>
        [DataMapping("S_Owner")]
        public string OwnerCode { get; set; }

        /// <summary>
        /// Gets or sets OwnerEmail.
        /// </summary>
        [DataMapping("S_OwnerEmail")]
        public string OwnerEmail { get; set; }

        /// <summary>
        /// Gets or sets OwnerFolderCode.
        /// </summary>
        [DataMapping("S_OwnerFolderCode")]
        public string OwnerFolderCode { get; set; }

        /// <summary>
        /// Gets or sets OwnerFolderName.
        /// </summary>
        [DataMapping("S_OwnerFolderName")]
        public string OwnerFolderName { get; set; }

        /// <summary>
        /// Gets or sets Owner.
        /// </summary>
        [DataMapping("S_OwnerName")]
        [ChildModel("Person")]
        public string Owner { get; set; }

        /// <summary>
        /// Gets or sets OwnerParentFolderCode.
        /// </summary>
        [DataMapping("S_OwnerParentFolderCode")]
        public string OwnerParentFolderCode { get; set; }

        /// <summary>
        /// Gets or sets OwnerParentFolderName.
        /// </summary>
        [DataMapping("S_OwnerParentFolderName")]
        public string OwnerParentFolderName { get; set; }

        /// <summary>
        /// Gets or sets OwnerPhoneNumber.
        /// </summary>
        [DataMapping("S_OwnerPhoneNumber")]
        public string OwnerPhoneNumber { get; set; }

        /// <summary>
        /// Gets or sets PresetClass.
        /// </summary>
        [DataMapping("S_PresetClass")]
        public string PresetClass { get; set; }

        /// <summary>
        /// Gets or sets PresetClassName.
        /// </summary>
        [DataMapping("S_PresetClassName")]
        public string PresetClassName { get; set; }

        /// <summary>
        /// Gets or sets PriorityCode.
        /// </summary>
        [DataMapping("S_Priority")]
        public string PriorityCode { get; set; }

        /// <summary>
        /// Gets or sets Priority.
        /// </summary>
        [DataMapping("S_PriorityName")]
        public string Priority { get; set; }

        /// <summary>
        /// Gets or sets ProjectCode.
        /// </summary>
        [DataMapping("S_Project")]
        public string ProjectCode { get; set; }

        /// <summary>
        /// Gets or sets Project.
        /// </summary>
        [DataMapping("S_ProjectName")]
        [ChildModel("WorkOrderProject")]
        public string Project { get; set; }

        /// <summary>
        /// Gets or sets ServiceNoteCode.
        /// </summary>
        [DataMapping("S_ServiceNote")]
        public string ServiceNoteCode { get; set; }

        /// <summary>
        /// Gets or sets ServiceNote.
        /// </summary>
        [DataMapping("S_ServiceNoteName")]
        public string ServiceNote { get; set; }

        /// <summary>
        /// Gets or sets SupplierCode.
        /// </summary>
        [DataMapping("S_Supplier")]
        public string SupplierCode { get; set; }

        /// <summary>
        /// Gets or sets Supplier.
        /// </summary>
        public string Supplier { get; set; }

        /// <summary>
        /// Gets or sets TaskUnitType.
        /// </summary>
        [DataMapping("S_TaskUnitType")]
        public string TaskUnitType { get; set; }

        /// <summary>
        /// Gets or sets TaskWOCategory.
        /// </summary>
        [DataMapping("S_TaskWOCategory")]
        public string TaskWOCategory { get; set; }

        /// <summary>
        /// Gets or sets UnitType.
        /// </summary>
        [DataMapping("S_UnitType")]
        public string UnitType { get; set; }

        /// <summary>
        /// Gets or sets User1.
        /// </summary>
        [DataMapping("S_User1")]
        public string User1 { get; set; }

        /// <summary>
        /// Gets or sets User2.
        /// </summary>
        [DataMapping("S_User2")]
        public string User2 { get; set; }


        /// <summary>
        /// Gets or sets LastChTime.
        /// </summary>
        [DataMapping("T_LastChTime")]
        public DateTime? LastChTime { get; set; }

        /// <summary>
        /// Gets or sets ServiceTime.
        /// </summary>
        [DataMapping("T_ServiceTime")]
        public DateTime? ServiceTime { get; set; }


        /// <summary>
        /// Gets or sets Active.
        /// </summary>
        [DataMapping("Y_Active")]
        public bool Active { get; set; }

        /// <summary>
        /// Gets or sets GeneratePurchaseItems.
        /// </summary>
        [DataMapping("Y_GeneratePurchaseItems")]
        public bool GeneratePurchaseItems { get;set; }

        /// <summary>
        /// Gets or sets MultipleWorkOrders.
        /// </summary>
        [DataMapping("Y_MultipleWorkOrders")]
        public bool MultipleWorkOrders { get; set; }

        /// <summary>
        /// Gets or sets MultPurchaseOrders.
        /// </summary>
        [DataMapping("Y_MultPurchaseOrders")]
        public bool MultPurchaseOrders { get; set; }

        /// <summary>
        /// Gets or sets UseTaskEngineer.
        /// </summary>
        [DataMapping("Y_UseTaskEngineer")]
        public bool UseTaskEngineer { get; set; }


        /// <summary>
        /// Gets or sets Qualifications.
        /// </summary>
        public string Qualifications { get; set; }

        /// <summary>
        /// Gets or sets SafetyNoteCode.
        /// </summary>
        public string SafetyNoteCode { get; set; }

        /// <summary>
        /// Gets or sets SafetyNotes.
        /// </summary>
        public string SafetyNotes { get; set; }
    }
}
