namespace BRARENEX.MobileBase.TreePicker {

    /// <summary>
    /// Callbacks from the tree picker to its view. Selection and open-folder changes both pass a
    /// TreePickerField. Adding an entity comes with or without a suggested parent code.
    /// </summary>
    public interface ITreePickerView {

        /// <summary>
        /// Notifies every selection of entity.
        /// </summary>
        void NotifySelectionChanged(TreePickerField _SelectedEntity);
        /// <summary>
        /// Notifies every folder that is marked as open (expanded).
        /// </summary>
        void NotifyOpenChanged(TreePickerField _Folder);

        /// <summary>
        /// Navigate to add entity using the suggested parent code. This is 
        /// usually a folder is based on the tree data.
        /// </summary>
        void NavigateToEntityAdd(string _SuggestedParentCode);

        /// <summary>
        /// Navigate to add entity.
        /// </summary>
        void NavigateToEntityAdd();

        /// <summary>
        /// Rebind the collection/list as data changed.
        /// </summary>
        void NotifyDataSetChanged();

        /// <summary>
        /// Dismiss the loading popover/page/etc.
        /// </summary>
        void NotifyDismissProgressDialog();

        /// <summary>
        /// Show the loading popover/page/etc.
        /// </summary>
        void NotifyShowWaitingProgressDialog();
    }

}
