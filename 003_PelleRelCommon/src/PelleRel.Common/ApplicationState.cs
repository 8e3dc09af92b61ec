/*
 * Process-wide static store of session and build details: login and online status, the user's
 * identity and token, their security settings and software version strings. Any code can read or
 * overwrite these values. They live only in memory, so they last only for the life of the process
 * and every caller shares them.
 */
namespace PelleRel.Common
{
    public static class ApplicationState
    {
        public static bool IsAuthenticated { get; set; } = false;

        /// <summary>
        /// Starts true, so code that reads it before anything else sets it treats the app as
        /// online.
        /// </summary>
        public static bool IsOnline { get; set; } = true;

        public static bool RememberMe { get; set; } = false;

        public static int AutoSyncInterval { get; set; }

        /// <summary>
        /// SortProvider uses this to look up the current User record in Realm.
        /// </summary>
        public static string UserID { get; set; }

        public static string UserCode { get; set; }

        public static string Username { get; set; }

        public static string Token { get; set; }

        public static string WorkGroupCode { get; set; }

        public static StaticUserSecurity UserSecurity { get; set; }

        public static int ServerErrorCount { get; set; }

        public static string SoftwareProductVersion { get; set; }

        public static string SoftwareBuildNumber { get; set; }

        public static bool IsBetaSoftware { get; set; }

        public static string SoftwareMajorVersion { get; set; }

        public static string SoftwareMinorVersion { get; set; }
        public static string FullSoftwareVersionName { get; set; }

        public static bool IsDisconnectedState { get; set; }
    }
}
