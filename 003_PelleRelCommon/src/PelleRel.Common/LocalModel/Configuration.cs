using System.IO;
using Realms;
using Xamarin.Essentials;

namespace PelleRel.Common.LocalModel
{
    /// <summary>
    /// The app's local database: one Realm file in the app data folder.
    /// </summary>
    public static class Configuration
    {
        /// <summary>
        /// File name of the app's Realm database
        /// </summary>
        public const string c_DatabaseFileName = "hc.mobile.pellerel.realm";

        /// <summary>
        /// Version of the database schema
        /// </summary>
        public const ulong c_SchemaVersion = 1;

        /// <summary>
        /// Gets the configuration of the app's Realm database
        /// </summary>
        public static RealmConfiguration GetRealmConfiguration()
        {
            return new RealmConfiguration(Path.Combine(FileSystem.AppDataDirectory, c_DatabaseFileName))
            {
                SchemaVersion = c_SchemaVersion
            };
        }
    }
}
