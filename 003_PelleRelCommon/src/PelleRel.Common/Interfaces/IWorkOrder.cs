using System;
using System.Collections.Generic;
using PelleRel.Common.LocalModel;

namespace PelleRel.Common.Interfaces;

/// <summary>
/// Interface for the local database work order object
/// </summary>
public interface IWorkOrder : IWorkOrderSummary, ISummaryListItem, IMoreText, IExtraDetails 
{
    /// <summary>
    /// Gets or sets the priority code
    /// </summary>
    string PriorityCode { get; set; }

    /// <summary>
    /// Gets or sets the location code
    /// </summary>
    string LocationCode { get; set; }

    /// <summary>
    /// Gets or sets the problem code
    /// </summary>
    string ProblemCode { get; set; }

    /// <summary>
    /// Gets or sets the caller code
    /// </summary>
    string CallerCode { get; set; }

    /// <summary>
    /// Gets or sets the engineer code
    /// </summary>
    string EngineerCode { get; set; }

    /// <summary>
    /// Gets or sets the asset code
    /// </summary>
    string AssetCode { get; set; }

    /// <summary>
    /// Gets or sets the task code
    /// </summary>
    string TaskCode { get; set; }

    /// <summary>
    /// Gets or sets the preset class code
    /// </summary>
    string PresetClassCode { get; set; }

    /// <summary>
    /// Gets or sets the latitude
    /// </summary>
    double Latitude { get; set; }

    /// <summary>
    /// Gets or sets the longitude
    /// </summary>
    double Longitude { get; set; }

    /// <summary>
    /// Gets or sets the date raised
    /// </summary>
    DateTimeOffset DateRaised { get; set; }

    /// <summary>
    /// Gets the actions
    /// </summary>
    IList<WorkOrderActions> Actions { get; }
}
