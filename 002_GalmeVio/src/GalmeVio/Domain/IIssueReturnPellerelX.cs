/*
 * Declares one issue or return request on ICodeEntity: a barcode; a source and a destination, each
 * given as an area type plus a code; approver and reference; issue and return dates and times as
 * strings; user keys and dates; a double quantity with a stock item code; IsAsset and IsIssue
 * flags; and separate issue and return entity modes.
 */
namespace GalmeVio.Domain
{
    public interface IIssueReturnPellerelX : ICodeEntity
    {
        string Barcode { get; set; }
        string SourceAreaType { get; set; }
        string SourceCode { get; set; }
        string DestinationAreaType { get; set; }
        string DestinationCode { get; set; }
        string ApproverCode { get; set; }
        string Reference { get; set; }
        string IssueDate { get; set; }
        string IssueTime { get; set; }
        string ReturnDate { get; set; }
        string ReturnTime { get; set; }
        string UserKey1 { get; set; }
        string UserKey2 { get; set; }
        string UserDate1 { get; set; }
        string UserDate2 { get; set; }
        double Quantity { get; set; }
        string StockItemCode { get; set; }
        string ActualDateTime { get; set; }
        string ApiClientReference { get; set; }
        string PellerelActionString { get; set; }
        bool IsAsset { get; set; }
        bool IsIssue { get; set; }
        string IssueEntityMode { get; set; }
        string ReturnEntityMode { get; set; }
    }
}
