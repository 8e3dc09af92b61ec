/*
 * Plain settable snapshot of a user's permission flags, identity strings and numeric settings such
 * as page sizes, client timeout, log level and precisions, implementing IUserSecurity. The copy
 * constructor reads every property declared here from another IUserSecurity. All of them are
 * bools, ints or strings, so the copy does not change when the source changes later.
 * ApplicationState.UserSecurity holds an instance of this type for the rest of the app to read.
 */
using PelleRel.Common.Interfaces;


namespace PelleRel.Common
{
    /// <summary>
    /// The parameterless constructor leaves every flag false, every number zero and every string
    /// null until the setters fill them in.
    /// </summary>
    public class StaticUserSecurity : IUserSecurity
    {
        public bool IsAllowChangeAssetProduct { get; set; }
        public bool IsAllowedSupplier { get; set; }
        public bool IsAllowedProduct { get; set; }
        public bool IsAllowedUpdateClosedProblems { get; set; }
        public bool IsAllowedUpdateClosedWorkOrders { get; set; }
        public bool IsAllowCloseProblems { get; set; }
        public bool IsAllowedProblems { get; set; }
        public bool IsAllowedMiniData { get; set; }
        public bool IsAllowedReturn { get; set; }
        public bool IsAllowedIssue { get; set; }
        public bool IsAllowedAssetsCreate { get; set; }
        public bool IsAllowedUpdateProblems { get; set; }
        public string UserName { get; set; }
        public string UserCode { get; set; }
        public string UserID { get; set; }
        public bool IsRfidAvailable { get; set; }
        /// <summary>
        /// The only string setting besides the three identity fields; it is carried as given, with
        /// no check on its content.
        /// </summary>
        public string DisposedAssetStatusCode { get; set; }
        public bool IsAllowedUpdateWorkOrders { get; set; }
        public bool IsAllowedUpdateAssets { get; set; }
        public bool IsAllowedPeople { get; set; }
        public bool IsAllowedLocations { get; set; }
        public bool IsAllowedCostCentres { get; set; }
        public bool IsAllowPelleRelAssetsTab { get; set; }
        public bool IsAllowedAssets { get; set; }
        public bool IsAllowCloseWorkOrder { get; set; }
        public bool IsAllowChangePerson { get; set; }
        public bool IsAllowChangeLocation { get; set; }
        public bool IsAllowChangeCostCentre { get; set; }
        public bool IsAllowChangeAssetType { get; set; }
        public bool IsAllowedWorkOrders { get; set; }
        public bool IsAllowedStock { get; set; }
        public bool IsAllowOffline { get; set; }
        public bool IsFordClient { get; set; }
        public bool IsUseIntegersForStockTransfer { get; set; }
        public bool IsApproverMandatory { get; set; }
        public bool IsManualAuditAllowed { get; set; }
        /// <summary>
        /// Page sizes for each kind of list; nothing here checks that they are positive, so a value
        /// left unset stays at zero.
        /// </summary>
        public int PageSizeAssets { get; set; }
        public int PageSizeProblems { get; set; }
        public int PageSizeWorkOrders { get; set; }
        public int PageSizeStock { get; set; }
        public int PageSizeFolders { get; set; }
        public int PageSizeFolderLeaves { get; set; }
        /// <summary>
        /// No unit or range is enforced here; the value is only stored.
        /// </summary>
        public int ClientTimeout { get; set; }
        public int CurrencyPrecision { get; set; }
        public int LogLevel { get; set; }
        public int DecimalPrecision { get; set; }

        // constructors

        public StaticUserSecurity() { }

        /// <summary>
        /// Copies the source property by property, so the source must not be null: the first read
        /// would throw a NullReferenceException. Each target is an independent auto-property, so
        /// the order of the assignments has no effect. A property added to this class has to be
        /// added here too, or copies will silently leave it at its default.
        /// </summary>
        public StaticUserSecurity(IUserSecurity _UserSecurity)
        {
            // Identity strings are copied by reference, but strings are immutable, so later
            // changes to the source do not reach this copy.
            UserID = _UserSecurity.UserID;
            UserCode = _UserSecurity.UserCode;
            UserName = _UserSecurity.UserName;
            IsAllowedSupplier = _UserSecurity.IsAllowedSupplier;
            IsAllowedProduct = _UserSecurity.IsAllowedProduct;
            IsAllowedUpdateClosedProblems = _UserSecurity.IsAllowedUpdateClosedProblems;
            IsAllowedUpdateClosedWorkOrders = _UserSecurity.IsAllowedUpdateClosedWorkOrders;
            IsAllowCloseProblems = _UserSecurity.IsAllowCloseProblems;
            IsAllowedProblems = _UserSecurity.IsAllowedProblems;
            IsAllowedMiniData = _UserSecurity.IsAllowedMiniData;
            IsAllowedReturn = _UserSecurity.IsAllowedReturn;
            IsAllowedIssue = _UserSecurity.IsAllowedIssue;
            IsAllowedAssetsCreate = _UserSecurity.IsAllowedAssetsCreate;
            IsAllowedUpdateProblems = _UserSecurity.IsAllowedUpdateProblems;
            DisposedAssetStatusCode = _UserSecurity.DisposedAssetStatusCode;
            IsAllowedWorkOrders = _UserSecurity.IsAllowedWorkOrders;
            IsAllowedUpdateWorkOrders = _UserSecurity.IsAllowedUpdateWorkOrders;
            IsAllowedUpdateAssets = _UserSecurity.IsAllowedUpdateAssets;
            IsAllowedPeople = _UserSecurity.IsAllowedPeople;
            IsAllowedLocations = _UserSecurity.IsAllowedLocations;
            IsAllowedCostCentres = _UserSecurity.IsAllowedCostCentres;
            IsAllowPelleRelAssetsTab = _UserSecurity.IsAllowPelleRelAssetsTab;
            IsAllowedAssets = _UserSecurity.IsAllowedAssets;
            IsAllowCloseWorkOrder = _UserSecurity.IsAllowCloseWorkOrder;
            IsAllowChangePerson = _UserSecurity.IsAllowChangePerson;
            IsAllowChangeLocation = _UserSecurity.IsAllowChangeLocation;
            IsAllowChangeCostCentre = _UserSecurity.IsAllowChangeCostCentre;
            IsAllowChangeAssetType = _UserSecurity.IsAllowChangeAssetType;
            IsAllowChangeAssetProduct = _UserSecurity.IsAllowChangeAssetProduct;
            IsUseIntegersForStockTransfer = _UserSecurity.IsUseIntegersForStockTransfer;
            IsApproverMandatory = _UserSecurity.IsApproverMandatory;
            IsManualAuditAllowed = _UserSecurity.IsManualAuditAllowed;
            IsRfidAvailable = _UserSecurity.IsRfidAvailable;
            IsAllowedStock = _UserSecurity.IsAllowedStock;
            IsAllowOffline = _UserSecurity.IsAllowOffline;
            IsFordClient = _UserSecurity.IsFordClient;
            // Numeric settings are copied as they are, with no range check or conversion.
            PageSizeAssets = _UserSecurity.PageSizeAssets;
            PageSizeProblems = _UserSecurity.PageSizeProblems;
            PageSizeWorkOrders = _UserSecurity.PageSizeWorkOrders;
            PageSizeStock = _UserSecurity.PageSizeStock;
            PageSizeFolders = _UserSecurity.PageSizeFolders;
            PageSizeFolderLeaves = _UserSecurity.PageSizeFolderLeaves;
            ClientTimeout = _UserSecurity.ClientTimeout;
            DecimalPrecision = _UserSecurity.DecimalPrecision;
            CurrencyPrecision = _UserSecurity.CurrencyPrecision;
            LogLevel = _UserSecurity.LogLevel;
        }
    }
}
