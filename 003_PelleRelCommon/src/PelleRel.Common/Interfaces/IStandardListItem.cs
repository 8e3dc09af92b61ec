namespace PelleRel.Common.Interfaces;

/// <summary>
/// Interface for an item of a standard list
/// </summary>
public interface IStandardListItem : ICodeData
{
}
