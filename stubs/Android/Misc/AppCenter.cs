// Stand-in for Microsoft.AppCenter.Analytics and Microsoft.AppCenter.Crashes: the app imports them and calls nothing.
namespace Microsoft.AppCenter.Analytics
{
    /// <summary>
    /// Has no members, unlike the library's Analytics and Crashes.
    /// </summary>
    public static class Analytics
    {
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
    }
}
