namespace PelleRel.Common.Interfaces;

/// <summary>
/// Interface for the tasks object
/// </summary>
interface ITasks 
{
    /// <summary>
    /// Gets or sets the service notes
    /// </summary>
    string ServiceNotes { get; set; }

    /// <summary>
    /// Gets or sets the safety notes
    /// </summary>
    string SafetyNotes { get; set; }
}
