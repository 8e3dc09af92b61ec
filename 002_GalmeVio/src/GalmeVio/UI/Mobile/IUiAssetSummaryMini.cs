/*
 * Lighter asset summary that gives the location, person and cost centre codes together with their
 * names, plus the RFID, the audit, creation, issue and return dates and times, and the condition
 * and status codes.
 */
namespace GalmeVio.UI.Mobile
{
    public interface IUiAssetSummaryMini
    {
        string Code { get; set; }
        string Barcode { get; set; }
        string Description { get; set; }
        string SerialNumber { get; set; }
        string ConditionCode { get; set; }
        string StatusCode { get; set; }
        string LocationCode { get; set; }
        /// <summary>
        /// Each related entity appears as a code string followed by a name string.
        /// </summary>
        string LocationName { get; set; }
        string PersonCode { get; set; }
        string PersonName { get; set; }
        string CostCentreCode { get; set; }
        string CostCentreName { get; set; }
        string LastAuditDate { get; set; }
        string RFID { get; set; }
        bool IsRFIDASCII { get; set; }
        /// <summary>
        /// LastAuditTime is separate from LastAuditDate, and both are strings.
        /// </summary>
        string LastAuditTime { get; set; }
        string CreationDate { get; set; }
        string IssueDate { get; set; }
        string IssueTime { get; set; }
        string ReturnDate { get; set; }
        string ReturnTime { get; set; }
        
    }
}
