/*
 * Declares a settable contract, not an ICodeEntity, of bool switches, filter text, an int
 * auto-suggest character count and a list of IFolder values.
 */
using System.Collections.Generic;
namespace GalmeVio.Domain
{
    /// <summary>
    /// ISelectorUiPreferences
    /// </summary>
    public interface ISelectorUiPreferences
    {
        bool IsUseLazyFetch { get; set; }
        bool IsAllowTrackFilter { get; set; }
        G.Entities EntityType { get; set; }
        string FilterField { get; set; }
        string FilterText { get; set; }
        bool IsShowFolderTree { get; set; }
        bool IsAllowFoldersDisplay { get; set; }
        int FilterTextAutoSuggestCharCount { get; set; }
        /// <summary>
        /// The list may be null or empty, and the contract does not keep EntityHasFolders in step
        /// with it.
        /// </summary>
        List<IFolder> Folders { get; set; }
        bool EntityHasFolders { get; set; }
        string EntityTypeDescription { get; set; }
        bool IsAllowedRead { get; set; }
    }
}
