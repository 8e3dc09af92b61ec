namespace GalmeVio.Domain
{
    /// <summary>
    /// Every member is get-only, so callers read these system values but cannot change them.
    /// </summary>
    public interface IGarveviaSystem
    {
        string DatabaseName { get; }

        /// <summary>
        /// Which database server is using the Garvevia System.
        /// </summary>
        G.OdbcSqlDatabaseType DatabaseType { get; }

        /// <summary>
        /// Return Database version in the format '#.#.#' eg 5.0.0
        /// </summary>
        string GarveviaDatabaseVersion { get; }

        /// <summary>
        /// An int, while GarveviaDatabaseVersion is a dotted string such as 5.0.0; nothing here
        /// maps one onto the other.
        /// </summary>
        int DatabaseVersion { get; }

        string FullDatabaseVersion { get; }

        /// <summary>
        /// Default priority code to use when a problem is logged, and no priority is supplied.
        /// </summary>
        string DefaultPriority { get; }

        string DefHDActionGroupId { get; }

        string OtherCurrencyPrompt { get; }

        bool IsGoogleMapsEnabled { get; }
    }
}
