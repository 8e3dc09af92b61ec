namespace PelleRel.Common.Interfaces;

/// <summary>
/// Interface for the field config's for the PelleRel entities
/// </summary>
public interface IFieldConfig
{
    /// <summary>
    /// Gets or sets the display id
    /// </summary>
    string FieldId { get; set; }

    /// <summary>
    /// Gets or sets the display Type
    /// Valid Values should be MC_ASSET, HC_ASSET, MC_PEOPLE etc: It thus contains the Entity along with the form type as a combined value
    /// </summary>
    string FieldType { get; set; }

    /// <summary>
    /// Gets or sets a flag to indicate If the given field is Display
    /// </summary>
    /// <remarks>
    /// False = Hide the field on the Edit Screen
    /// True = Display the field
    /// </remarks>
    bool DisplayOnEdit { get; set; }

    /// <summary>
    /// Gets or sets a flag to indicate If the given field is Display
    /// </summary>
    /// <remarks>
    /// False = Hide the field on the Edit Screen
    /// True = Display the field
    /// </remarks>
    bool DisplayOnNew { get; set; }

    /// <summary>
    /// Gets or sets the Order of Display for the Field on the Groups object
    /// </summary>
    /// <remarks>
    /// If you wish you may have Two groups with same order num and therefore it will display equal order next to each other
    /// i.e. 2 groups with order = 1, 2 groups with order = 2 the screen will be divided into 2 columns
    /// </remarks>
    int Order { get; set; }

    /// <summary>
    /// Gets or sets a flag to determine if the given field value is Required
    /// </summary>
    bool IsRequired { get; set; }

    /// <summary>
    /// Gets or sets a flag that determine if the given FieldId value should be Read Only on the Edit Page
    /// </summary>
    bool ReadOnlyOnEdit { get; set; }

    /// <summary>
    /// Gets or sets a flag that determine if the given FieldId value should be Read Only on the New Page
    /// </summary>
    bool ReadOnlyOnNew { get; set; }
}
