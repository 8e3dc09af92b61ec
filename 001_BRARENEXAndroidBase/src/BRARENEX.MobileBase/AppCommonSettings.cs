/*
 * Reads and writes app-wide user settings through Xamarin.Essentials Preferences, which keeps
 * simple key-value pairs in the platform's preference store. Each getter reads the store on every
 * access and falls back to a built-in default when the key has never been written. Each setter
 * writes straight through, so there is no in-memory copy to refresh. The key and value constants
 * are public so other code can use the same keys and compare the listener settings against the
 * known choices.
 */
namespace BRARENEX.MobileBase
{
    /// <summary>
    /// Storing preferance data in OS using Xamarin.Essentials.
    /// </summary>
    public class AppCommonSettings
    {
        /// <summary>
        /// Saved values are looked up by this exact text; changing a key makes earlier saved values
        /// unreachable, and the getter then returns the default.
        /// </summary>
        public const string c_ScanningToneKey = "tone_sound_on";

        private const bool c_DefaultSettingScanningTone = true;

        public virtual bool IsScanningToneOn
        {
            get => Xamarin.Essentials.Preferences.Get(c_ScanningToneKey, defaultValue: c_DefaultSettingScanningTone);
            set => Xamarin.Essentials.Preferences.Set(c_ScanningToneKey, value);
        }

        public const string c_SettingRfidClearListOnTriggerPressKey = "rfid_clear_list_on_trigger_press";

        private const bool c_DefaultSettingRfidClearListOnTriggerPress = true;

        public const string c_ScannerListenerKey = "scanner_listener";
        public const string c_ScannerListener_None = "scannerListener_none";
        public const string c_ScannerListener_Honeywell = "scannerListener_honeywell";
        public const string c_ScannerListener_Zebra = "scannerListener_zebra";

        /// <summary>
        /// Stored as a free string and not checked on set, so callers compare it against the
        /// c_ScannerListener_ constants; a key that was never written reads as
        /// c_ScannerListener_None.
        /// </summary>
        public virtual string ScannerListener
        {
            get => Xamarin.Essentials.Preferences.Get(c_ScannerListenerKey, defaultValue: c_ScannerListener_None);
            set => Xamarin.Essentials.Preferences.Set(c_ScannerListenerKey, value);
        }

        public const string c_RfidListenerKey = "rfid_listener";
        public const string c_RfidListener_None = "rfidListener_none";
        public const string c_RfidListener_HID = "rfidListener_hid";
        public const string c_RfidListener_Zebra = "rfidListener_zebra";
        public const string c_RfidListener_Nordic = "rfidListener_nordic";

        /// <summary>
        /// Works the same way as ScannerListener, with c_RfidListener_None returned until a value
        /// is written.
        /// </summary>
        public virtual string RfidListener
        {
            get => Xamarin.Essentials.Preferences.Get(c_RfidListenerKey, defaultValue: c_RfidListener_None);
            set => Xamarin.Essentials.Preferences.Set(c_RfidListenerKey, value);
        }

        public virtual bool RfidClearOnTriggerPress
        {
            get => Xamarin.Essentials.Preferences.Get(c_SettingRfidClearListOnTriggerPressKey, defaultValue: c_DefaultSettingRfidClearListOnTriggerPress);
            set => Xamarin.Essentials.Preferences.Set(c_SettingRfidClearListOnTriggerPressKey, value);
        }

    }
}
