/*
 * Compact asset record that refers to related type, condition, cost centre, location, person,
 * status and supplier by code instead of nesting them. Its dates and times are held as separate
 * strings.
 */
using System.Collections.Generic;

namespace GalmeVio.UI.Mobile
{
    public interface IUiAssetMini
    {
        string Code { get; set; }
        string Description { get; set; }
        string Barcode { get; set; }
        string SerialNumber { get; set; }
        string ProductCode { get; set; }
        string AssetTypeCode { get; set; }
        string ConditionCode { get; set; }
        string CostCentreCode { get; set; }
        string LocationCode { get; set; }
        /// <summary>
        /// The current and default codes sit side by side for both location and person.
        /// </summary>
        string DefLocationCode { get; set; }
        string PersonCode { get; set; }
        string DefPersonCode { get; set; }
        string StatusCode { get; set; }
        string LastAuditDate { get; set; }
        string PresetsCode { get; set; }
        /// <summary>
        /// There are two separate non-nullable coordinate pairs, one of them prefixed Location.
        /// </summary>
        double LocationLatitude { get; set; }
        double LocationLongitude { get; set; }
        double Latitude { get; set; }
        double Longitude { get; set; }
        string UserKey1 { get; set; }
        string UserKey2 { get; set; }
        string UserDate1 { get; set; }
        string UserDate2 { get; set; }
        string IssueDate { get; set; }
        string IssueTime { get; set; }
        string ReturnDate { get; set; }
        string ReturnTime { get; set; }
        string SupplierCode { get; set; }
        string RFID { get; set; }
        bool IsRFIDASCII { get; set; }
        string MoreText { get; set; }
        string LastAuditTime { get; set; }
        string CreationDate { get; set; }
        /// <summary>
        /// Preset answers are split into a global list and an ordinary list of the same type.
        /// </summary>
        List<UiPresetAnswerMiniData> GlobalPresets { get; set; }
        List<UiPresetAnswerMiniData> Presets { get; set; }
   }
}
