using System;
using static GalmeVio.G;

namespace PelleRel.Common.Interfaces;

/// <summary>
/// Interface for local entity updates
/// </summary>
public interface IEntityUpdate
{
    /// <summary>
    /// Gets or sets the action code
    /// </summary>
    string ActionCode { get; set; }

    /// <summary>
    /// Gets or sets the phone code
    /// </summary>
    string PhoneCode { get; set; }

    /// <summary>
    /// Gets or sets the entity code
    /// </summary>
    string EntityCode { get; set; }

    /// <summary>
    /// Gets or sets the PelleRelAction
    /// </summary>
    PelleRelAction PellerelAction { get; set; }

    /// <summary>
    /// Gets or sets the entity
    /// </summary>
    Entities Entity { get; set; }

    /// <summary>
    /// Gets or sets the user
    /// </summary>
    string User { get; set; }

    /// <summary>
    /// Gets or sets the last error
    /// </summary>
    string LastError { get; set; }

    /// <summary>
    /// Gets or sets the actual date time
    /// </summary>
    DateTimeOffset ActualDateTime { get; set; }

    /// <summary>
    /// Gets or sets the processed date time
    /// </summary>
    string ProcessedDateTime { get; set; }
    
    /// <summary>
    /// Gets or sets the server job code.
    /// The processed edits in DatabaseLive (work order batch comments), are created with this code, 
    /// so that staging will update its edits with the appropriate processed data.
    /// </summary>
    string ServerJobCode { get; set; }
}
