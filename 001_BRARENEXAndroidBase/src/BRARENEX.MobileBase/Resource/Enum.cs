using System;

namespace MobileBase
{
    public enum IconType
    {
        none,
        info,
        warning,
        error,
        question
    }

    public enum ShowBarcode
    {
        None,
        Always,
        OnFocus
    }

    public enum TreeSelectionType
    {
        /// <summary>
        /// Only folders are displayed in the tree and are selectable
        /// </summary>
        FolderOnly,
        /// <summary>
        /// Only selectable items are displayed in the tree and are selectable
        /// </summary>
        SelectableOnly,
        /// <summary>
        /// All folders and selectable items are displayed but only selectable items are selectable
        /// </summary>
        All
    }

    /// <summary>
    /// Enum indicating how selections are to be made
    /// </summary>
    public enum ListSelectionType
    {
        single, 
        multiple
    }


}
