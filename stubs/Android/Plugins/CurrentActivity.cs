// Stand-in for Plugin.CurrentActivity and Plugin.Permissions: the code imports Plugin.CurrentActivity and calls nothing; permissions are granted.
using Android.Content.PM;

namespace Plugin.CurrentActivity
{
    public static class CrossCurrentActivity { }
}

namespace Plugin.Permissions
{
    /// <summary>
    /// OnRequestPermissionsResult ignores its arguments, where the plugin's version passes the
    /// results on to pending permission requests.
    /// </summary>
    public class PermissionsImplementation
    {
        public static PermissionsImplementation Current { get; } = new PermissionsImplementation();

        /// <summary>Permissions are granted on this phone; nothing waits for an answer.</summary>
        public void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
        }
    }
}
