// Stand-in for Xamarin.Essentials.VersionTracking: the versions and builds the app has been launched with, kept in the device's preferences.
using System.Collections.Generic;
using System.Linq;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Records the current version and build on first use in a process, and answers from the trail
    /// of every version and build this device has launched.
    /// </summary>
    public static class VersionTracking
    {
        private const string c_VersionsKey = "VersionTracking.Versions";
        private const string c_BuildsKey = "VersionTracking.Builds";

        private static readonly List<string> s_Versions;
        private static readonly List<string> s_Builds;

        static VersionTracking()
        {
            var store = new DeviceStore("versiontracking");
            s_Versions = Trail(store.Get(c_VersionsKey));
            s_Builds = Trail(store.Get(c_BuildsKey));

            IsFirstLaunchForCurrentVersion = !s_Versions.Contains(CurrentVersion);
            if (IsFirstLaunchForCurrentVersion)
            {
                s_Versions.Add(CurrentVersion);
                store.Set(c_VersionsKey, string.Join("|", s_Versions));
            }

            IsFirstLaunchForCurrentBuild = !s_Builds.Contains(AppInfo.BuildString);
            if (IsFirstLaunchForCurrentBuild)
            {
                s_Builds.Add(AppInfo.BuildString);
                store.Set(c_BuildsKey, string.Join("|", s_Builds));
            }
        }

        private static List<string> Trail(string _Joined) =>
            string.IsNullOrEmpty(_Joined) ? new List<string>() : _Joined.Split('|').ToList();

        private static string Previous(List<string> _Trail) => _Trail.Count >= 2 ? _Trail[_Trail.Count - 2] : null;

        public static bool IsFirstLaunchForCurrentVersion { get; }
        public static bool IsFirstLaunchForCurrentBuild { get; }
        public static string CurrentVersion => AppInfo.VersionString;
        public static string PreviousVersion => Previous(s_Versions);
        public static string PreviousBuild => Previous(s_Builds);
        public static string FirstInstalledVersion => s_Versions.FirstOrDefault();
        public static string FirstInstalledBuild => s_Builds.FirstOrDefault();
        public static IEnumerable<string> VersionHistory => s_Versions.ToArray();
    }
}
