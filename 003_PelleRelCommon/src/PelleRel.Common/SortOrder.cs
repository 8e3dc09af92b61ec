namespace PelleRel.Common;

/// <summary>
/// Sort order enum
/// </summary>
public enum SortOrder
{
    /// <summary>
    /// Ascending sort order
    /// </summary>
    Ascending,
    
    /// <summary>
    /// Descending sort order
    /// </summary>
    Descending
}
