/*
 * Export arguments that name one G.Entities value and page sizes. They hold per-entity counts and
 * completion flags in string-keyed dictionaries, plus global preset and search codes for asset,
 * problem, stock and work order.
 */
using System.Collections.Generic;

namespace GalmeVio.UI.Mobile
{
    public interface IUiGenericExportArgs
    {
        // using strings because this is driven by python code that will not always
        // be strictly typed like C#
        string JobNumber { get; set; }
        G.Entities Entity { get; set; }
        int PageSize { get; set; }
        int PresetPageSize { get; set; }
        string HcLogin { get; set; }
        string LastChangeDate { get; set; }
        
        /// <summary>
        /// Both dictionaries are keyed by string rather than by the G.Entities type used for
        /// Entity.
        /// </summary>
        Dictionary<string, int> EntityCounts { get; set; }
        Dictionary<string, bool> EntityCompletes { get; set; }
        string GlobalPresetAsset { get; set; }
        string GlobalPresetProblem { get; set; }
        string GlobalPresetStock { get; set; }
        string GlobalPresetWorkOrder { get; set; }

        string SearchCodeAsset { get; set; }
        string SearchCodeProblem { get; set; }
        string SearchCodeStock { get; set; }
        string SearchCodeWorkOrder { get; set; }

        string LastError { get; set; }
    }
}
