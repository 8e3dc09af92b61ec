namespace GalmeVio.UI.Mobile
{
    /// <summary>
    /// Model for a location of an asset.
    /// </summary>
    public class UILocation : UIModel
    {
        /// <summary>
        /// Adds nothing to UIModel, so a location is only its code and description.
        /// </summary>
        public UILocation()
        {
        }
    }
}
