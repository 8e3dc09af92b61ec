using System;
using BRARENEX.MobileBase;
using Xamarin.Essentials;

namespace PelleRel.Common.Settings
{
    /// <summary>
    /// The app's settings, kept in the OS preferences (the keys of the Settings screen where it shows them).
    /// </summary>
    public class AppSettings : AppCommonSettings
    {
        #region Singleton
        /// <summary>
        /// Gets the app's settings
        /// </summary>
        public static AppSettings Instance { get; } = new AppSettings();
        #endregion

        #region Constants
        /// <summary>
        /// Address of the demo server offered when no server has been set; it names no reachable host.
        /// </summary>
        public const string DemoUrl = "https://demo.invalid/";
        public const string DemoUsername = "demo";
        public const string DemoPassword = "demo";

        /// <summary>
        /// How barcodes and RFID tags are compared
        /// </summary>
        public const StringComparison BarcodeStringComparison = StringComparison.OrdinalIgnoreCase;
        public const StringComparison RfidStringComparison = StringComparison.OrdinalIgnoreCase;

        /// <summary>
        /// Number of server requests run at the same time during a sync
        /// </summary>
        public const int ConcurrencyLevel = 4;

        /// <summary>
        /// Compression level (0-9) of the zip files the app writes
        /// </summary>
        public const int CompressionLevel = 6;

        public const string c_HostKey = "host";
        public const string c_TimeoutKey = "timeout";
        public const string c_CameraQualityKey = "camera_quality";
        public const string c_UnauditedPeriodKey = "unaudited_period";
        public const string c_AssetCaptureKey = "asset_capture";
        public const string c_DisconnectedSyncKey = "disconnected_sync";
        public const string c_ServerBuildNumberKey = "server_build_number";
        public const string c_AutoSyncIntervalKey = "auto_sync_interval";
        public const string c_UseLiveConnectionKey = "use_live_connection";
        public const string c_LastKnownServerVersionKey = "last_known_server_version";

        public const int c_MinimumAutoSyncInterval = 3;
        public const int c_DefaultSettingAutoSyncInterval = 0;
        public const bool c_DefaultSettingUseLiveConnection = true;
        public const bool c_DefaultSettingDisconnectedSync = false;
        public const bool c_DefaultSettingAssetCapture = false;
        public const int c_DefaultConnectionTimeout = 30;
        public const int c_DefaultSettingUnauditedPeriod = 1440;
        public const string c_DefaultSettingCameraQuality = "quality_medium";
        #endregion

        #region Settings
        /// <summary>
        /// Gets or sets the address of the Garvevia server
        /// </summary>
        public string Host
        {
            get => Preferences.Get(c_HostKey, DemoUrl);
            set => Preferences.Set(c_HostKey, value);
        }

        /// <summary>
        /// Gets or sets the time (minutes) after which the user must sign in again
        /// </summary>
        public int Timeout
        {
            get => Preferences.Get(c_TimeoutKey, c_DefaultConnectionTimeout);
            set => Preferences.Set(c_TimeoutKey, value);
        }

        /// <summary>
        /// Gets or sets the build number of the server the app last connected to (0 = unknown)
        /// </summary>
        public int ServerBuildNumber
        {
            get => Preferences.Get(c_ServerBuildNumberKey, 0);
            set => Preferences.Set(c_ServerBuildNumberKey, value);
        }

        /// <summary>
        /// Gets or sets the full version name of the server the app last connected to
        /// </summary>
        public string LastKnownServerVersion
        {
            get => Preferences.Get(c_LastKnownServerVersionKey, string.Empty);
            set => Preferences.Set(c_LastKnownServerVersionKey, value);
        }

        /// <summary>
        /// Gets or sets the auto sync interval in minutes (0 = manual sync)
        /// </summary>
        public int AutoSyncInterval
        {
            get => Preferences.Get(c_AutoSyncIntervalKey, c_DefaultSettingAutoSyncInterval);
            set => Preferences.Set(c_AutoSyncIntervalKey, value);
        }

        /// <summary>
        /// Gets a flag telling if the app syncs at an interval
        /// </summary>
        public static bool IsAutoSync => Instance.AutoSyncInterval > 0;

        /// <summary>
        /// Gets or sets a flag telling if updates go to the server at once (live) or wait for a sync
        /// </summary>
        public bool UseLiveConnection
        {
            get => Preferences.Get(c_UseLiveConnectionKey, c_DefaultSettingUseLiveConnection);
            set => Preferences.Set(c_UseLiveConnectionKey, value);
        }

        /// <summary>
        /// Gets or sets a flag telling if the app may sync through a file when there is no network
        /// </summary>
        public bool IsDisconnectedSync
        {
            get => Preferences.Get(c_DisconnectedSyncKey, c_DefaultSettingDisconnectedSync);
            set => Preferences.Set(c_DisconnectedSyncKey, value);
        }

        /// <summary>
        /// Gets or sets a flag telling if new assets are captured one after the other (bulk capture)
        /// </summary>
        public bool AssetCapture
        {
            get => Preferences.Get(c_AssetCaptureKey, c_DefaultSettingAssetCapture);
            set => Preferences.Set(c_AssetCaptureKey, value);
        }

        /// <summary>
        /// Gets or sets the period (minutes) after which an asset counts as not audited
        /// </summary>
        public int UnauditedPeriod
        {
            get => Preferences.Get(c_UnauditedPeriodKey, c_DefaultSettingUnauditedPeriod);
            set => Preferences.Set(c_UnauditedPeriodKey, value);
        }

        /// <summary>
        /// Gets or sets the photo quality (quality_low, quality_medium, quality_high)
        /// </summary>
        public string CameraQuality
        {
            get => Preferences.Get(c_CameraQualityKey, c_DefaultSettingCameraQuality);
            set => Preferences.Set(c_CameraQualityKey, value);
        }
        #endregion
    }
}
