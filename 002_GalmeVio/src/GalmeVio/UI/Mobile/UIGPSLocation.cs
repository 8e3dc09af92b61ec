namespace GalmeVio.UI.Mobile
{
    /// <summary>
    /// Model for the GPS location of an asset.
    /// </summary>
    public class UIGPSLocation
    {
        /// <summary>
        /// No members are declared; the type alone is what a caller receives.
        /// </summary>
        public UIGPSLocation()
        {
        }
    }
}
