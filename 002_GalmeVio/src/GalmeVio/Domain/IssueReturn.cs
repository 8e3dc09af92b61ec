/*
 * Holds one issue or return movement as plain settable properties: barcode, source and destination
 * areas with their codes, approver, reference, issue and return dates and times held as strings,
 * user keys, quantity, stock item, and the IsAsset and IsIssue flags. The constructor sets two
 * defaults before any caller fills the rest.
 */
using GalmeVio;

namespace GalmeVio.Domain
{
    public class IssueReturnPellerelX : IIssueReturnPellerelX, ICodeEntity
    {
        /// <summary>
        /// PellerelActionString starts as the string form of G.PelleRelAction.error, so an object
        /// that is never updated still reads as that error value.
        /// </summary>
        public IssueReturnPellerelX()
        {
            // Defaults for some important useful values
            this.PellerelActionString = G.PelleRelAction.error.ToString();
            // Quantity starts at -1 rather than 0, so an unfilled quantity can be told apart from
            // a real zero.
            this.Quantity = -1;
        }

        /// <summary>
        /// API result of IssueRecieved Call
        /// (one of the following
        ///   - "ISSUED-SUCCESS"
        ///   - "RETURNED-SUCCESS"
        ///   - "ERROR-NAMEOFERROR"
        /// </summary>
        public string Code { get; set; }

        public string Barcode { get; set; }

        public string SourceAreaType { get; set; }

        public string SourceCode { get; set; }

        public string DestinationAreaType { get; set; }

        public string DestinationCode { get; set; }

        public string ApproverCode { get; set; }

        public string Reference { get; set; }

        public string IssueDate { get; set; }

        public string IssueTime { get; set; }

        public string ReturnDate { get; set; }

        public string ReturnTime { get; set; }

        public string UserKey1 { get; set; }

        public string UserKey2 { get; set; }

        public string UserDate1 { get; set; }

        public string UserDate2 { get; set; }

        public double Quantity { get; set; }

        public string StockItemCode { get; set; }

        public string ActualDateTime { get; set; }

        public string ApiClientReference { get; set; }

        public string PellerelActionString { get; set; }

        public bool IsAsset { get; set; }

        public bool IsIssue { get; set; }

        public string IssueEntityMode { get; set; }

        public string ReturnEntityMode { get; set; }

    }
}
