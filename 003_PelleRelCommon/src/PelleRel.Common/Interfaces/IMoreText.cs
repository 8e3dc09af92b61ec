namespace PelleRel.Common.Interfaces;

/// <summary>
/// interface for the more text object (Assets, Problems, Work Orders)
/// </summary>
public interface IMoreText
{
    /// <summary>
    /// Gets or sets the more text
    /// </summary>
    string MoreText { get; set; }
}
