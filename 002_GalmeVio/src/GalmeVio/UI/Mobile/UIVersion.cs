/*
 * Carries the server's software version as text: product version, build number, and major and
 * minor parts, plus a beta flag. Nothing here parses or compares them.
 */
namespace GalmeVio.UI.Mobile
{
    /// <summary>
    /// The software version of the server.
    /// </summary>
    public class UIVersion : IUISoftwareVersion
    {
        public UIVersion()
        {
        }

        #region Members of IUISoftwareVersion

        public string SoftwareProductVersion { get; set; }

        public string SoftwareBuildNumber { get; set; }

        public bool IsBetaSoftware { get; set; }

        public string SoftwareMajorVersion { get; set; }

        public string SoftwareMinorVersion { get; set; }

        #endregion
    }
}
