using System;

namespace PelleRel.Common.Interfaces;

/// <summary>
/// Interface for the actions for a tasks or problems object
/// </summary>
interface IActions
{
    /// <summary>
    /// Gets or sets the entity code
    /// </summary>
    string EntityCode { get; set; }

    /// <summary>
    /// Gets or sets the action code
    /// </summary>
    string Code { get; set; }

    /// <summary>
    /// Gets or sets the description
    /// </summary>
    string Description { get; set; }

    /// <summary>
    /// Gets or sets the standard action code
    /// </summary>
    public string StandardActionCode { get; set; }

    /// <summary>
    /// Gets or sets the more text
    /// </summary>
    string MoreText { get; set; }

    /// <summary>
    /// Gets or sets the action date time
    /// </summary>
    public DateTimeOffset ActionDateTime { get; set; }

    /// <summary>
    /// Gets or sets the engineer code
    /// </summary>
    public string EngineerCode { get; set; }

    /// <summary>
    /// Gets or sets the additional parts cost
    /// </summary>
    double AdditionalPartsCost { get; set; }

    /// <summary>
    /// Gets or sets the parts cost
    /// </summary>
    double PartsCost { get; set; }

    /// <summary>
    /// Gets or sets the labour cost
    /// </summary>
    double LabourCost { get; set; }

    /// <summary>
    /// Gets or sets the time spent in hours
    /// </summary>
    int TimeSpentHours { get; set; }

    /// <summary>
    /// Gets or sets the time spent in minutes
    /// </summary>
    int TimeSpentMinutes { get; set; }
}
