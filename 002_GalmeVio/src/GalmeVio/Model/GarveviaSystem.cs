using static GalmeVio.G;
using GalmeVio.Domain;

namespace GalmeVio.Model
{
    /// <summary>
    /// Results for SearchManager.GetGarveviaSystem.
    /// </summary>
    public class GarveviaSystem : IGarveviaSystem
    {
        /// <summary>
        /// The back-end database type.
        /// </summary>
        public OdbcSqlDatabaseType DatabaseType { get; set; }

        /// <summary>
        /// (S_DatabaseDescription) The database configuration name.
        /// </summary>
        public string DatabaseName { get; set; }

        /// <summary>
        /// (S_DatabaseVersion) The database version, 4.0.0.0 etc.
        /// </summary>
        public string GarveviaDatabaseVersion { get; set; }
        
        /// <summary>
        /// Database version number (4000, 4010, 4011, 4012 etc).
        /// </summary>
        public int DatabaseVersion { get; set; }
        
        /// <summary>
        /// (S_DatabaseRelease) The database version, A, B etc.
        /// </summary>
        public string FullDatabaseVersion { get; set; }

        /// <summary>
        /// (S_DefaultPriority) The default Work Order priority.
        /// </summary>
        public string DefaultPriority { get; set; }

        /// <summary>
        /// (S_DefHDActionGroupID) The default helpdesk action group.
        /// </summary>
        public string DefHDActionGroupId { get; set; }

        /// <summary>
        /// (S_OtherCurrencyPrompt) The "other" currency prompt.
        /// </summary>
        public string OtherCurrencyPrompt { get; set; }

        /// <summary>
        /// (Y_IsGoogleMapsEnabled) Have Google Maps been enabled?
        /// </summary>
        public bool IsGoogleMapsEnabled { get; set; }
    }
}
