/*
 * Translates search filters into SQL condition text, ORDER BY clauses and relative date windows
 * for a model type. CompileFilter reads the column from the model property and, for ModelSelection
 * values, usually swaps a display column for the matching code column. It then normalises the
 * filter values by the column's first letter and returns the first template that fits: time, date
 * range, numeric range, text range, contains, or the generic operator format.
 * LookupFilterFromSavedSearchFilter turns a stored match-scope name into a FilterOperators value,
 * and GetEntityCodeField supplies the fallback code column CompileFilter uses. CompileFilter
 * writes normalised values back into the Filter it receives, so the caller sees value and value2
 * changed afterwards.
 */
using System;
using System.Linq;
using System.Reflection;
using GalmeVio.Extensions;
using G = GalmeVio.G;

namespace GalmeVio.Model
{
    /// <summary>
    /// Holds only static methods and no fields, so nothing is shared between calls; the one side
    /// effect is that CompileFilter rewrites the value and value2 of the Filter passed to it.
    /// </summary>
    public class Filters
    {
        /// <summary>
        /// Maps a saved match-scope name to an operator by comparing operName with the ToString
        /// text of each G.MatchScope member in turn; the first equal name decides the result. The
        /// comparison is ordinal and case-sensitive, and operName must not be null because Equals
        /// is called on it.
        /// </summary>
        public static G.FilterOperators LookupFilterFromSavedSearchFilter(string operName, int dataType)
        {
            // Default for any name that matches no branch, so an unknown or empty name yields
            // Contains rather than an error.
            G.FilterOperators result = G.FilterOperators.Contains;
            if (operName.Equals(G.MatchScope.eMatchNone.ToString()))
            {
                // eMatchNone and eDoesNotContainText both map to NotContains.
                result = G.FilterOperators.NotContains;
            }
            else if (operName.Equals(G.MatchScope.eExactMatch.ToString()))
            {
                // Exact matches start as the general Equal; only dataType 3 or 11 switches to the
                // date form, and every other dataType keeps Equal.
                result = G.FilterOperators.Equal;
                if (dataType == 3 || dataType == 11)
                    result = G.FilterOperators.DateIsEqualTo;
            }
            else if (operName.Equals(G.MatchScope.eNotMatching.ToString()))
            {
                // Mirrors the exact-match branch: NotEqual, or DateIsNotEqualTo when dataType is 3
                // or 11.
                result = G.FilterOperators.NotEqual;
                if (dataType == 3 || dataType == 11)
                    result = G.FilterOperators.DateIsNotEqualTo;
            }
            else if (operName.Equals(G.MatchScope.eWithinRange.ToString()))
            {
                // Absolute ranges map to the same operator whatever dataType is; CompileFilter
                // later uses the column prefix to decide whether the range is compared as dates,
                // numbers or text.
                result = G.FilterOperators.IsWithinTheRange;
            }
            else if (operName.Equals(G.MatchScope.eOutsideRange.ToString()))
            {
                result = G.FilterOperators.IsOutsideTheRange;
            }
            else if (operName.Equals(G.MatchScope.eWithinRelative.ToString()))
            {
                // dataType is not consulted for the relative scopes; they map straight to their
                // date-specific operators.
                result = G.FilterOperators.DateIsWithinTheRelativeRange;
            }
            else if (operName.Equals(G.MatchScope.eOutsideRelative.ToString()))
            {
                result = G.FilterOperators.DateIsOutsideTheRelativeRange;
            }
            else if (operName.Equals(G.MatchScope.eContainsText.ToString()))
            {
                result = G.FilterOperators.Contains;
            }
            else if (operName.Equals(G.MatchScope.eDoesNotContainText.ToString()))
            {
                result = G.FilterOperators.NotContains;
            }
            return result;
        }
        /// <summary>
        /// Finds the query column that holds the code for a child entity referenced by property. It
        /// reads the Type text from the property's ChildModel attribute and looks on type for a
        /// property named that text plus "Code". It returns that property's DataMapping.ShortName.
        /// The result is true only when both outputs are non-empty. CompileFilter calls it as the
        /// last fallback when a ModelSelection value should be matched by code.
        /// </summary>
        public static bool GetEntityCodeField(PropertyInfo property, Type type, out string childPropertyName, out string childPropertyQueryFieldName)
        {
            // Both outputs start empty, so every false return still leaves defined strings for the
            // caller.
            childPropertyName = "";
            childPropertyQueryFieldName = "";
            // Passing true also returns attributes inherited from base declarations.
            object[] attribs = property.GetCustomAttributes(true);
            // Only an attribute whose runtime type is exactly ChildModel counts, so a subclass of
            // ChildModel is skipped. The first match wins and the loop stops.
            foreach (var attrib in attribs)
                if (attrib.GetType() == typeof(ChildModel))
                {
                    // Type is read here as a string name, not as a System.Type.
                    childPropertyName = ((ChildModel)attrib).Type;
                    break;
                }
            // Without a child type name there is nothing to look up, and the method falls through
            // to return false.
            if (!string.IsNullOrEmpty(childPropertyName))
            {
                // For example, a ChildModel Type of "Engineer" makes the lookup search for a
                // property named "EngineerCode".
                var lookupPropertyName = childPropertyName + "Code";
                // GetProperties without binding flags lists public properties only, and the name
                // match is exact and case-sensitive.
                var lookupPropertyInfo = type.GetProperties()
                                        .FirstOrDefault(m => m.Name == lookupPropertyName);
                if (lookupPropertyInfo != null)
                {
                    // The exact-type rule applies to DataMapping as well. A code property without
                    // one leaves childPropertyQueryFieldName empty, so the method returns false
                    // even though childPropertyName is set.
                    var dataMapping = lookupPropertyInfo.GetCustomAttributes(true)
                                                     .FirstOrDefault(
                                                            m => m.GetType() ==
                                                                 typeof(DataMapping)) as DataMapping;
                    // ShortName becomes the column name that CompileFilter puts into the
                    // condition.
                    if (dataMapping != null)
                        childPropertyQueryFieldName = dataMapping.ShortName;
                }
            }
            // childPropertyName can be non-empty on a false return; CompileFilter discards it and
            // uses only the boolean and the query field name.
            return ((!String.IsNullOrEmpty(childPropertyName)) && (!String.IsNullOrEmpty(childPropertyQueryFieldName)));
        }

        /// <summary>
        /// Builds one SQL condition for filter against the model type. It resolves the column name
        /// from the public property named filter.Property and rewrites display columns to code
        /// columns for ModelSelection values. It then normalises value and value2 by the column's
        /// first letter and escapes the text. Finally it returns the first matching template: time
        /// or date comparisons, numeric or text BETWEEN ranges, text contains, or the generic
        /// operator format. An empty string means the filter contributes no condition, and the
        /// Filter argument is modified in place.
        /// </summary>
        public static string CompileFilter(Type type, Filter filter)
        {
            // A null filter, or one without a property name, produces no condition rather than an
            // exception.
            if (filter?.Property == null)
                return "";
            // GetProperty matches a public property by exact, case-sensitive name.
            var prop = type.GetProperty(filter.Property);
            var fieldName = prop.ColumnName();
            // Properties that map to no column are skipped with an empty result.
            if (string.IsNullOrEmpty(fieldName))
            {
                return "";
            }
            // The column S_Dummy is never filtered on and also yields an empty result.
            if (fieldName.Equals("S_Dummy"))
            {
                return "";
            }
            // oper is used as a composite format string, receiving the column name as argument 0
            // and the prepared value as argument 1.
            var oper = HcGlobalTools.GetDefaultOperator(filter.Operator);
            // val holds the text that goes into the condition; it stays empty when the filter
            // value is null.
            var val = "";
            if (filter.value == null)
            {
                // A null value becomes an empty string and skips all normalisation; at the end it
                // is quoted, so the condition compares against ''.
                filter.value = "";
            }
            else
            {
                if (fieldName.Equals("#SearchAnyTextField"))
                {
                }
                if (fieldName.Equals("#SearchMoreText"))
                {
                }
                // A ModelSelection carries both a Code and a Description. Without a code, val is
                // the description and the column is unchanged. With a code, the chain below
                // usually moves the condition to the matching code column and matches on the code
                // instead.
                if (filter.value is ModelSelection Item)
                {
                    // A null description becomes empty text, so the later Replace calls never see
                    // null.
                    val = Item.Description ?? "";
                    // The rewrite chain below runs only when the code text is non-empty; otherwise
                    // the description is compared against the original column.
                    if (!string.IsNullOrEmpty(Item.Code?.ToString() ?? ""))
                    {
                        if (fieldName.Equals("S_Description") || fieldName.Equals("S_Summary"))
                        {
                            // Description and summary columns move to S_Code for every model type,
                            // because this test comes before any type-specific one.
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_Code";
                        }
                        else if (type == typeof(AssetData) && fieldName.Equals("S_CostCentreName"))
                        {
                            // The type-specific pairs follow one pattern: a ...Name column is
                            // replaced by the column holding its code, and val becomes the
                            // selection's code. For example, an AssetData filter on
                            // S_CostCentreName with a selection whose code is "CC1" compiles
                            // against S_CostCentre with the value 'CC1'.
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_CostCentre";
                        }
                        else if (type == typeof(AssetData) && fieldName.Equals("S_MaintSupplierName"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_MaintSupplier";
                        }
                        else if (type == typeof(AssetData) && fieldName.Equals("S_ServiceLevelName"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            // Service level names map to S_Availability rather than to a column
                            // named after the service level.
                            fieldName = "S_Availability";
                        }
                        else if (type == typeof(AssetData) && fieldName.Equals("S_AssetTypeParentFolderCode"))
                        {
                            // When the column already is a code column, the name is kept and only
                            // val switches from the description to the code.
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_AssetTypeParentFolderCode";
                        }
                        else if (type == typeof(AssetData) && fieldName.Equals("S_AssetTypeParentFolderName"))
                        {
                            // The name and code variants of the same folder column both end on the
                            // code column, so either one can be used as the filter property.
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_AssetTypeParentFolderCode";
                        }
                        else if (type == typeof(AssetData) && fieldName.Equals("S_CostCentreParentFolderCode"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_CostCentreParentFolderCode";
                        }
                        else if (type == typeof(AssetData) && fieldName.Equals("S_CostCentreParentFolderName"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_CostCentreParentFolderCode";
                        }
                        else if (type == typeof(AssetData) && fieldName.Equals("S_LocationParentFolderCode"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_LocationParentFolderCode";
                        }
                        else if (type == typeof(AssetData) && fieldName.Equals("S_LocationParentFolderName"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_LocationParentFolderCode";
                        }
                        else if (type == typeof(AssetData) && fieldName.Equals("S_PersonParentFolderCode"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_PersonParentFolderCode";
                        }
                        else if (type == typeof(AssetData) && fieldName.Equals("S_PersonParentFolderName"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_PersonParentFolderCode";
                        }
                        else if (type == typeof(AssetData) && fieldName.Equals("S_ProductParentFolderCode"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_ProductParentFolderCode";
                        }
                        else if (type == typeof(AssetData) && fieldName.Equals("S_ProductParentFolderName"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_ProductParentFolderCode";
                        }
                        else if (type == typeof(AssetData) && fieldName.Equals("S_SupplierParentFolderName"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_SupplierParentFolderCode";
                        }
                        else if (type == typeof(AssetData) && fieldName.Equals("S_SupplierParentFolderName"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_SupplierParentFolderCode";
                        }
                        else if (type == typeof(AssetData) && fieldName.Equals("S_DefLocationName"))
                        {
                            if (!string.IsNullOrEmpty(Item.Code.ToString()))
                            {
                                // S_DefLocationName moves to S_DefLocation and takes the code,
                                // following the same name-to-code pattern.
                                val = Item.Code?.ToString() ?? "";
                                fieldName = "S_DefLocation";
                            }
                        }
                        else if (type == typeof(AssetData) && fieldName.Equals("S_DefLocationFolderCode"))
                            val = Item.Code?.ToString() ?? "";
                        else if (type == typeof(AssetData) && fieldName.Equals("S_DefLocationFolderName"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_DefLocationFolderCode";
                        }
                        else if (type == typeof(AssetData) && fieldName.Equals("S_DefLocationParentFolderCode"))
                            val = Item.Code?.ToString() ?? "";
                        else if (type == typeof(AssetData) && fieldName.Equals("S_DefLocationParentFolderName"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_DefLocationParentFolderCode";
                        }
                        else if (type == typeof(ProblemData) && fieldName.Equals("S_Caller"))
                            val = Item.Code?.ToString() ?? "";
                        else if (type == typeof(ProblemData) && fieldName.Equals("S_CallerName"))
                        {
                            if (!string.IsNullOrEmpty(Item.Code.ToString()))
                            {
                                // For ProblemData the caller name column is matched on S_Caller by
                                // code.
                                fieldName = "S_Caller";
                                val = Item.Code?.ToString() ?? "";
                            }
                            else if (filter.Operator == G.FilterOperators.Contains)
                            {
                                fieldName = "S_CallerDesc";
                                val = Item.Description ?? "";
                            }
                            else
                            {
                                fieldName = "S_CallerName";
                                val = Item.Description ?? "";
                            }
                        }
                        else if (type == typeof(ProblemData) && fieldName.Equals("S_OwnerName"))
                        {
                            // ProblemData owner, asset and engineer name columns each move to the
                            // column without the Name suffix.
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_Owner";
                        }
                        else if (type == typeof(ProblemData) && fieldName.Equals("S_AssetName"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_Asset";
                        }
                        else if (type == typeof(ProblemData) && fieldName.Equals("S_EngineerName"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_Engineer";
                        }
                        else if (type == typeof(ProblemData) && fieldName.Equals("S_CallerFolderCode"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_CallerFolderCode";
                        }
                        else if (type == typeof(ProblemData) && fieldName.Equals("S_CallerFolderName"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_CallerFolderCode";
                        }
                        else if (type == typeof(ProblemData) && fieldName.Equals("S_EngineerFolderCode"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_EngineerFolderCode";
                        }
                        else if (type == typeof(ProblemData) && fieldName.Equals("S_EngineerFolderName"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_EngineerFolderCode";
                        }
                        else if (type == typeof(ProblemData) && fieldName.Equals("S_OwnerFolderCode"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_OwnerFolderCode";
                        }
                        else if (type == typeof(ProblemData) && fieldName.Equals("S_OwnerFolderName"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_OwnerFolderCode";
                        }
                        else if (type == typeof(ProblemData) && fieldName.Equals("S_AeCostCentreFolderCode"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_AeCostCentreFolderCode";
                        }
                        else if (type == typeof(ProblemData) && fieldName.Equals("S_AeCostCentreFolderName"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_AeCostCentreFolderCode";
                        }
                        else if (type == typeof(ProblemData) && fieldName.Equals("S_AeLocationFolderCode"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_AeLocationFolderCode";
                        }
                        else if (type == typeof(ProblemData) && fieldName.Equals("S_AeLocationFolderName"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_AeLocationFolderCode";
                        }
                        else if (type == typeof(ProblemData) && fieldName.Equals("S_AeOwnerFolderCode"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_AeOwnerFolderCode";
                        }
                        else if (type == typeof(ProblemData) && fieldName.Equals("S_AeOwnerFolderName"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_AeOwnerFolderCode";
                        }
                        else if (type == typeof(ProblemData) && fieldName.Equals("S_AeSupplierFolderCode"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_AeSupplierFolderCode";
                        }
                        else if (type == typeof(ProblemData) && fieldName.Equals("S_AeSupplierFolderName"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_AeSupplierFolderCode";
                        }
                        else if (type == typeof(ProblemData) && fieldName.Equals("S_AeCCParentFolderCode"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_AeCCParentFolderCode";
                        }
                        else if (type == typeof(ProblemData) && fieldName.Equals("S_AeCCParentFolderName"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_AeCCParentFolderCode";
                        }
                        else if (type == typeof(ProblemData) && fieldName.Equals("S_AeLocationParentFolderCode"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_AeLocationParentFolderCode";
                        }
                        else if (type == typeof(ProblemData) && fieldName.Equals("S_AeLocationParentFolderName"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_AeLocationParentFolderCode";
                        }
                        else if (type == typeof(ProblemData) && fieldName.Equals("S_AeOwnerParentFolderCode"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_AeOwnerParentFolderCode";
                        }
                        else if (type == typeof(ProblemData) && fieldName.Equals("S_AeOwnerParentFolderName"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_AeOwnerParentFolderCode";
                        }
                        else if (type == typeof(ProblemData) && fieldName.Equals("S_AeSupplierParentFolderCode"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_AeSupplierParentFolderCode";
                        }
                        else if (type == typeof(ProblemData) && fieldName.Equals("S_AeSupplierParentFolderName"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_AeSupplierParentFolderCode";
                        }
                        else if (type == typeof(ProblemData) && fieldName.Equals("S_ProblemTypeParentFolderCode"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_ProblemTypeParentFolderCode";
                        }
                        else if (type == typeof(ProblemData) && fieldName.Equals("S_ProblemTypeParentFolderName"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_ProblemTypeParentFolderCode";
                        }
                        else if (type == typeof(ProblemData) && fieldName.Equals("S_CallerParentFolderCode"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_CallerParentFolderCode";
                        }
                        else if (type == typeof(ProblemData) && fieldName.Equals("S_CallerParentFolderName"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_CallerParentFolderCode";
                        }
                        else if (type == typeof(ProblemData) && fieldName.Equals("S_LocationParentFolderCode"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_LocationParentFolderCode";
                        }
                        else if (type == typeof(ProblemData) && fieldName.Equals("S_LocationParentFolderName"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_LocationParentFolderCode";
                        }
                        else if (type == typeof(ProblemData) && fieldName.Equals("S_EngineerParentFolderCode"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_EngineerParentFolderCode";
                        }
                        else if (type == typeof(ProblemData) && fieldName.Equals("S_EngineerParentFolderName"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_EngineerParentFolderCode";
                        }
                        else if (type == typeof(ProblemData) && fieldName.Equals("S_OwnerParentFolderCode"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_OwnerParentFolderCode";
                        }
                        else if (type == typeof(ProblemData) && fieldName.Equals("S_OwnerParentFolderName"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_OwnerParentFolderCode";
                        }
                        else if (type == typeof(ProblemData) && fieldName.Equals("S_AeCostCentreCode"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_AeCostCentreCode";
                        }
                        else if (type == typeof(ProblemData) && fieldName.Equals("S_AeCostCentreName"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_AeCostCentreCode";
                        }
                        else if (type == typeof(ProblemData) && fieldName.Equals("S_AeLocationName"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_AeLocationCode";
                        }
                        else if (type == typeof(ProblemData) && fieldName.Equals("S_AeOwnerCode"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_AeOwnerCode";
                        }
                        else if (type == typeof(ProblemData) && fieldName.Equals("S_AeOwnerName"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_AeOwnerCode";
                        }
                        else if (type == typeof(ProblemData) && fieldName.Equals("S_AeSupplierCode"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_AeSupplierCode";
                        }
                        else if (type == typeof(ProblemData) && fieldName.Equals("S_AeSupplierName"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_AeSupplierCode";
                        }
                        else if (type == typeof(ProblemData) && fieldName.Equals("S_AssetTypeName"))
                        {
                            // Asset type names map to S_AssetType, not to a column ending in Code.
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_AssetType";
                        }
                        else if (type == typeof(WorkOrderData) && fieldName.Equals("S_CallerName"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_Caller";
                        }
                        else if (type == typeof(WorkOrderData) && fieldName.Equals("S_OwnerName"))
                        {
                            // For WorkOrderData the owner name column maps to S_AssignedTo rather
                            // than to a column named after the owner.
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_AssignedTo";
                        }
                        else if (type == typeof(WorkOrderData) && fieldName.Equals("S_AssetDescription"))
                        {
                            // The work-order asset description is matched on S_AssetCode.
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_AssetCode";
                        }
                        else if (type == typeof(WorkOrderData) && fieldName.Equals("S_CallerFolderCode"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_CallerFolderCode";
                        }
                        else if (type == typeof(WorkOrderData) && fieldName.Equals("S_CallerFolderName"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_CallerFolderCode";
                        }
                        else if (type == typeof(WorkOrderData) && fieldName.Equals("S_EngineerFolderCode"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_EngineerFolderCode";
                        }
                        else if (type == typeof(WorkOrderData) && fieldName.Equals("S_EngineerFolderName"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_EngineerFolderCode";
                        }
                        else if (type == typeof(WorkOrderData) && fieldName.Equals("S_AeCostCentreFolderCode"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_AeCostCentreFolderCode";
                        }
                        else if (type == typeof(WorkOrderData) && fieldName.Equals("S_AeCostCentreFolderName"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_AeCostCentreFolderCode";
                        }
                        else if (type == typeof(WorkOrderData) && fieldName.Equals("S_AeLocationFolderCode"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_AeLocationFolderCode";
                        }
                        else if (type == typeof(WorkOrderData) && fieldName.Equals("S_AeLocationFolderName"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_AeLocationFolderCode";
                        }
                        else if (type == typeof(WorkOrderData) && fieldName.Equals("S_AeOwnerFolderCode"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_AeOwnerFolderCode";
                        }
                        else if (type == typeof(WorkOrderData) && fieldName.Equals("S_AeOwnerFolderName"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_AeOwnerFolderCode";
                        }
                        else if (type == typeof(WorkOrderData) && fieldName.Equals("S_AeSupplierFolderCode"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_AeSupplierFolderCode";
                        }
                        else if (type == typeof(WorkOrderData) && fieldName.Equals("S_AeSupplierFolderName"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_AeSupplierFolderCode";
                        }
                        else if (type == typeof(WorkOrderData) && fieldName.Equals("S_AeCCParentFolderCode"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_AeCCParentFolderCode";
                        }
                        else if (type == typeof(WorkOrderData) && fieldName.Equals("S_AeCCParentFolderName"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_AeCCParentFolderCode";
                        }
                        else if (type == typeof(WorkOrderData) && fieldName.Equals("S_AeLocationParentFolderCode"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_AeLocationParentFolderCode";
                        }
                        else if (type == typeof(WorkOrderData) && fieldName.Equals("S_AeLocationParentFolderName"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_AeLocationParentFolderCode";
                        }
                        else if (type == typeof(WorkOrderData) && fieldName.Equals("S_AeOwnerParentFolderCode"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_AeOwnerParentFolderCode";
                        }
                        else if (type == typeof(WorkOrderData) && fieldName.Equals("S_AeOwnerParentFolderName"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_AeOwnerParentFolderCode";
                        }
                        else if (type == typeof(WorkOrderData) && fieldName.Equals("S_AeSupplierParentFolderCode"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_AeSupplierParentFolderCode";
                        }
                        else if (type == typeof(WorkOrderData) && fieldName.Equals("S_AeSupplierParentFolderName"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_AeSupplierParentFolderCode";
                        }
                        else if (type == typeof(WorkOrderData) && fieldName.Equals("S_CallerParentFolderCode"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_CallerParentFolderCode";
                        }
                        else if (type == typeof(WorkOrderData) && fieldName.Equals("S_CallerParentFolderName"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_CallerParentFolderCode";
                        }
                        else if (type == typeof(WorkOrderData) && fieldName.Equals("S_LocationParentFolderCode"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_LocationParentFolderCode";
                        }
                        else if (type == typeof(WorkOrderData) && fieldName.Equals("S_LocationParentFolderCode"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_LocationParentFolderCode";
                        }
                        else if (type == typeof(WorkOrderData) && fieldName.Equals("S_LocationParentFolderName"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_LocationParentFolderCode";
                        }
                        else if (type == typeof(WorkOrderData) && fieldName.Equals("S_EngineerParentFolderCode"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_EngineerParentFolderCode";
                        }
                        else if (type == typeof(WorkOrderData) && fieldName.Equals("S_EngineerParentFolderName"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_EngineerParentFolderCode";
                        }
                        else if (type == typeof(WorkOrderData) && fieldName.Equals("S_AeCostCentreCode"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_AeCostCentreCode";
                        }
                        else if (type == typeof(WorkOrderData) && fieldName.Equals("S_AeCostCentreName"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_AeCostCentreCode";
                        }
                        else if (type == typeof(WorkOrderData) && fieldName.Equals("S_AeLocationCode"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_AeLocationCode";
                        }
                        else if (type == typeof(WorkOrderData) && fieldName.Equals("S_AeLocationName"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_AeLocationCode";
                        }
                        else if (type == typeof(WorkOrderData) && fieldName.Equals("S_AeOwnerCode"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_AeOwnerCode";
                        }
                        else if (type == typeof(WorkOrderData) && fieldName.Equals("S_AeOwnerName"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_AeOwnerCode";
                        }
                        else if (type == typeof(WorkOrderData) && fieldName.Equals("S_AeSupplierCode"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_AeSupplierCode";
                        }
                        else if (type == typeof(WorkOrderData) && fieldName.Equals("S_AeSupplierName"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_AeSupplierCode";
                        }
                        else if (type == typeof(WorkOrderData) && fieldName.Equals("S_AssetType"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_AssetType";
                        }
                        else if (type == typeof(WorkOrderData) && fieldName.Equals("S_AssetTypeName"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_AssetType";
                        }
                        else if (type == typeof(StockData) && fieldName.Equals("S_MaintSupplierName"))
                        {
                            // For StockData, the maintenance supplier name column maps to
                            // S_Alternate.
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_Alternate";
                        }
                        else if (type == typeof(StockData) && fieldName.Equals("S_StockTypeFolderCode"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_StockTypeFolderCode";
                        }
                        else if (type == typeof(StockData) && fieldName.Equals("S_ProductFolderCode"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_ProductFolderCode";
                        }
                        else if (type == typeof(CostCentre) && fieldName.Equals("S_FolderName"))
                        {
                            // CostCentre, Location, Person, Product and Supplier use generic
                            // S_Folder... and S_ParentFolder... columns, with the same
                            // name-to-code rewrite as the entity-specific ones above.
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_FolderCode";
                        }
                        else if (type == typeof(CostCentre) && fieldName.Equals("S_ParentFolderCode"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_ParentFolderCode";
                        }
                        else if (type == typeof(CostCentre) && fieldName.Equals("S_ParentFolderName"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_ParentFolderCode";
                        }
                        else if (type == typeof(Location) && fieldName.Equals("S_FolderName"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_FolderCode";
                        }
                        else if (type == typeof(Location) && fieldName.Equals("S_ParentFolderCode"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_ParentFolderCode";
                        }
                        else if (type == typeof(Location) && fieldName.Equals("S_ParentFolderName"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_ParentFolderCode";
                        }
                        else if (type == typeof(Person) && fieldName.Equals("S_FolderCode"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_FolderCode";
                        }
                        else if (type == typeof(Person) && fieldName.Equals("S_FolderName"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_FolderCode";
                        }
                        else if (type == typeof(Person) && fieldName.Equals("S_ParentFolderCode"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_ParentFolderCode";
                        }
                        else if (type == typeof(Person) && fieldName.Equals("S_ParentFolderName"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_ParentFolderCode";
                        }
                        else if (type == typeof(Product) && fieldName.Equals("S_FolderName"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_FolderCode";
                        }
                        else if (type == typeof(Product) && fieldName.Equals("S_ParentFolderCode"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_ParentFolderCode";
                        }
                        else if (type == typeof(Product) && fieldName.Equals("S_ParentFolderName"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_ParentFolderCode";
                        }
                        else if (type == typeof(Product) && fieldName.Equals("S_AssetTypeName"))
                        {
                            // Products also map asset type names to S_AssetType.
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_AssetType";
                        }
                        else if (type == typeof(Supplier) && fieldName.Equals("S_FolderCode"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_FolderCode";
                        }
                        else if (type == typeof(Supplier) && fieldName.Equals("S_FolderName"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_FolderCode";
                        }
                        else if (type == typeof(Supplier) && fieldName.Equals("S_ParentFolderCode"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_ParentFolderCode";
                        }
                        else if (type == typeof(Supplier) && fieldName.Equals("S_ParentFolderName"))
                        {
                            val = Item.Code?.ToString() ?? "";
                            fieldName = "S_ParentFolderCode";
                        }
                        else
                        {
                            // Any other column falls back to the property's ChildModel attribute.
                            // If GetEntityCodeField finds a mapped code column, the condition uses
                            // that column and the code. If it does not, val stays the description
                            // and the original column is kept.
                            if (GetEntityCodeField(prop, type, out _, out var childField))
                            {
                                val = Item.Code?.ToString() ?? "";
                                fieldName = childField;
                            }
                        }
                    }
                }
                else
                {
                    // val is taken from the original text here. The branches below may turn
                    // filter.value into a typed value, but val changes only where a branch assigns
                    // it directly.
                    val = filter.value.ToString();
                    if (type == typeof(AssetData) && fieldName.StartsWith("I")) //boolean values stored as integers for Asset only
                    {
                        // The text N, NO or FALSE, in any letter case, becomes 0; Y, YES or TRUE
                        // becomes 1; any other text is left as typed. filter.value itself stays a
                        // string, so the final step quotes the result: "Yes" with Equal becomes
                        // '1'.
                        if (filter.value != null &&
                            (filter.value.ToString().ToUpper().Equals("N") || filter.value.ToString().ToUpper().Equals("NO")) ||
                            filter.value.ToString().ToUpper().Equals("FALSE"))
                            val = "0";
                        else if (filter.value != null &&
                                 (filter.value.ToString().ToUpper().Equals("Y") ||
                                  filter.value.ToString().ToUpper().Equals("YES")) ||
                                 filter.value.ToString().ToUpper().Equals("TRUE"))
                        {
                            val = "1";
                        }
                    }
                    else if (fieldName.StartsWith("Y")) //boolean values stored as 'Y' and 'N' within VarChar column for other modules
                    {
                        // These are the same boolean words as above, but written as N and Y; any
                        // other text passes through unchanged.
                        if (filter.value != null &&
                            (filter.value.ToString().ToUpper().Equals("N") || filter.value.ToString().ToUpper().Equals("NO")) ||
                            filter.value.ToString().ToUpper().Equals("FALSE"))
                            val = "N";
                        else if (filter.value != null &&
                                 (filter.value.ToString().ToUpper().Equals("Y") ||
                                  filter.value.ToString().ToUpper().Equals("YES")) ||
                                 filter.value.ToString().ToUpper().Equals("TRUE"))
                            val = "Y";
                    }
                    else if (fieldName.StartsWith("D"))
                    {
                        // Only these date operators convert the values. With any other operator, a
                        // D column keeps its raw text and is handled as a plain string at the end.
                        if (filter.Operator == G.FilterOperators.DateIsEqualTo ||
                            filter.Operator == G.FilterOperators.DateIsNotEqualTo ||
                            filter.Operator == G.FilterOperators.IsWithinTheRange ||
                            filter.Operator == G.FilterOperators.IsOutsideTheRange ||
                            filter.Operator == G.FilterOperators.DateIsWithinTheRelativeRange ||
                            filter.Operator == G.FilterOperators.DateIsOutsideTheRelativeRange)
                        {
                            // value and value2 are converted separately. A missing value2 becomes
                            // an empty string, which the range code below treats as no end date.
                            if (filter.value == null)
                                filter.value = "";
                            else
                                filter.value = HcGlobalTools.ObjectToDateTime(filter.value);
                            if (filter.value2 == null)
                                filter.value2 = "";
                            else
                                filter.value2 = HcGlobalTools.ObjectToDateTime(filter.value2);
                        }
                    }
                    else if (fieldName.StartsWith("M") || fieldName.StartsWith("I") ||
                             fieldName.StartsWith("F") || fieldName.StartsWith("L"))
                    {
                        // These flags record whether each value was supplied, so the zero defaults
                        // written just below are not reparsed.
                        var hasValue = false;
                        var hasValue2 = false;
                        if (filter.value == null)
                        {
                            // Missing values default to integer 0.
                            filter.value = 0;
                        }
                        else
                        {
                            hasValue = true;
                        }
                        if (filter.value2 == null)
                        {
                            filter.value2 = 0;
                        }
                        else
                        {
                            hasValue2 = true;
                        }
                        if (fieldName.StartsWith("M") || fieldName.StartsWith("F"))
                        {
                            if (hasValue && double.TryParse(filter.value.ToString(), out var numValue))
                                filter.value = numValue;
                            if (hasValue2 && double.TryParse(filter.value2.ToString(), out numValue))
                                filter.value2 = numValue;
                        }
                        else if (fieldName.StartsWith("I") || fieldName.StartsWith("L"))
                        {
                            // Int64 keeps integers beyond 32 bits; text outside its range fails to
                            // parse and stays a string.
                            if (hasValue && Int64.TryParse(filter.value.ToString(), out var numValue))
                                filter.value = numValue;
                            if (hasValue2 && Int64.TryParse(filter.value2.ToString(), out numValue))
                                filter.value2 = numValue;
                        }
                    }
                    else if (fieldName.StartsWith("C"))
                    {
                        // A C column keeps only the result of ParseChar on the text with leading
                        // spaces removed. It is quoted at the end, because every C column is
                        // quoted there.
                        if (filter.value != null)
                            filter.value = filter.value.ToString().TrimStart(' ').ParseChar();
                    }
                    else if (fieldName.StartsWith("T"))
                    {
                        // T columns convert both values to date-time only for equality and
                        // absolute range operators.
                        if (filter.Operator == G.FilterOperators.Equal ||
                            filter.Operator == G.FilterOperators.NotEqual ||
                            filter.Operator == G.FilterOperators.DateIsEqualTo ||
                            filter.Operator == G.FilterOperators.DateIsNotEqualTo ||
                            filter.Operator == G.FilterOperators.IsWithinTheRange ||
                            filter.Operator == G.FilterOperators.IsOutsideTheRange)
                        {
                            // Empty text is left as it is; only a non-empty value is converted.
                            if (!filter.value.Equals(""))
                                filter.value = HcGlobalTools.ObjectToDateTime(filter.value);
                            if (filter.value2 == null)
                                filter.value2 = "";
                            else if (!filter.value2.Equals(""))
                                filter.value2 = HcGlobalTools.ObjectToDateTime(filter.value2);
                        }
                        else
                        { // standardise for non-within operators
                            // Both values are overwritten with G.DefaultTime whatever the user
                            // entered, while val still holds the original text.
                            filter.value = G.DefaultTime;
                            filter.value2 = G.DefaultTime;
                        }
                    }
                    else if (fieldName.StartsWith("P"))
                    {
                        // P columns default a missing value to 0 and parse text to int. Text that
                        // fails to parse stays a string and is quoted at the end.
                        if (filter.value == null)
                        {
                            filter.value = 0;
                        }
                        else
                        {
                            if (int.TryParse(filter.value.ToString(), out var intValue))
                                filter.value = intValue;
                        }
                    }
                    else if (fieldName.StartsWith("S"))
                    {
                        // Text ranges need a value2; a missing one becomes empty, so the BETWEEN
                        // built below always has a second operand.
                        if (filter.Operator == G.FilterOperators.IsWithinTheRange || filter.Operator == G.FilterOperators.IsOutsideTheRange)
                            if (filter.value2 == null)
                                filter.value2 = "";
                    }
                }
            }
            // Except for SqlIn, single quotes are doubled so the text stays inside the quotes
            // added later, and * becomes %, so ab*c is matched as the pattern ab%c. This runs
            // before any quotes are added, so the surrounding quotes are never doubled. SqlIn
            // values are used exactly as supplied.
            if (filter.Operator != G.FilterOperators.SqlIn)
            {
                val = val.Replace("'", "''");
                val = val.Replace("*", "%");
            }
            // Date and time comparisons take this path as soon as either value is a DateTime. It
            // returns for time columns and for ranges; otherwise control falls to the generic
            // format at the end and skips the numeric and text range branches.
            if (filter.value is DateTime || filter.value2 is DateTime)
            {
                // minDate stays MinValue unless the D branch sets it from value; the range code
                // below uses that to detect a missing start.
                var minDate = DateTime.MinValue;
                if (fieldName.StartsWith("D"))
                {
                    // A non-empty value here must be a DateTime, because it is cast directly.
                    if (filter.value != null && filter.value.ToString().Length > 0)
                    {
                        minDate = (DateTime)filter.value;
                        // D columns format the start with G.GarveviaDateFormat and wrap it in
                        // quotes; an empty value becomes the literal ''.
                        val = "'{0}'".FormatWith(minDate.ToString(G.GarveviaDateFormat));
                    }
                    else
                    {
                        val = "''";
                    }
                }
                // The PreferredUiDisplay attribute on the property chooses between time-of-day
                // handling and date ranges; prop?. keeps a missing property from throwing at this
                // step.
                var attrib = prop?.GetCustomAttributes(true)
                    .FirstOrDefault(
                        m => m.GetType() ==
                             typeof(PreferredUiDisplay)) as PreferredUiDisplay;
                // Without the attribute nothing here returns, and the condition is built by the
                // generic format at the end.
                if (attrib != null)
                {
                    // For selecttime columns only the time of day matters. Each value is rewritten
                    // as HH:mm:ss with two-digit parts, and MinValue becomes 00:00:00. For
                    // example, 9:05:30 becomes 09:05:30.
                    if (attrib.UiDisplayClass.Equals("selecttime"))
                    {
                        if (filter.value != null)
                        {
                            // val is rebuilt from the DateTime, replacing any date text set above;
                            // value must be a DateTime here.
                            val = "";
                            var value = (DateTime)filter.value;
                            if (value == DateTime.MinValue)
                                val += "00:00:00";
                            else
                                val = val + value.Hour.ToString("D2") + ":" + value.Minute.ToString("D2") + ":" +
                                      value.Second.ToString("D2");
                        }
                        // Equality tests return at once, because they need no value2.
                        if (filter.Operator == G.FilterOperators.NotEqual ||
                            filter.Operator == G.FilterOperators.DateIsNotEqualTo)
                            return string.Format("( NOT (  {0} = '{1}' ) )", fieldName, val);
                        if (filter.Operator == G.FilterOperators.Equal || filter.Operator == G.FilterOperators.DateIsEqualTo)
                            return string.Format(" {0} = '{1}' ", fieldName, val);
                        // The end of a time range is built the same way from value2, which must
                        // also be a DateTime when present.
                        var val2 = "";
                        if (filter.value2 != null)
                        {
                            var value = (DateTime)filter.value2;
                            if (value == DateTime.MinValue)
                                val2 += "00:00:00";
                            else
                                val2 = val2 + value.Hour.ToString("D2") + ":" + value.Minute.ToString("D2") + ":" +
                                       value.Second.ToString("D2");
                        }
                        // Both time range operators compare the formatted time strings with
                        // BETWEEN and quote each end.
                        if (filter.Operator == G.FilterOperators.IsWithinTheRange)
                            return string.Format(" {0} BETWEEN '{1}' AND '{2}' ", fieldName, val, val2);
                        if (filter.Operator == G.FilterOperators.IsOutsideTheRange)
                            return string.Format(" ( NOT ( {0} BETWEEN '{1}' AND '{2}' ) ) ", fieldName, val, val2);
                        // Every other operator on a time column becomes an equality with midnight
                        // and ignores both values.
                        return string.Format(" {0} = '{1}' ", fieldName, "00:00:00");
                    }
                    // val3 holds the quoted end date for date ranges.
                    var val3 = "";
                    // Absolute and relative ranges on date columns all end as BETWEEN; any other
                    // operator falls through to the generic format.
                    if (filter.Operator == G.FilterOperators.IsWithinTheRange ||
                        filter.Operator == G.FilterOperators.IsOutsideTheRange ||
                        filter.Operator == G.FilterOperators.DateIsWithinTheRelativeRange ||
                        filter.Operator == G.FilterOperators.DateIsOutsideTheRelativeRange)
                    {
                        // An empty value2 leaves val3 empty; a non-empty one must be a DateTime.
                        if (filter.value2 != null && filter.value2.ToString().Length > 0)
                        {
                            var date2 = (DateTime)filter.value2;
                            // The bounds are put in ascending order because BETWEEN with a larger
                            // first bound matches nothing. When the start lies after the end, the
                            // two dates are swapped, so the same window results.
                            if (minDate <= date2)
                            {
                                // A missing start is written as the formatted DateTime.MinValue,
                                // which leaves the range open at the bottom.
                                if (minDate == DateTime.MinValue)
                                    val = "'{0}'".FormatWith(minDate.ToString(G.GarveviaDateFormat));
                                val3 = "'{0}'".FormatWith(date2.ToString(G.GarveviaDateFormat));
                            }
                            else
                            {
                                // Swapped case: the later date becomes the upper bound.
                                val = "'{0}'".FormatWith(date2.ToString(G.GarveviaDateFormat));
                                val3 = "'{0}'".FormatWith(minDate.ToString(G.GarveviaDateFormat));
                            }
                        }
                        // val and val3 already carry their quotes, so this template adds none; the
                        // outside operators wrap the same BETWEEN in NOT.
                        if (filter.Operator == G.FilterOperators.IsWithinTheRange || filter.Operator == G.FilterOperators.DateIsWithinTheRelativeRange)
                            return string.Format(" {0} BETWEEN {1} AND {2} ", fieldName, val, val3);
                        return string.Format(" ( NOT ( {0} BETWEEN {1} AND {2}) ) ", fieldName, val, val3);
                    }
                }
            }
            else if ((fieldName.StartsWith("M") || fieldName.StartsWith("I")) &&
                     (filter.Operator == G.FilterOperators.IsWithinTheRange ||
                      filter.Operator == G.FilterOperators.IsOutsideTheRange))
            {
                if (filter.value is string)
                    val = "'{0}'".FormatWith(val);
                // value2 did not pass through the escaping above, so its quotes are doubled here
                // before it is quoted; a parsed value2 is formatted by string.Format directly. For
                // example, value "10" and value2 "20" on M_x compile to M_x BETWEEN 10 AND 20.
                var rangeEnd = filter.value2 is string
                    ? "'{0}'".FormatWith(filter.value2.ToString().Replace("'", "''"))
                    : filter.value2;
                if (filter.Operator == G.FilterOperators.IsWithinTheRange)
                {
                    return string.Format(" {0} BETWEEN {1} AND {2} ", fieldName, val, rangeEnd);
                }
                if (filter.Operator == G.FilterOperators.IsOutsideTheRange)
                {
                    return string.Format(" ( NOT ( {0} BETWEEN {1} AND {2} ) ) ", fieldName, val, rangeEnd);
                }
            }
            else if (fieldName.StartsWith("S"))
            {
                // Text ranges on S columns quote both ends inside the template.
                if (filter.Operator == G.FilterOperators.IsWithinTheRange ||
                    filter.Operator == G.FilterOperators.IsOutsideTheRange)
                {
                    // Only val was escaped earlier, so value2 has its quotes doubled here; a null
                    // value2 becomes empty text.
                    var rangeEnd = (filter.value2?.ToString() ?? "").Replace("'", "''");
                    if (filter.Operator == G.FilterOperators.IsWithinTheRange)
                    {
                        return string.Format(" {0} BETWEEN '{1}' AND '{2}' ", fieldName, val, rangeEnd);
                    }
                    if (filter.Operator == G.FilterOperators.IsOutsideTheRange)
                    {
                        return string.Format(" ( NOT ( {0} BETWEEN '{1}' AND '{2}' ) ) ", fieldName, val, rangeEnd);
                    }
                }
                else if (filter.Operator == G.FilterOperators.Contains ||
                         filter.Operator == G.FilterOperators.NotContains)
                {
                    // Contains and NotContains wrap the escaped value in % wildcards and let oper
                    // supply the comparison, so it's becomes '%it''s%'.
                    return string.Format(oper, fieldName, "'%{0}%'".FormatWith(val));
                }
            }
            // Every condition not returned above ends here. Except for SqlIn, text values,
            // ModelSelection values and all C columns are quoted. Numbers parsed earlier stay
            // bare, so "12.5" on an M column with Equal is emitted unquoted.
            if (filter.Operator != G.FilterOperators.SqlIn)
                if (filter.value is string || filter.value.GetType() == typeof(ModelSelection) ||
                    fieldName.StartsWith("C"))
                {
                    // Quotes are added only now, after the escaping, so it's ends as 'it''s'.
                    val = "'{0}'".FormatWith(val);
                }
            return string.Format(oper, fieldName, val);
        }

        /// <summary>
        /// Builds an ORDER BY clause from a mapped column name and a direction. It substitutes
        /// G.DefaultOrderByMapField and G.SortASC for null or empty input, and it inserts the
        /// column name as given.
        /// </summary>
        public static string GetMappedNameOrderByClause(string fieldMapName, string sortDirection)
        {
            if (string.IsNullOrEmpty(fieldMapName))
                fieldMapName = G.DefaultOrderByMapField;
            if (string.IsNullOrEmpty(sortDirection))
                sortDirection = G.SortASC;
            // Only a direction equal to G.SortDESC, ignoring case and surrounding spaces, stays
            // descending. Any other text, including a misspelling, becomes G.SortASC, so the
            // clause always ends with one of the two constants.
            sortDirection = sortDirection.Trim().Equals(G.SortDESC, StringComparison.OrdinalIgnoreCase) ? G.SortDESC : G.SortASC;
            return string.Format("ORDER BY {0} {1}", fieldMapName, sortDirection);
        }

        /// <summary>
        /// Turns a relative date filter into a concrete window that starts today. For
        /// eWithinRelative and eOutsideRelative with a non-zero interval, rangeDate1 is today and
        /// rangeDate2 is today moved by the interval in days, weeks, months or years. In every
        /// other case both dates stay null and lastError explains why, so an empty lastError means
        /// the dates were assigned.
        /// </summary>
        public static void CompileDateFilter(Type type, GalmeVio.Domain.IDateFilter filter, out DateTime? rangeDate1, out DateTime? rangeDate2, out string lastError)
        {
            // All outputs are reset first, so every path leaves them defined.
            rangeDate1 = null;
            rangeDate2 = null;
            lastError = "";
            // filter must not be null; its interval is read before the operator is checked.
            var relativeInterval = filter.RelativeInterval;
            if (filter.Operator == G.MatchScope.eWithinRelative || filter.Operator == G.MatchScope.eOutsideRelative)
            {
                // A zero interval is rejected with an error message, and both dates stay null.
                if (relativeInterval == 0)
                {
                    lastError = "Relative Range Date Filter requires a non-zero filter";
                }
                else
                {
                    // Both ends start at today's date with the time at midnight, and date1 stays
                    // there.
                    var date1 = DateTime.Today;
                    var date2 = DateTime.Today;
                    // eNext moves the end forward; any other scope value moves it backward by
                    // negating the interval.
                    if (filter.RelativeDateScope == G.RelativeDateScope.eNext)
                    {
                        // If RelativeType matches none of the four kinds, date2 stays equal to
                        // today.
                        if (filter.RelativeType == G.RelativeDateType.eDays)
                        {
                            // For example, eNext with eDays and interval 5 gives a window from
                            // today to five days ahead.
                            date2 = date1.AddDays(relativeInterval);
                        }
                        else if (filter.RelativeType == G.RelativeDateType.eWeeks)
                        {
                            // Weeks become 7-day steps, so an interval of 2 adds 14 days.
                            var days = 7 * relativeInterval;
                            date2 = date1.AddDays(days);
                        }
                        else if (filter.RelativeType == G.RelativeDateType.eMonths)
                        {
                            // AddMonths keeps the day of month where possible and otherwise clamps
                            // it to the last day of the target month.
                            date2 = date1.AddMonths(relativeInterval);
                        }
                        else if (filter.RelativeType == G.RelativeDateType.eYears)
                        {
                            date2 = date1.AddYears(relativeInterval);
                        }
                    }
                    else
                    {
                        // For past scopes the end lies before the start. For example, eMonths with
                        // interval 3 puts date2 three months before today while rangeDate1 remains
                        // today, and the dates are not reordered here.
                        var negatedInterval = relativeInterval * -1;
                        if (filter.RelativeType == G.RelativeDateType.eDays)
                        {
                            date2 = date1.AddDays(negatedInterval);
                        }
                        else if (filter.RelativeType == G.RelativeDateType.eWeeks)
                        {
                            // Weeks again become days after the sign change, so interval 2 gives
                            // -14.
                            negatedInterval = 7 * negatedInterval;
                            date2 = date1.AddDays(negatedInterval);
                        }
                        else if (filter.RelativeType == G.RelativeDateType.eMonths)
                        {
                            date2 = date1.AddMonths(negatedInterval);
                        }
                        else if (filter.RelativeType == G.RelativeDateType.eYears)
                        {
                            date2 = date1.AddYears(negatedInterval);
                        }
                    }
                    rangeDate1 = date1.ParseHcDate();
                    rangeDate2 = date2.ParseHcDate();
                }
            }
            else
            {
                // Any operator other than the two relative scopes gets a message naming both
                // accepted scopes, and the dates stay null.
                lastError = "Relative Range Date Filter requires " + G.MatchScope.eWithinRelative + " or " + G.MatchScope.eOutsideRelative;
            }
        }
    }
}
