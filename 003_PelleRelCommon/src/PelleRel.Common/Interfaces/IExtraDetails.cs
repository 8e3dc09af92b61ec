using System.Collections.Generic;
using PelleRel.Common.LocalModel;

namespace PelleRel.Common.Interfaces;

/// <summary>
/// Interface for the local database extra details object
/// </summary>
public interface IExtraDetails
{
    /// <summary>
    /// Gets preset answers
    /// </summary>
    IList<PresetAnswer> PresetAnswers { get; }

    /// <summary>
    /// Gets list of Global preset answers
    /// </summary>
    IList<PresetAnswer> GlobalPresetAnswers { get; }

    /// <summary>
    /// Gets list of files
    /// </summary>
    IList<FileDetails> Files { get; }
}
