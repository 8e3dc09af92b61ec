namespace GalmeVio.UI.Mobile
{
    /// <summary>
    /// An item of a short list (e.g. a standard action).
    /// </summary>
    public class UIShortListItem : UIModel
    {
        /// <summary>
        /// Adds nothing to UIModel; an item is just its code and description.
        /// </summary>
        public UIShortListItem()
        {
        }
    }
}
