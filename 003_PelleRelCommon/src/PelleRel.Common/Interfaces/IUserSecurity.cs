namespace PelleRel.Common.Interfaces;

/// <summary>
/// Interface for the user security object
/// </summary>
public interface IUserSecurity
{
    /// <summary>
    /// Gets or sets the is allow change product
    /// </summary>
    bool IsAllowChangeAssetProduct { get; set; }

    /// <summary>
    /// Gets or sets the is allowed supplier
    /// </summary>
    bool IsAllowedSupplier { get; set; }

    /// <summary>
    /// Gets or sets the is allowed product
    /// </summary>
    bool IsAllowedProduct { get; set; }

    /// <summary>
    /// Gets or sets the is allowed update closed problems
    /// </summary>
    bool IsAllowedUpdateClosedProblems { get; set; }

    /// <summary>
    /// Gets or sets the is allow update closed work orders
    /// </summary>
    bool IsAllowedUpdateClosedWorkOrders { get; set; }

    /// <summary>
    /// Gets or sets the is allow close problems
    /// </summary>
    bool IsAllowCloseProblems { get; set; }

    /// <summary>
    /// Gets or sets the is allowed problems
    /// </summary>
    bool IsAllowedProblems { get; set; }

    /// <summary>
    /// Gets or sets the is allowed mini data
    /// </summary>
    bool IsAllowedMiniData { get; set; }

    /// <summary>
    /// Gets or sets the is allowed return
    /// </summary>
    bool IsAllowedReturn { get; set; }

    /// <summary>
    /// Gets or sets the is allowed issue
    /// </summary>
    bool IsAllowedIssue { get; set; }

    /// <summary>
    /// Gets or sets the is allowed assets create
    /// </summary>
    bool IsAllowedAssetsCreate { get; set; }

    /// <summary>
    /// Gets or sets the is allowed update problems
    /// </summary>
    bool IsAllowedUpdateProblems { get; set; }

    /// <summary>
    /// Gets or sets the user name
    /// </summary>
    string UserName { get; set; }

    /// <summary>
    /// Gets or sets the user code
    /// </summary>
    string UserCode { get; set; }

    /// <summary>
    /// Gets or sets the user ID
    /// </summary>
    string UserID { get; set; } //PelleRelUser Id

    /// <summary>
    /// Gets or sets the is rfid available
    /// </summary>
    bool IsRfidAvailable { get; set; }

    /// <summary>
    /// Gets or sets the disposed asset status code
    /// </summary>
    string DisposedAssetStatusCode { get; set; }

    /// <summary>
    /// Gets or sets the is allowed update work orders
    /// </summary>
    bool IsAllowedUpdateWorkOrders { get; set; }

    /// <summary>
    /// Gets or sets the is allowed update assets
    /// </summary>
    bool IsAllowedUpdateAssets { get; set; }

    /// <summary>
    /// Gets or sets the is allowed people
    /// </summary>
    bool IsAllowedPeople { get; set; }

    /// <summary>
    /// Gets or sets the is allowed locations
    /// </summary>
    bool IsAllowedLocations { get; set; }

    /// <summary>
    /// Gets or sets the is allowed cost centres
    /// </summary>
    bool IsAllowedCostCentres { get; set; }

    /// <summary>
    /// Gets or sets the is allow pellerel assets tab
    /// </summary>
    bool IsAllowPelleRelAssetsTab { get; set; }

    /// <summary>
    /// Gets or sets the is allowed assets
    /// </summary>
    bool IsAllowedAssets { get; set; }

    /// <summary>
    /// Gets or sets the is allow close work order
    /// </summary>
    bool IsAllowCloseWorkOrder { get; set; }

    /// <summary>
    /// Gets or sets the is allow change person
    /// </summary>
    bool IsAllowChangePerson { get; set; }

    /// <summary>
    /// Gets or sets the is allow change location
    /// </summary>
    bool IsAllowChangeLocation { get; set; }

    /// <summary>
    /// Gets or sets the is allow change cost centre
    /// </summary>
    bool IsAllowChangeCostCentre { get; set; }

    /// <summary>
    /// Gets or sets the is allow change asset type
    /// </summary>
    bool IsAllowChangeAssetType { get; set; }

    /// <summary>
    /// Gets or sets the is allowed work orders
    /// </summary>
    bool IsAllowedWorkOrders { get; set; }

    /// <summary>
    /// Gets or sets the is allowed stock
    /// </summary>
    bool IsAllowedStock { get; set; }

    /// <summary>
    /// Gets or sets the is allow offline
    /// </summary>
    bool IsAllowOffline { get; set; }

    /// <summary>
    /// Gets or sets the client specific flag
    /// </summary> 
    bool IsFordClient { get; set; }

    /// <summary>
    /// Gets or sets the is use integers for stock transfer
    /// </summary>
    bool IsUseIntegersForStockTransfer { get; set; }

    /// <summary>
    /// Gets or sets the is approver mandatory
    /// </summary>
    bool IsApproverMandatory { get; set; }

    /// <summary>
    /// Gets or sets the is manual audit allowed
    /// </summary>
    bool IsManualAuditAllowed { get; set; }

    /// <summary>
    /// Gets or sets the page size assets
    /// </summary>
    int PageSizeAssets { get; set; }

    /// <summary>
    /// Gets or sets the page size problems
    /// </summary>
    int PageSizeProblems { get; set; }

    /// <summary>
    /// Gets or sets the page size work orders
    /// </summary>
    int PageSizeWorkOrders { get; set; }

    /// <summary>
    /// Gets or sets the page size stock
    /// </summary>
    int PageSizeStock { get; set; }

    /// <summary>
    /// Gets or sets the page size folders
    /// </summary>
    int PageSizeFolders { get; set; }

    /// <summary>
    /// Gets or sets the page size folders leaves
    /// </summary>
    int PageSizeFolderLeaves { get; set; }

    /// <summary>
    /// Gets or sets the client timeout
    /// </summary>
    int ClientTimeout { get; set; }

    /// <summary>
    /// Gets or sets the decimal precision
    /// </summary>
    int DecimalPrecision { get; set; }

    /// <summary>
    /// Gets or sets the currency precision
    /// </summary>
    int CurrencyPrecision { get; set; }

    /// <summary>
    /// Gets or sets the log level.
    /// </summary>
    int LogLevel { get; set; }
}
