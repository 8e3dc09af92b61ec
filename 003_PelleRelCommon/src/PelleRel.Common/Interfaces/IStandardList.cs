using System.Collections.Generic;
using PelleRel.Common.LocalModel;

namespace PelleRel.Common.Interfaces;

/// <summary>
/// To create interface for local class StandardList
/// </summary>
public interface IStandardList : ICodeData
{
    /// <summary>
    /// Gets list of StandardListItem
    /// </summary>
    IList<StandardListItem> StandardListItems { get; }
}
