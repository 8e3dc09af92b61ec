namespace GalmeVio.UI.Mobile
{
    /// <summary>
    /// Model for a person of an asset.
    /// </summary>
    public class UIPerson : UIModel
    {
        /// <summary>
        /// Adds nothing to UIModel, so a person is only a code and a description.
        /// </summary>
        public UIPerson()
        {
        }
    }
}
