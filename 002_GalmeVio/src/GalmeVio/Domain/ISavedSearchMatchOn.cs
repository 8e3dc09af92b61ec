/*
 * Declares an ICodeEntity contract for one match criterion: field and operator names, untyped From
 * and To bounds, integer-coded scopes and types, and a char BooleanType.
 */
namespace GalmeVio.Domain
{
    /// <summary>
    /// ISavedSearchMatchOn
    /// </summary>
    public interface ISavedSearchMatchOn :  ICodeEntity
    {
        string FieldName { get; set; }
        string FieldAlias { get; set; }
        int MatchScope { get; set; }
        string OperatorName { get; set; }
        string OperatorAlias { get; set; }
        /// <summary>
        /// From and To are object, so callers must check and cast them, and any boxed value types
        /// need unboxing.
        /// </summary>
        object From { get; set; }
        object To { get; set; }
        string ParentCode { get; set; }
        int DataType { get; set; }
        string DataTypeName { get; set; }
        int IncludeBelow { get; set; }
        int RelativeDateScope { get; set; }
        /// <summary>
        /// Get-only, so implementers must derive or supply this name, and callers cannot set it
        /// through this interface.
        /// </summary>
        string RelativeDateScopeName { get; }
        int RelativeDateType { get; set; }
        string RelativeDateTypeName { get; }
        int RelativeValue { get; set; }
        char BooleanType { get; set; }
        string BooleanTypeName { get; set; }
        int CriteriaType { get; set; }
        bool IncludeClause { get; set; }
    }
}
