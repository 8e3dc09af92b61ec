/*
 * Flat asset summary that carries codes together with display names for location, person and cost
 * centre, plus condition and status codes, RFID data, and audit, creation, issue and return dates
 * as strings.
 */
namespace GalmeVio.UI.Mobile
{
    /// <summary>
    /// Not derived from UIModel, so Code and Description are declared here; the empty constructor
    /// leaves every string null and IsRFIDASCII false.
    /// </summary>
    public class UiAssetSummaryMini : IUiAssetSummaryMini
    {
        public UiAssetSummaryMini()
        {
        }

    
        #region Public properties

        public string Code { get; set; }

        public string Barcode { get; set; }

        public string Description { get; set; }

        public string SerialNumber { get; set; }

        public string ConditionCode { get; set; }

        public string StatusCode { get; set; }

        public string LocationCode { get; set; }

        public string LocationName { get; set; }

        public string PersonCode { get; set; }

        public string PersonName { get; set; }

        public string CostCentreCode { get; set; }

        public string CostCentreName { get; set; }

        public string LastAuditDate { get; set; }

        public string RFID { get; set; }

        public bool IsRFIDASCII { get; set; }

        public string LastAuditTime { get; set; }

        public string CreationDate { get; set; }

        public string IssueDate { get; set; }

        public string IssueTime { get; set; }

        public string ReturnDate { get; set; }

        public string ReturnTime { get; set; }

        #endregion
    }
}
