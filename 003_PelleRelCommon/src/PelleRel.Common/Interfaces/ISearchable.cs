namespace PelleRel.Common.Interfaces;

/// <summary>
/// Interface for searchable rows
/// </summary>
public interface ISearchable
{
    /// <summary>
    /// Gets the code
    /// </summary>
    string Code { get; }

    /// <summary>
    /// Gets the description
    /// </summary>
    string Description { get; }

    /// <summary>
    /// Gets the barcode
    /// </summary>
    string Barcode { get; }
}
