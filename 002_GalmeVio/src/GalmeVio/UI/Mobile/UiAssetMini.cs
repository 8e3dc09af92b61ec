/*
 * Flat, code-based forms of an asset. UiAssetMini refers to product, type, condition, cost centre,
 * location, person, status and supplier by code strings instead of nested objects, and adds issue
 * and return times, audit data, files and preset answers. UIAssetMiniAudit is a smaller class with
 * no base type, holding the key, barcode, related codes, user fields and the time of an audit
 * action.
 */
using System.Collections.Generic;

namespace GalmeVio.UI.Mobile
{
    /// <summary>
    /// Dates and times are kept as separate strings, such as IssueDate and IssueTime, and nothing
    /// here parses them.
    /// </summary>
    public class UiAssetMini : UIModel, IUiAssetMini
    {

        public UiAssetMini()
        {
        }

        #region Public properties

        public string Barcode { get; set; }

        public string SerialNumber { get; set; }

        public string ProductCode { get; set; }

        public string AssetTypeCode { get; set; }

        public string ConditionCode { get; set; }

        public string CostCentreCode { get; set; }

        public string LocationCode { get; set; }

        public string DefLocationCode { get; set; }

        public string PersonCode { get; set; }

        public string DefPersonCode { get; set; }

        public string StatusCode { get; set; }

        public string LastAuditDate { get; set; }

        public string PresetsCode { get; set; }

        /// <summary>
        /// Two coordinate pairs are held, LocationLatitude/LocationLongitude and
        /// Latitude/Longitude; nothing here links them, and unset values read as 0.
        /// </summary>
        public double LocationLatitude { get; set; }

        public double LocationLongitude { get; set; }

        public double Latitude { get; set; }

        public double Longitude { get; set; }


        public string UserKey1 { get; set; }

        public string UserKey2 { get; set; }

        public string UserDate1 { get; set; }

        public string UserDate2 { get; set; }

        public string IssueDate { get; set; }
        
        public string IssueTime { get; set; }

        public string ReturnDate { get; set; }

        public string ReturnTime { get; set; }

        public string SupplierCode { get; set; }

        public string RFID { get; set; }

        public bool IsRFIDASCII { get; set; }
        
        public string MoreText { get; set; }

        public string LastAuditTime { get; set; }

        public string CreationDate { get; set; }

        /// <summary>
        /// The constructor does not create these lists, so Files, GlobalPresets and Presets are
        /// null until assigned.
        /// </summary>
        public List<UiFileMini> Files { get; set; }

        public List<UiPresetAnswerMiniData> GlobalPresets { get; set; }

        public List<UiPresetAnswerMiniData> Presets { get; set; }

        #endregion
    }

    /// <summary>
    /// Not derived from UIModel, so it declares its key as EntityCode instead of inheriting Code.
    /// </summary>
    public class UIAssetMiniAudit
    {
        /// <summary>
        /// Code property: The primary key of the entity
        /// </summary>
        public string EntityCode { get; set; }
        /// <summary>
        /// Barcode property: Barcode string associated with the entity
        /// </summary>
        public string Barcode { get; set; }
        /// <summary>
        /// Related entities are held by code only.
        /// </summary>
        public string LocationCode { get; set; }
        public string PersonCode { get; set; }
        public string SupplierCode { get; set; }
        public string CostCentreCode { get; set; }

        /// <summary>
        /// UserKey1 property: user string
        /// </summary>
        public string UserKey1 { get; set; }
        /// <summary>
        /// UserKey2 property: user string
        /// </summary>
        public string UserKey2 { get; set; }
        /// <summary>
        /// UserDate1 property: user datetimes
        /// </summary>
        public string UserDate1 { get; set; }
        /// <summary>
        /// UserDate2 property: user datetimes
        /// </summary>
        public string UserDate2 { get; set; }

        /// <summary>
        /// ActualDateTime property: Audit action date/time
        /// </summary>
        public string ActualDateTime { get; set; }
    }
}
