using System;

namespace PelleRel.Common.Interfaces;

/// <summary>
/// Interface for Offline Data
/// </summary>
public interface IOfflineSync
{
    /// <summary>
    /// Gets or sets the last time the asset offline data was synchronized
    /// </summary>
    DateTimeOffset LastAssetsOfflineSync { get; set; }

    /// <summary>
    /// Gets or sets the last time the problem offline data was synchronized
    /// </summary>
    DateTimeOffset LastProblemsOfflineSync { get; set; }

    /// <summary>
    /// Gets or sets the last time the work order offline data was synchronized
    /// </summary>
    DateTimeOffset LastWorkOrdersOfflineSync { get; set; }

    /// <summary>
    /// Gets or sets the last time the deleted entities offline data was synchronized
    /// </summary>
    DateTimeOffset LastDeletedEntitiesOfflineSync { get; set; }

    /// <summary>
    /// Gets or sets the date time of the last tree sync
    /// </summary>
    DateTimeOffset LastTreeSync { get; set; }

    /// <summary>
    /// Gets or sets the date time of the last core data sync
    /// </summary>
    DateTimeOffset LastCoreDataSync { get; set; }
}
