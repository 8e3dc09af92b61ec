/*
 * Declares a user's login and access profile: string access levels per area, credentials,
 * identity, database type, admin, role and work group codes, issue and return modes, date mask and
 * UI culture.
 */
using GalmeVio;

namespace GalmeVio.Domain
{
    public interface IUserSettings
    {
        /// <summary>
        /// Access to each area is held as a string rather than a boolean, unlike Export and Reports
        /// below.
        /// </summary>
        string AccessWorkOrders { get; set; }
        string AccessProblems { get; set; }
        string AccessSuppliers { get; set; }
        string AccessProducts { get; set; }
        string AccessAssets { get; set; }
        string AccessAssetTypes { get; set; }
        string AccessCostCentres { get; set; }
        string AccessLocations { get; set; }
        string AccessPeople { get; set; }
        string LoginId { get; set; }
        string LoginPwd { get; set; }
        string UserCode { get; set; }
        string UserName { get; set; }
        bool IsDomainControlEnabled { get; set; }
        bool Export { get; set; }
        /// <summary>
        /// Database type uses the G.OdbcSqlDatabaseType enumeration.
        /// </summary>
        G.OdbcSqlDatabaseType dbType { get; set; }
        string DefaultDepreciationSetCode { get; set; }
        bool IsAdminUser { get; set; }
        string WorkGroupCode { get; set; }
        string RoleCode { get; set; }
        bool Reports { get; set; }
        string AccessStock { get; set; }
        string Administration { get; set; }
        string Financial { get; set; }
        string IssueMode { get; set; }
        string ReturnMode { get; set; }
        /// <summary>
        /// Holds the date format mask and the UI culture name for display.
        /// </summary>
        string DateMask { get; set; }
        string UiCultureName { get; set; }        
    }
}
