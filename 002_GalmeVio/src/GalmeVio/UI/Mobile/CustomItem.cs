namespace GalmeVio.UI.Mobile
{
    /// <summary>
    /// A custom item of an asset.
    /// </summary>
    public class CustomItem
    {
        /// <summary>
        /// Declares no members, so an instance carries only its type.
        /// </summary>
        public CustomItem()
        {
        }
    }
}
