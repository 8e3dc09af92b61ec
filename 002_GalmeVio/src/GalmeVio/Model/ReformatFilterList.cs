/*
 * Splits a flat list of grid search filters by their Property name. The special "#Search…" and
 * preset-item properties are collected into seven MiniFilterItem buckets. Every other filter is
 * passed through unchanged into RevisedFilters. The constructor creates all the buckets and then
 * runs RewriteFilter once, which appends to whatever the buckets already hold.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalmeVio.Domain;

namespace GalmeVio.Model
{
    /// <summary>
    /// A transformation class to split out the "consolidated" filters in 
    /// a grid search from the regular filters.
    /// Basically, we split out these filters into a more easily-acccessible
    /// collection that is simpler to evaluate than the original collection
    /// of filter items where these "consolidated" filters are mixed in with
    /// the regular filters.
    /// Multiple filters with the same key are consolidated together:
    /// all preset filters, all text filters, etc.
    /// </summary>
    public class ReformatFilterList
    {
        /// <summary>
        /// Every collection is created before RewriteFilter runs because RewriteFilter only appends
        /// and would otherwise hit a null.
        /// </summary>
        public ReformatFilterList(List<ListFilterItem> filters)
        {
            // Starts empty, so a null or empty input leaves it empty rather than null.
            RevisedFilters = new List<ListFilterItem>();
            AnyText          = new MiniFilterItem();
            MoreText      = new MiniFilterItem();
            AnyPreset        = new MiniFilterItem();
            AnyPresetStd     = new MiniFilterItem();
            AnyPresetGlb     = new MiniFilterItem();
            PresetSingleStd  = new MiniFilterItem();
            PresetSingleGlb  = new MiniFilterItem();

            RewriteFilter(filters);
        }

        /// <summary>
        /// Each MiniFilterItem keeps parallel lists (Prop, Key, Oper, Val, Val2, IsOrFilter); one
        /// matched filter adds one entry to each list, so the same index across them describes the
        /// same filter.
        /// </summary>
        public MiniFilterItem AnyText { get; set; }
        public MiniFilterItem MoreText { get; set; }
        public MiniFilterItem AnyPreset { get; set; }
        public MiniFilterItem AnyPresetStd { get; set; }
        public MiniFilterItem AnyPresetGlb { get; set; }
        public MiniFilterItem PresetSingleStd { get; set; }
        public MiniFilterItem PresetSingleGlb { get; set; }
        /// <summary>
        /// Holds the original ListFilterItem objects, not copies, for every filter that matched
        /// none of the special properties.
        /// </summary>
        public List<ListFilterItem> RevisedFilters { get; set; }

        /// <summary>
        /// Keeps a reference to the last list passed to RewriteFilter; the class never reads it
        /// back.
        /// </summary>
        private List<ListFilterItem> OrigFilters { get; set; }

        /// <summary>
        /// Uses an exact, case-sensitive ordinal match; a null or empty name returns false instead
        /// of throwing.
        /// </summary>
        public bool IsSearchAnyTextProperty(string propName)
        {
            if (string.IsNullOrEmpty(propName)) return false;
            else return propName.Equals("#SearchAnyTextField");
        }

        public bool IsSearchAnyMoreTextProperty(string propName)
        {
            if (string.IsNullOrEmpty(propName)) return false;
            else return propName.Equals("#SearchMoreText");
        }

        public bool IsSearchAnyPresetProperty(string propName)
        {
            if (string.IsNullOrEmpty(propName)) return false;
            else return propName.Equals("#SearchAllPresets");
        }

        /// <summary>
        /// The Contains test can only matter for names that are not the exact literal, so in
        /// practice this is true just for "#SearchAllStandardPresets".
        /// </summary>
        public bool IsSearchAnyStdPresetProperty(string propName)
        {
            if (string.IsNullOrEmpty(propName)) return false;
            else return propName.Equals("#SearchAllStandardPresets") && !propName.Contains("PresetItem");
        }

        /// <summary>
        /// Matches any name containing "PresetItem" except the all-standard literal, for example
        /// "#PresetItem7" but not "#SearchAllStandardPresets".
        /// </summary>
        public bool IsSearchSingleStdPresetProperty(string propName)
        {
            if (string.IsNullOrEmpty(propName)) return false;
            else return !propName.Equals("#SearchAllStandardPresets") && propName.Contains("PresetItem");
        }

        public bool IsSearchAnyGlobalPresetProperty(string propName)
        {
            if (string.IsNullOrEmpty(propName)) return false;
            else return propName.Equals("#SearchAllGlobalPresets");
        }

        /// <summary>
        /// A substring test, so any name containing "GPItem" anywhere matches.
        /// </summary>
        public bool IsSearchSingleGlobalPresetProperty(string propName)
        {
            if (string.IsNullOrEmpty(propName)) return false;
            else return (propName.Contains("GPItem"));
        }

        /// <summary>
        /// Calling this again on the same instance adds to the existing buckets and RevisedFilters
        /// without clearing them. A null or empty list returns before anything is added.
        /// </summary>
        public void RewriteFilter(List<ListFilterItem> filters)
        {
            OrigFilters = filters;
            if (OrigFilters == null) return;
            if (OrigFilters.Count == 0) return;

            for (int i=0;i<filters.Count;i++)
            {
                // Split them up "conveniently" for our own coding purposes
                string prop = filters[i].Property;
                string opr = filters[i].Operator;
                // Null values become "", so the Val and Val2 lists never contain null.
                string val = filters[i].Value != null ? filters[i].Value.ToString() : "";
                string val2 = filters[i].Value2 != null ? filters[i].Value2.ToString() : "";
                bool isor = filters[i].IsOrFilter;

                // The key is computed for every filter, including ones that end up in
                // RevisedFilters, where it is discarded.
                string key = HcGlobalTools.GetPresetKeyFromHashProperty(prop);

                // The checks run in a fixed order and the first match wins. For example, a name
                // containing both "PresetItem" and "GPItem" goes to PresetSingleStd, because that
                // test comes before the global single-item test.
                if (IsSearchAnyTextProperty(prop))
                {
                    AnyText.Prop.Add(prop);
                    AnyText.Key.Add(key);
                    AnyText.Oper.Add(opr);
                    AnyText.Val.Add(val);
                    AnyText.Val2.Add(val2);
                    AnyText.IsOrFilter.Add(isor);
                }
                else if (IsSearchAnyMoreTextProperty(prop))
                {
                    MoreText.Prop.Add(prop);
                    MoreText.Key.Add(key);
                    MoreText.Oper.Add(opr);
                    MoreText.Val.Add(val);
                    MoreText.Val2.Add(val2);
                    MoreText.IsOrFilter.Add(isor);
                }
                else if (IsSearchAnyPresetProperty(prop))
                {
                    AnyPreset.Prop.Add(prop);
                    AnyPreset.Key.Add(key);
                    AnyPreset.Oper.Add(opr);
                    AnyPreset.Val.Add(val);
                    AnyPreset.Val2.Add(val2);
                    AnyPreset.IsOrFilter.Add(isor);
                }
                else if (IsSearchAnyStdPresetProperty(prop))
                {
                    AnyPresetStd.Prop.Add(prop);
                    AnyPresetStd.Key.Add(key);
                    AnyPresetStd.Oper.Add(opr);
                    AnyPresetStd.Val.Add(val);
                    AnyPresetStd.Val2.Add(val2);
                    AnyPresetStd.IsOrFilter.Add(isor);
                }
                else if (IsSearchSingleStdPresetProperty(prop))
                {
                    PresetSingleStd.Prop.Add(prop); 
                    PresetSingleStd.Key.Add(key);
                    PresetSingleStd.Oper.Add(opr);
                    PresetSingleStd.Val.Add(val);
                    PresetSingleStd.Val2.Add(val2);
                    PresetSingleStd.IsOrFilter.Add(isor);
                }
                else if (IsSearchAnyGlobalPresetProperty(prop))
                {
                    AnyPresetGlb.Prop.Add(prop);
                    AnyPresetGlb.Key.Add(key);
                    AnyPresetGlb.Oper.Add(opr);
                    AnyPresetGlb.Val.Add(val);
                    AnyPresetGlb.Val2.Add(val2);
                    AnyPresetGlb.IsOrFilter.Add(isor);
                }
                else if (IsSearchSingleGlobalPresetProperty(prop))
                {
                    PresetSingleGlb.Prop.Add(prop);
                    PresetSingleGlb.Key.Add(key);
                    PresetSingleGlb.Oper.Add(opr);
                    PresetSingleGlb.Val.Add(val);
                    PresetSingleGlb.Val2.Add(val2);
                    PresetSingleGlb.IsOrFilter.Add(isor);
                }
                else
                {
                    // Reached for null or empty property names as well, since every predicate
                    // returns false for those.
                    RevisedFilters.Add(filters[i]);
                }
            }
        }
    }

}
