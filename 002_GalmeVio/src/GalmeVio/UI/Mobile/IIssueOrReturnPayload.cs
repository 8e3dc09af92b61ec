/*
 * Payload for issuing or returning an item. It names the item by code, barcode and serial number,
 * and carries the person and location codes, the issue and return dates and times, and a
 * UIAssetStatus.
 */
namespace GalmeVio.UI.Mobile
{
    public interface IIssueOrReturnPayload
    {
        string ActualDateTime { get; set; }
        string ApiClientReference { get; set; }
        string Barcode { get; set; }
        string Code { get; set; }
        string Description { get; set; }
        /// <summary>
        /// Dates and times are plain strings in separate date and time fields, and this contract
        /// sets no format for them.
        /// </summary>
        string IssueDate { get; set; }
        string IssueTime { get; set; }
        string LocationCode { get; set; }
        string MarketCountry { get; set; }
        string Notes { get; set; }
        string PersonCode { get; set; }
        string ReturnDate { get; set; }
        string ReturnTime { get; set; }
        string RHDLHD { get; set; }
        string SerialNumber { get; set; }
        UIAssetStatus Status { get; set; }
        string SU304 { get; set; }
        string UserDate1 { get; set; }
        string UserDate2 { get; set; }
        string UserKey1 { get; set; }
        string UserKey2 { get; set; }
        string VehicleColour { get; set; }
        string type { get; set; }
    }
}
