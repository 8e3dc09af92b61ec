/*
 * Update record for a folder-based entity. It adds address, contact, web, user key, RFID and
 * coordinate fields to the base record, plus the last change date and time.
 */
using System;

namespace GalmeVio.UI.Mobile
{
    public interface IUiFolderUpdateMini : IUiFolderBaseMini
    {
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
        /// <summary>
        /// PresetClass is declared alongside the inherited PresetClassCode.
        /// </summary>
        string PresetClass { get; set; }
        string UserKey1 { get; set; }
        string UserKey2 { get; set; }
        string WebSite { get; set; }
        string Ftp { get; set; }
        /// <summary>
        /// These coordinates are nullable, unlike the plain doubles on the mini asset record, so an
        /// absent value can be told apart from zero.
        /// </summary>
        double? Latitude { get; set; }
        double? Longitude { get; set; }
        double? Altitude { get; set; }
        string RFID { get; set; }
        string Fax { get; set; }
        string Salutation { get; set; }

        /// <summary>
        /// Unlike the string dates elsewhere, the last change date and time are nullable DateTime
        /// values.
        /// </summary>
        DateTime? LastChangeDate { get; set; }
        DateTime? LastChangeTime { get; set; }

        string ContactDept { get; set; }

        // Nonsense Just for the MagickEngine
        string AssetTypeCode { get; set; }
        bool IsUseIntegers { get; set; }
    }
}
