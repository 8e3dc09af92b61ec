/*
 * Coded problem summary with a description, status and priority codes, the required and raised
 * dates and times as separate strings, the location code and name, and the asset barcode.
 */
using GalmeVio.Domain;

namespace GalmeVio.UI.Mobile
{
    /// <summary>
    /// Describes the summary of a problem.
    /// </summary>
    public interface IUiProblemSummaryMini : ICodeEntity
    {
        string Description { get; set; }
        string StatusCode { get; set; }
        string PriorityCode { get; set; }
        string RequiredDate { get; set; }
        string TimeRequired { get; set; }
        string LocationCode { get; set; }
        string LocationName { get; set; }
        string AssetBarcode { get; set; }

        string DateRaised { get; set; }
        string TimeRaised { get; set; }
    }
}
