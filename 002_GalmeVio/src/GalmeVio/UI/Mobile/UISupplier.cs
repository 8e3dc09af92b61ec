namespace GalmeVio.UI.Mobile
{
    /// <summary>
    /// Model for a supplier of an asset.
    /// </summary>
    public class UISupplier : UIModel
    {
        /// <summary>
        /// Adds nothing to UIModel, so a supplier is only a code and a description.
        /// </summary>
        public UISupplier()
        {
        }
    }
}
