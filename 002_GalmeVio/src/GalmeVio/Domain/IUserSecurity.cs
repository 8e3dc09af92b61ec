/*
 * Declares the permission and preference set for a user. Most members are boolean gates for
 * viewing, updating, creating or closing assets, work orders, problems, stock, products, suppliers
 * and other areas. Others fix numeric precision, logging level and defaults for stock issue and
 * return: date prompts and auto-fill, default source and destination entities, entity modes and
 * search matching options.
 */
using GalmeVio;

namespace GalmeVio.Domain
{
    public interface IUserSecurity
    {
        /// <summary>
        /// The IsAllowChange flags gate editing specific asset fields, separate from the broader
        /// IsAllowed view and update flags below.
        /// </summary>
        bool IsAllowChangeAssetProduct { get; set; }
        bool IsAllowChangeAssetType { get; set; }
        bool IsAllowChangeCostCentre { get; set; }
        bool IsAllowChangeLocation { get; set; }
        bool IsAllowChangePerson { get; set; }
        bool IsAllowCloseWorkOrder { get; set; }
        bool IsAllowedAssets { get; set; }
        bool IsAllowPelleRelAssetsTab { get; set; }
        bool IsAllowedCostCentres { get; set; }
        bool IsAllowedLocations { get; set; }
        bool IsAllowedPeople { get; set; }
        bool IsAllowedUpdateAssets { get; set; }
        bool IsAllowedUpdateWorkOrders { get; set; }
        bool IsAllowedWorkOrders { get; set; }
        /// <summary>
        /// Identifies the asset status code treated as disposed.
        /// </summary>
        string DisposedAssetStatusCode { get; set; }
        string UserCode { get; set; }
        string UserName { get; set; }
        bool IsAllowedUpdateProblems { get; set; }
        bool IsAllowedAssetsCreate { get; set; }
        bool IsAllowedIssue { get; set; }
        bool IsAllowedReturn { get; set; }
        bool IsAllowedMiniData { get; set; }
        bool IsAllowedProblems { get; set; }
        bool IsAllowedClosedProblems { get; set; }
        bool IsAllowedUpdateClosedProblems { get; set; }
        bool IsAllowedProduct { get; set; }
        bool IsAllowedSupplier { get; set; }
        bool IsRfidAvailable { get; set; }
        bool IsAllowedStock { get; set; }
        bool IsAllowUpdateCloseWorkOrder { get; set; }
        bool IsAllowOffline { get; set; }
        bool IsFordClient { get; set; }
        string HcDbType  { get; set; }
        /// <summary>
        /// Decimal and currency precision are separate ints, so quantities and money can be shown
        /// to different numbers of places.
        /// </summary>
        int DecimalPrecision { get; set; }
        int CurrencyPrecision { get; set; }
        int PellerelPhoneLogLevel { get; set; }
        /// <summary>
        /// Governs whether transfer quantities use integers.
        /// </summary>
        bool IsUseIntegersForTransfer { get; set; }
        bool IsSelectApproverWhenIssuingStock { get; set; }
        bool IsManualAuditAllowed { get; set; }
        string AssetMaintFaultBarcode { get; set; }
        string MaintConditionCodeForFaulty { get; set; }
        /// <summary>
        /// Issue and return each have a prompt flag and an auto-fill flag for their dates.
        /// </summary>
        bool IsRequireIssueDatePrompt { get; set; }
        bool IsRequireIssueDateAutoFill { get; set; }
        bool IsRequireReturnDatePrompt { get; set; }
        bool IsRequireReturnDateAutoFill { get; set; }
        /// <summary>
        /// The return-date auto-fill offset is counted in days.
        /// </summary>
        int ReturnDateAutoFillIntervalInDays { get; set; }
        bool IsSerialNumberRequired { get; set; }
        /// <summary>
        /// Default source and destination are each given as area, cost centre, location and person
        /// codes, with further asset, problem and work order defaults further down.
        /// </summary>
        string DefaultSourceArea { get; set; }
        string DefaultSourceCostCentre { get; set; }
        string DefaultSourceLocation { get; set; }
        string DefaultSourcePerson { get; set; }
        string DefaultDestinationArea { get; set; }
        string DefaultDestinationCostCentre { get; set; }
        string DefaultDestinationLocation { get; set; }
        string DefaultDestinationPerson { get; set; }
        /// <summary>
        /// Issue and return entity modes are strings, not enums, so valid values are not checked by
        /// the type.
        /// </summary>
        string IssueEntityMode { get; set; }
        string ReturnEntityMode { get; set; }
        /// <summary>
        /// These flags choose whether searches also match on RFIDs or serial numbers.
        /// </summary>
        bool IsMatchRfiDsWhenSearching { get; set; }
        bool IsMatchSerialNumberWhenSearching { get; set; }
        string DefaultSourceAsset { get; set; }
        string DefaultSourceProblem { get; set; }
        string DefaultSourceWorkOrder { get; set; }
        string DefaultDestinationAsset { get; set; }
        string DefaultDestinationProblem { get; set; }
        /// <summary>
        /// Governs whether moving an asset also moves its child assets.
        /// </summary>
        bool IsMoveChildAssets { get; set; }

    }
}
