using PelleRel.Common.LocalModel;

namespace PelleRel.Common.Interfaces;

/// <summary>
/// To create interface for PresetQuestion local class
/// </summary>
public interface IPresetQuestion : ICodeData
{
    /// <summary>
    /// Gets or sets DefaultText
    /// </summary>
    string DefaultText { get; set; }

    /// <summary>
    /// Gets or sets IsRestrictedToStdList
    /// </summary>
    bool IsRestrictedToStdList { get; set; }

    /// <summary>
    /// Gets or sets DataType
    /// </summary>
    string DataType { get; set; }

    /// <summary>
    /// Gets or sets StandardList
    /// </summary>
    StandardList StandardList { get; set; }

    /// <summary>
    /// Gets or sets IsReadOnly
    /// </summary>
    bool IsReadOnly { get; set; }

    /// <summary>
    /// Gets or sets UserId
    /// </summary>
    string UserId { get; set; }

    /// <summary>
    /// Gets or sets PresetClassCode
    /// </summary>
    string PresetClassCode { get; set; }
}
