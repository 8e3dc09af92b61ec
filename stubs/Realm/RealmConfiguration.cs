// Replacement of the Realm database: the configuration naming a database file and its schema version.
using System;
using System.IO;

namespace Realms
{
    public abstract class RealmConfigurationBase
    {
        protected RealmConfigurationBase(string _OptionalPath)
        {
            string folder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            if (string.IsNullOrEmpty(_OptionalPath))
                DatabasePath = Path.Combine(folder, "default.realm");
            else
                DatabasePath = Path.IsPathRooted(_OptionalPath) ? _OptionalPath : Path.Combine(folder, _OptionalPath);
        }

        /// <summary>Full path of the database; every Realm opened with the same path shares one store.</summary>
        public string DatabasePath { get; }

        public ulong SchemaVersion { get; set; }
    }

    public class RealmConfiguration : RealmConfigurationBase
    {
        public RealmConfiguration(string optionalPath = null) : base(optionalPath) { }
    }
}
