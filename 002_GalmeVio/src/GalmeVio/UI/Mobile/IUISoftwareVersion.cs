/*
 * Software version details: product version, build number and beta flag, plus separate major and
 * minor version strings.
 */
namespace GalmeVio.UI.Mobile
{
    public interface IUISoftwareVersion
    {
        string SoftwareProductVersion { get; set; }
        string SoftwareBuildNumber { get; set; }
        bool IsBetaSoftware { get; set; }

        // These are for AssetManager
        string SoftwareMajorVersion { get; set; }
        string SoftwareMinorVersion { get; set; }
    }
}
