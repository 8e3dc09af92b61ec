using System;

namespace PelleRel.Common.Interfaces;

/// <summary>
/// Interface for the problem summary object
/// </summary>
public interface IProblemSummary : ISummaryListItem, IMoreText
{
    /// <summary>
    /// Gets or sets the status code
    /// </summary>
    string StatusCode { get; set; }
    
    /// <summary>
    /// Gets or sets the asset Barcode
    /// </summary>
    string AssetBarcode { get; set; }

    /// <summary>
    /// Gets or sets the Date Time Required
    /// </summary>
    DateTimeOffset RequiredDateTime { get; set; }

    /// <summary>
    /// Gets or sets the date raised
    /// </summary>
    DateTimeOffset RaisedDateTime { get; set; }
}
