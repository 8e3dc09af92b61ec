/*
 * Full asset view model built on code and description. It adds type, status, files, global and
 * ordinary presets, issue and return dates and times, a supplier and custom items.
 */
using System.Collections.Generic;

namespace GalmeVio.UI.Mobile
{
    public interface IUiAsset : IUIModelBase
    {
        UIAssetType AssetType { get; set; }
        UIAssetStatus Status { get; set; }
        IList<UIFile> Files { get; set; }
        string LastAuditDate { get; set; }
        /// <summary>
        /// GlobalPresets and Presets are separate lists of the same UIPreset type.
        /// </summary>
        IList<UIPreset> GlobalPresets { get; set; }
        IList<UIPreset> Presets { get; set; }
        string IssueDate { get; set; }
        string IssueTime { get; set; }
        string ReturnDate { get; set; }
        string ReturnTime { get; set; }
        UISupplier Supplier { get; set; }
        
        List<CustomItem> Custom { get; set; }
        
        // Audit or Movement    
        string AuditType { get; set; }
        
        // Internal or External
        string UpdateType { get; set; }
    }

}
