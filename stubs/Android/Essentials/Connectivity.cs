// Stand-in for Xamarin.Essentials Connectivity, FileSystem, MainThread, Vibration and Platform of the phone.
using System;

namespace Xamarin.Essentials
{
    public enum NetworkAccess { Internet = 4 }

    public static class Connectivity
    {
        /// <summary>The phone's network access: Internet unless the host takes the connection away.</summary>
        public static NetworkAccess NetworkAccess { get; set; } = NetworkAccess.Internet;
    }

    public static class FileSystem
    {
        /// <summary>The app's private files folder (the same as Context.FilesDir).</summary>
        public static string AppDataDirectory => global::Android.App.Application.DeviceFolder("files");

        /// <summary>The app's cache folder (the same as Context.CacheDir).</summary>
        public static string CacheDirectory => global::Android.App.Application.DeviceFolder("cache");
    }

    public static class MainThread
    {
        public static bool IsMainThread => global::Android.App.UiThread.IsCurrent;

        /// <summary>Runs the action now when on the UI thread, else queues it to the UI thread.</summary>
        public static void BeginInvokeOnMainThread(Action action)
        {
            if (IsMainThread)
                action();
            else
                global::Android.App.UiThread.Post(action);
        }
    }

    public static class Vibration
    {
        /// <summary>The phone vibrates; nothing to do here.</summary>
        public static void Vibrate(double duration)
        {
        }
    }

    public static class Platform
    {
        /// <summary>Permissions are granted on this phone; nothing waits for an answer.</summary>
        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, global::Android.Content.PM.Permission[] grantResults)
        {
        }
    }
}
