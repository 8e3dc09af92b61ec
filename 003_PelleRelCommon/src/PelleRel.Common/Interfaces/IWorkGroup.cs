namespace PelleRel.Common.Interfaces;

/// <summary>
/// Interface for the work group
/// </summary>
public interface IWorkGroup
{
    /// <summary>
    /// Gets or sets the work group code
    /// </summary>
    string HcWorkGroupCode { get; set; }
}
