using System;

namespace PelleRel.Common.Interfaces;

/// <summary>
/// Interface for sortable rows
/// </summary>
public interface ISortable
{
    /// <summary>
    /// Gets the code
    /// </summary>
    string Code { get; }

    /// <summary>
    /// Gets the barcode
    /// </summary>
    string Barcode { get; }

    /// <summary>
    /// Gets the serial number
    /// </summary>
    string SerialNumber { get; }

    /// <summary>
    /// Gets the description
    /// </summary>
    string Description { get; }

    /// <summary>
    /// Gets the priority code
    /// </summary>
    string PriorityCode { get; }

    /// <summary>
    /// Gets the date
    /// </summary>
    DateTimeOffset? Date { get; }

    /// <summary>
    /// Gets the issued date time
    /// </summary>
    DateTimeOffset? IssueDateTime { get; }

    /// <summary>
    /// Gets the returned date time
    /// </summary>
    DateTimeOffset? ReturnDateTime { get; }

    /// <summary>
    /// Gets the Asset creation date
    /// </summary>
    DateTimeOffset? CreationDate { get; }
}
