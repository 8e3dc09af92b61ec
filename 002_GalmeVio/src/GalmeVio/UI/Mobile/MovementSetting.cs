namespace GalmeVio.UI.Mobile
{
    /// <summary>
    /// The movement setting of an asset.
    /// </summary>
    public class MovementSetting
    {
        /// <summary>
        /// Declares no members, so an instance carries nothing but its type.
        /// </summary>
        public MovementSetting()
        {
        }
    }
}
