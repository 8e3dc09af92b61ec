using System;

namespace PelleRel.Common.Interfaces;

/// <summary>
/// Interface for the AssetAuditSummary class
/// </summary>
public interface IAssetAuditSummary : ISummaryListItem, IMoreText
{
    /// <summary>
    /// Gets whether the asset has been audited
    /// </summary>
    bool Audited { get; }

    /// <summary>
    /// Gets the last audit date
    /// </summary>
    DateTimeOffset LastAuditDate { get; }

    /// <summary>
    /// Gets the last audit date in display format
    /// </summary>
    string LastAuditDateDisplay { get; }

    /// <summary>
    /// Gets the person display
    /// </summary>
    string PersonDisplay { get; }

    /// <summary>
    /// Gets the cost centre display
    /// </summary>
    string CostCentreDisplay { get; }
}
