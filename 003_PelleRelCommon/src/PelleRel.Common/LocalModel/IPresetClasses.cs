using System.Collections.Generic;
using PelleRel.Common.Interfaces;

namespace PelleRel.Common.LocalModel;

/// <summary>
/// Interface for PresetClasses Local Object
/// </summary>
public interface IPresetClasses : ICodeData
{

    ///<summary>
    /// Gets or sets flag to indicate if this is a global preset
    /// </summary>
    bool IsGlobal { get; set; }

    /// <summary>
    /// Gets Preset questions
    /// </summary>
    IList<PresetQuestion> PresetQuestions { get; }
}
