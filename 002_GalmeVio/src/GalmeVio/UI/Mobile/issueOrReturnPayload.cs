/*
 * Holds the details sent with an asset when it is issued or returned, as plain auto-properties
 * with no logic; issue and return each split their date and time into two string fields, and
 * Status is the only member that is not a string.
 */
namespace GalmeVio.UI.Mobile
{
    /// <summary>
    /// The issue or return details sent with an asset.
    /// </summary>
    public class issueOrReturnPayload : IIssueOrReturnPayload
    {
        public issueOrReturnPayload()
        {
        }

        #region Public properties

        /// <summary>
        /// ActualDateTime is one combined string, unlike the separate date and time pairs for issue
        /// and return below.
        /// </summary>
        public string ActualDateTime { get; set; }

        public string ApiClientReference { get; set; }

        public string Barcode { get; set; }

        public string Code { get; set; }

        public string Description { get; set; }

        public string IssueDate { get; set; }

        public string IssueTime { get; set; }

        public string LocationCode { get; set; }

        public string MarketCountry { get; set; }

        public string Notes { get; set; }

        public string PersonCode { get; set; }

        public string ReturnDate { get; set; }

        public string ReturnTime { get; set; }

        public string RHDLHD { get; set; }

        public string SerialNumber { get; set; }

        public UIAssetStatus Status { get; set; }

        public string SU304 { get; set; }

        public string UserDate1 { get; set; }

        public string UserDate2 { get; set; }

        public string UserKey1 { get; set; }

        public string UserKey2 { get; set; }

        public string VehicleColour { get; set; }

        public string type { get; set; }

        #endregion
    }
}
