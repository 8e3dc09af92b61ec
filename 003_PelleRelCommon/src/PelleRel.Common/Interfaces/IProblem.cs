using System.Collections.Generic;
using PelleRel.Common.LocalModel;

namespace PelleRel.Common.Interfaces;

/// <summary>
/// Interface for the problem
/// </summary>
public interface IProblem : IProblemSummary, ISummaryListItem, IMoreText, IExtraDetails
{
    /// <summary>
    /// Gets or sets the problem tpe code
    /// </summary>
    string ProblemTypeCode { get; set; }

    /// <summary>
    /// Gets or sets the caller code
    /// </summary>
    string CallerCode { get; set; }

    /// <summary>
    /// Gets or sets the caller free text
    /// </summary>
    string CallerFreeText { get; set; }

    /// <summary>
    /// Gets or sets the owner code
    /// </summary>
    string OwnerCode { get; set; }

    /// <summary>
    /// Gets or sets the engineer code
    /// </summary>
    string EngineerCode { get; set; }

    /// <summary>
    /// Gets or sets the asset code
    /// </summary>
    string AssetCode { get; set; }

    /// <summary>
    /// Gets or sets the problem class code
    /// </summary>
    string ProblemClassCode { get; set; }

    /// <summary>
    /// Gets or sets the location latitude
    /// </summary>
    double LocationLatitude { get; set; }

    /// <summary>
    /// Gets or sets the location longitude
    /// </summary>
    double LocationLongitude { get; set; }

    /// <summary>
    /// Gets or sets the latitude
    /// </summary>
    double Latitude { get; set; }

    /// <summary>
    /// Gets or sets the longitude
    /// </summary>
    double Longitude { get; set; }

    /// <summary>
    /// Gets the actions
    /// </summary>
    IList<ProblemActions> Actions { get; }
}
