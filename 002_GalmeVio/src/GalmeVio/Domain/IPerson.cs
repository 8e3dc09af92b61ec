/*
 * Declares a person record on ICodeEntity. It declares every ILocation member again rather than
 * inheriting them, and adds links to a cost centre, a location and a supplier, each given by code
 * and by name, plus an entity type string.
 */
using System;

namespace GalmeVio.Domain
{
    public interface IPerson : ICodeEntity
    {
        long FolderId { get; set; }

        string Description { get; set; }

        string Address1 { get; set; }

        string Address2 { get; set; }

        string Address3 { get; set; }

        string Postcode { get; set; }

        string City { get; set; }

        string State { get; set; }

        string Country { get; set; }

        string ContactName { get; set; }

        string ContactPosition { get; set; }

        string PhoneNumber { get; set; }

        string CellNumber { get; set; }

        string Email { get; set; }

        string PresetClassCode { get; set; }

        string PresetClass { get; set; }

        string UserKey1 { get; set; }

        string UserKey2 { get; set; }

        string FolderCode { get; set; }

        string FolderDescription { get; set; }

        string WebSite { get; set; }

        string Ftp { get; set; }

        /// <summary>
        /// Nullable coordinates let a person without a position hold null rather than zero.
        /// </summary>
        double? Latitude { get; set; }

        double? Longitude { get; set; }

        double? Altitude { get; set; }

        string RFID { get; set; }

        string Barcode { get; set; }

        string Fax { get; set; }

        /// <summary>
        /// Each linked record appears twice, as a code and as a display name, and the interface
        /// does not keep the two in step.
        /// </summary>
        string CostCentreCode { get; set; }

        string CostCentre { get; set; }

        string LocationCode { get; set; }

        string Location { get; set; }

        string SupplierCode { get; set; }

        string Supplier { get; set; }

        string ParentFolderCode { get; set; }

        string ParentFolder { get; set; }

        string Salutation { get; set; }

        DateTime? LastChangeDate { get; set; }

        DateTime? LastChangeTime { get; set; }

        string ContactDept { get; set; }

        string ImageName { get; set; }

        DateTime? CreateDate { get; set; }

        string CreateUser { get; set; }

        string LastChUser { get; set; }

        string EntityType { get; set; }
    }
}
