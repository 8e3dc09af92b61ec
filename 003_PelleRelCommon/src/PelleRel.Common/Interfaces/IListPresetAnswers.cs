using System.Collections.Generic;
using PelleRel.Common.LocalModel;

namespace PelleRel.Common.Interfaces;

/// <summary>
/// Interface for the preset answers
/// </summary>
public interface IListPresetAnswers
{
    /// <summary>
    /// Gets preset answers
    /// </summary>
    IList<PresetAnswer> PresetAnswers { get; }

    /// <summary>
    /// Gets list of Global preset answers
    /// </summary>
    IList<PresetAnswer> GlobalPresetAnswers { get; }
}
