using System;

namespace PelleRel.Common.Interfaces;

/// <summary>
/// Interface for the AssetSummary object
/// </summary>
public interface IAssetSummary : ISummaryListItem, IMoreText
{
    /// <summary>
    /// Gets or sets the serial number
    /// </summary>
    string SerialNumber { get; set; }

    /// <summary>
    /// Gets or sets the condition code
    /// </summary>
    string ConditionCode { get; set; }

    /// <summary>
    /// Gets or sets the status code
    /// </summary>
    string StatusCode { get; set; }

    /// <summary>
    /// Gets or sets the person code
    /// </summary>
    string PersonCode { get; set; }

    /// <summary>
    /// Gets or sets the person name
    /// </summary>
    string PersonName { get; set; }
    
    /// <summary>
    /// Gets or sets the creation date
    /// </summary>
    DateTimeOffset? CreationDate { get; set; }

    /// <summary>
    /// Gets or sets the issued date time
    /// </summary>
    DateTimeOffset? IssueDateTime { get; set; }

    /// <summary>
    /// Gets or sets the returned date time
    /// </summary>
    DateTimeOffset? ReturnDateTime { get; set; }
}
