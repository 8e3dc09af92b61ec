namespace PelleRel.Common.Interfaces;

/// <summary>
/// Interface for Label Management
/// </summary>
public interface ILabeller
{
    /// <summary>
    /// Gets or sets the current label
    /// </summary>
    string Label { get; set; }

    /// <summary>
    /// Gets or sets the Default label
    /// </summary>
    string DefaultLabel { get; set; }

    /// <summary>
    /// Gets or sets the Garvevia field key used for label lookup
    /// </summary>
    string GarveviaFieldKey { get; set; }
}
