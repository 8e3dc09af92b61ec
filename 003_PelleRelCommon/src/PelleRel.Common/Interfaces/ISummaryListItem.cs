using System.Drawing;

namespace PelleRel.Common.Interfaces;

/// <summary>
/// Interface for the summary list row
/// </summary>
public interface ISummaryListItem : IMoreText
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
    /// Gets the rfid
    /// </summary>
    string RFID { get;}

    /// <summary>
    /// Gets the description
    /// </summary>
    string Description { get; }

    /// <summary>
    /// Gets the location display
    /// </summary>
    string LocationDisplay { get; }

    /// <summary>
    /// Gets the cost centre display
    /// </summary>
    string CostCentreDisplay { get; }

    /// <summary>
    /// Gets the priority display
    /// </summary>
    string PriorityDisplay { get; }

    /// <summary>
    /// Gets the condition display
    /// </summary>
    string ConditionDisplay { get; }

    /// <summary>
    /// Gets the condition Colour
    /// </summary>
    Color ConditionColour { get; }
        
    /// <summary>
    /// Gets the status display
    /// </summary>
    string StatusDisplay { get; }

    /// <summary>
    /// Gets the status colour display
    /// </summary>
    Color StatusColour { get; }

    /// <summary>
    /// Gets the display for the Date Time associated with this item
    /// </summary>
    string DateTimeDisplay { get; }
}
