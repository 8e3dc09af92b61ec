/*
 * Holds the options that control a selector in the UI, such as the entity type, the filter field
 * and text, the folder tree flags and the auto-suggest threshold. The constructor gives these
 * members defaults.
 */
using System.Collections.Generic;
using static GalmeVio.G;
using GalmeVio.Domain;

namespace GalmeVio.Model
{
    /// <summary>
    /// An object to hold data and details about selector preferences in the UI.
    /// </summary>
    public class SelectorUiPreferences : ISelectorUiPreferences
    {
        public SelectorUiPreferences()
        {
            EntityType = Entities.None;
            EntityHasFolders = false;
            IsAllowTrackFilter = false;
            FilterField = "";
            FilterText = "";
            // The folder tree and folder display flags default to true, and the filter flags
            // default to false.
            IsShowFolderTree = true;
            IsAllowFoldersDisplay = true;
            // Zero is the value written here; how it affects auto-suggest is not set in this
            // class.
            FilterTextAutoSuggestCharCount = 0;
            // Starts as an empty list rather than null.
            Folders = new List<GalmeVio.Domain.IFolder>();
            EntityTypeDescription = "";
        }

        /// <summary>
        /// IsUseLazyFetch and IsAllowedRead are not set in the constructor, so both start as false.
        /// </summary>
        public bool IsUseLazyFetch { get; set; }
        public bool IsAllowTrackFilter { get; set; }
        public Entities EntityType { get; set; }
        public string FilterField { get; set; }
        public string FilterText { get; set; }
        public bool IsShowFolderTree { get; set; }
        public bool IsAllowFoldersDisplay { get; set; }
        public int FilterTextAutoSuggestCharCount { get; set; }
        public List<IFolder> Folders { get; set; }
        public bool EntityHasFolders { get; set; }
        public string EntityTypeDescription { get; set; }
        public bool IsAllowedRead {get;set;}
    }
}
