/*
 * Holds one user's settings as plain properties and has no behaviour of its own. The properties
 * cover per-area access values, login details, user identity, admin and export flags, database
 * type, work group and role codes, and display settings such as the date mask and UI culture.
 * Nothing is validated or derived here; whatever fills the object sets every value.
 */
using G = GalmeVio.G;
using GalmeVio.Domain;

namespace GalmeVio.Model
{
    public class HcUserSettings : IUserSettings
    {
        public string AccessWorkOrders { get; set; }
        public string AccessProblems { get; set; }
        public string AccessSuppliers { get; set; }
        public string AccessProducts { get; set; }
        public string AccessAssets { get; set; }
        public string AccessAssetTypes { get; set; }
        public string AccessCostCentres { get; set; }
        public string AccessLocations { get; set; }
        public string AccessPeople { get; set; }
        public string LoginId { get; set; }
        public string LoginPwd { get; set; }
        public string UserCode { get; set; }
        public string UserName { get; set; }
        /// <summary>
        /// Until they are assigned, the bool properties are false, the strings are null and dbType
        /// holds its enum's default value.
        /// </summary>
        public bool IsDomainControlEnabled { get; set; }
        public bool Export { get; set; }
        public G.OdbcSqlDatabaseType dbType { get; set; }

        public string DefaultDepreciationSetCode { get; set; }


        public bool IsAdminUser { get; set; }

        public string WorkGroupCode { get; set; }
        public string RoleCode {get; set;}

        public bool Reports { get; set; }
        public string AccessStock { get;set;}


        public string Administration { get; set; }

        public string Financial { get; set; }

        public string IssueMode { get; set; }
        public string ReturnMode { get; set; }
        public string DateMask { get; set; }
        public string UiCultureName { get; set; }
    }
    
}
