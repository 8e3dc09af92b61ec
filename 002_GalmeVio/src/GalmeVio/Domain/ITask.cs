/*
 * Declares the contract for a maintenance task definition, a coded entity via ICodeEntity. It
 * combines scheduling data, estimates and links to related records. Schedule inputs are a base
 * date, base units with a unit increment, and day, month and period cycle values. Estimates cover
 * days, people, time and labour and parts cost. Linked records such as category, location, owner,
 * priority, project, supplier and notes each appear as a code paired with a display text, and
 * location and owner also carry folder and parent folder pairs.
 */
using System;
using GalmeVio;
using GalmeVio.Domain;

namespace GalmeVio.Domain
{
    public interface ITask : ICodeEntity
    {
        string Description { get; set; }
        DateTime? BaseDate { get; set; }
        DateTime? CreateDate { get; set; }
        DateTime? EndDate { get; set; }
        DateTime? LastChDate { get; set; }
        DateTime? StartDate { get; set; }
        /// <summary>
        /// Unit-based values use nullable double while money fields use nullable decimal, so cost
        /// arithmetic stays in decimal.
        /// </summary>
        double? BaseUnits { get; set; }
        double? UnitIncrement { get; set; }
        /// <summary>
        /// The three cycle values are nullable ints, so an absent cycle is distinct from zero.
        /// </summary>
        int? CycleDay { get; set; }
        int? CycleMonth { get; set; }
        int? CyclePeriod { get; set; }
        /// <summary>
        /// EstDays and NumPeople are non-nullable longs, unlike the nullable numeric fields around
        /// them, so they default to zero rather than null.
        /// </summary>
        long EstDays { get; set; }
        long NumPeople { get; set; }
        decimal? ActualPartsCost { get; set; }
        decimal? EstLabourCost { get; set; }
        decimal? EstPartsCost { get; set; }
        int? EstimatedTime { get; set; }
        string Availability { get; set; }
        string AvailibilityName { get; set; }
        string CategoryCode { get; set; }
        string Category { get; set; }
        string CreateUser { get; set; }
        string ImageName { get; set; }
        string LastChName { get; set; }
        string LastChUser { get; set; }
        string LocationCode { get; set; }
        string LocationFolderCode { get; set; }
        string LocationFolderName { get; set; }
        string Location { get; set; }
        string LocationParentFolderCode { get; set; }
        string LocationParentFolderName { get; set; }
        string OwnerCode { get; set; }
        string OwnerEmail { get; set; }
        string OwnerFolderCode { get; set; }
        string OwnerFolderName { get; set; }
        string Owner { get; set; }
        string OwnerParentFolderCode { get; set; }
        string OwnerParentFolderName { get; set; }
        string OwnerPhoneNumber { get; set; }
        string PresetClass { get; set; }
        string PresetClassName { get; set; }
        string PriorityCode { get; set; }
        string Priority { get; set; }
        string ProjectCode { get; set; }
        string Project { get; set; }
        string ServiceNoteCode { get; set; }
        string ServiceNote { get; set; }
        string SupplierCode { get; set; }
        string Supplier { get; set; }
        string TaskUnitType { get; set; }
        string TaskWOCategory { get; set; }
        string UnitType { get; set; }
        string User1 { get; set; }
        string User2 { get; set; }
        DateTime? LastChTime { get; set; }
        DateTime? ServiceTime { get; set; }
        /// <summary>
        /// These flags switch task behaviour such as whether it is active and whether purchase
        /// items, several work orders or several purchase orders may be produced.
        /// </summary>
        bool Active { get; set; }
        bool GeneratePurchaseItems { get; set; }
        bool MultipleWorkOrders { get; set; }
        bool MultPurchaseOrders { get; set; }
        bool UseTaskEngineer { get; set; }
        string Qualifications { get; set; }
        string SafetyNoteCode { get; set; }
        string SafetyNotes { get; set; }
    }
}
