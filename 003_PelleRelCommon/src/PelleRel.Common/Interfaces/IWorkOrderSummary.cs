namespace PelleRel.Common.Interfaces;

/// <summary>
/// Interface for the work order summary
/// </summary>
public interface IWorkOrderSummary : ISummaryListItem, IMoreText
{
    /// <summary>
    /// Gets the asset barcode
    /// </summary>
    string AssetBarcode { get; }

    /// <summary>
    /// Gets the display for date raised
    /// </summary>
    string DateRaisedDisplay { get; }
}
