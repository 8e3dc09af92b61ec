namespace PelleRel.Common.Interfaces;

/// <summary>
/// To create interface for local Preset Answer class
/// </summary>
public interface IPresetAnswer : ICodeData
{
    /// <summary>
    /// Gets or sets EntityCode
    /// </summary>
    string EntityCode { get; set; }

    /// <summary>
    /// Gets or sets IsGlobal
    /// </summary>
    bool IsGlobal { get; set; }
}
