/*
 * Declares a settable ICodeEntity contract of string members and two bool flags. GridOptionsString
 * is one string, so any structured data it holds must be encoded and decoded outside this
 * contract.
 */
namespace GalmeVio.Domain
{
    /// <summary>
    /// ISavedSearch
    /// </summary>
    public interface ISavedSearch : ICodeEntity
    {
        string Description { get; set; }
        string Type { get; set; }
        string PresetClass { get; set; }
        string PresetClassName { get; set; }
        string Area { get; set; }
        string Owner { get; set; }
        string OwnerName { get; set; }
        bool IsGlobal { get; set; }
        bool IsDefaultSearch { get; set; }
        string GridOptionsString { get; set; }
    }
}
