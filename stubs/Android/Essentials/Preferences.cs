// Stand-in for Xamarin.Essentials.Preferences and SecureStorage: values kept in JSON files in the device folder.
using System;
using System.Globalization;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    /// <summary>The app's preferences (string, bool, int, long, double and DateTime values).</summary>
    public static class Preferences
    {
        private static readonly DeviceStore s_Store = new DeviceStore("preferences");

        public static string Get(string key, string defaultValue) => s_Store.Get(key) ?? defaultValue;
        public static bool Get(string key, bool defaultValue) => Read(key, defaultValue);
        public static int Get(string key, int defaultValue) => Read(key, defaultValue);

        /// <summary>Sets a string; null removes the key.</summary>
        public static void Set(string key, string value)
        {
            if (value == null)
                s_Store.Remove(key);
            else
                s_Store.Set(key, value);
        }
        public static void Set(string key, bool value) => s_Store.Set(key, value.ToString(CultureInfo.InvariantCulture));
        public static void Set(string key, int value) => s_Store.Set(key, value.ToString(CultureInfo.InvariantCulture));

        private static T Read<T>(string _Key, T _Default) where T : IParsable<T>
        {
            string raw = s_Store.Get(_Key);
            return raw != null && T.TryParse(raw, CultureInfo.InvariantCulture, out var value) ? value : _Default;
        }
    }

    /// <summary>The app's secure key-value storage.</summary>
    public static class SecureStorage
    {
        private static readonly DeviceStore s_Store = new DeviceStore("secure_storage");

        public static Task<string> GetAsync(string key) => Task.FromResult(s_Store.Get(key));

        /// <summary>
        /// A null value goes on to the store here, where Xamarin.Essentials throws
        /// ArgumentNullException.
        /// </summary>
        public static Task SetAsync(string key, string value)
        {
            s_Store.Set(key, value);
            return Task.CompletedTask;
        }

        public static bool Remove(string key) => s_Store.Remove(key);

        public static void RemoveAll() => s_Store.Clear();
    }
}
