using GalmeVio.UI.Mobile;
using static GalmeVio.G;

namespace GalmeVio.Domain
{
    /// <summary>
    /// See <see cref="UIIssueReturn"/>
    /// </summary>
    public interface IIssueReturn : ICodeEntity
    {
        /// <summary>
        /// See <see cref="UIIssueReturn.ActualDateTime"/>
        /// </summary>
        string ActualDateTime { get; set; }

        /// <summary>
        /// See <see cref="UIIssueReturn.ClientID"/>.
        /// </summary>
        string ApiClientReference { get; set; }

        /// <summary>
        /// See <see cref="UIIssueReturn.Barcode"/>
        /// </summary>
        string Barcode { get; set; }

        /// <summary>
        /// See <see cref="UIIssueReturn.IssueDate"/>
        /// </summary>
        string IssueDate { get; set; }

        /// <summary>
        /// See <see cref="UIIssueReturn.IssueTime"/>
        /// </summary>
        string IssueTime { get; set; }

        /// <summary>
        /// See <see cref="UIIssueReturn.LocationCode"/>
        /// </summary>
        string LocationCode { get; set; }

        /// <summary>
        /// See <see cref="UIIssueReturn.PersonCode"/>
        /// </summary>
        string PersonCode { get; set; }

        /// <summary>
        /// See <see cref="UIIssueReturn.ReturnDate"/>
        /// </summary>
        string ReturnDate { get; set; }

        /// <summary>
        /// See <see cref="UIIssueReturn.ReturnTime"/>
        /// </summary>
        string ReturnTime { get; set; }

        /// <summary>
        /// Every member here is repeated in IIssueReturnFord, which does not derive from this
        /// interface. A change here must be made there too.
        /// </summary>
        string SerialNumber { get; set; }

        /// <summary>
        /// See <see cref="UIIssueReturn.Status"/>
        /// </summary>
        UIAssetStatus Status { get; set; }

        /// <summary>
        /// See <see cref="UIIssueReturn.UserDate1"/>
        /// </summary>
        string UserDate1 { get; set; }

        /// <summary>
        /// See <see cref="UIIssueReturn.UserDate2"/>
        /// </summary>
        string UserDate2 { get; set; }

        /// <summary>
        /// See <see cref="UIIssueReturn.UserKey1"/>
        /// </summary>
        string UserKey1 { get; set; }

        /// <summary>
        /// See <see cref="UIIssueReturn.UserKey2"/>
        /// </summary>
        string UserKey2 { get; set; }
    }
}
