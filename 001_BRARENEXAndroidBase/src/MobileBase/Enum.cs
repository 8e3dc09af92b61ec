using System;

namespace MobileBase
{
    /// <summary>
    /// The capitalised names are aliases sharing the lowercase values, so parsing either spelling
    /// gives one value, and ToString on that value may return either name.
    /// </summary>
    public enum IconType
    {
        none,
        info,
        warning,
        error,
        question,
        success,
        Info = info,
        Warning = warning,
        Error = error,
        Question = question,
        Success = success,
        Alert = warning,
        notifyerror = error
    }

    /// <summary>
    /// Yes and Both are the same value as Always and cannot be told apart.
    /// </summary>
    public enum ShowBarcode
    {
        None,
        Always,
        OnFocus,
        Yes = Always,
        Both = Always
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
        All,
        /// <summary>
        /// These aliases collapse onto the three values above, so a switch can list only one name
        /// per value.
        /// </summary>
        Folder = FolderOnly,
        SelectableAndFolders = All,
        Full = All,
        List = All,
        Single = SelectableOnly,
        SingleWithCompletionOption = SelectableOnly,
        SmallItem = SelectableOnly,
        SelectLeaf = SelectableOnly,
        SelectionItem = SelectableOnly
    }

    /// <summary>
    /// Enum indicating how selections are to be made
    /// </summary>
    public enum ListSelectionType
    {
        /// <summary>
        /// Single differs from single only in case, and both are the same value.
        /// </summary>
        single, 
        multiple,
        Single = single
    }


}
