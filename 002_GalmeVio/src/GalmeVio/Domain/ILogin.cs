/*
 * Declares a login profile: user ID and password, the linked person, a start area, role and work
 * group, switches that hide folder trees or allow field changes, per-entity access strings, and
 * issue and return modes.
 */
namespace GalmeVio.Domain
{
    public interface ILogin
    {
        string UserId { get; set; }

        string Password { get; set; }

        string PersonCode { get; set; }

        string Person { get; set; }

        string StartFromAreaCode { get; set; }

        string Role { get; set; }

        string WorkGroup { get; set; }

        /// <summary>
        /// Five bools each hide one folder tree, and each is set independently of the others.
        /// </summary>
        bool HideFolderTreesAssetType { get; set; }

        bool HideFolderTreesCostCentre { get; set; }

        bool HideFolderTreesLocation { get; set; }

        bool HideFolderTreesPerson { get; set; }

        bool HideFolderTreesProblemType { get; set; }

        /// <summary>
        /// The interface sets no default for these permission bools; the implementation decides
        /// their starting values.
        /// </summary>
        bool CanChangeAssetClass { get; set; }

        bool CanChangeAssetCostCentre { get; set; }

        bool CanChangeAssetLocation { get; set; }

        bool CanChangeAssetPerson { get; set; }

        bool CanChangeAssetProduct { get; set; }

        bool CanChangeAssetSupplier { get; set; }

        bool CanChangeAssetType { get; set; }

        bool CanCloseProblem { get; set; }

        bool CanEditClosedWorkOrders { get; set; }

        /// <summary>
        /// Access levels are strings, one per entity kind, so this interface does not constrain
        /// their allowed values.
        /// </summary>
        string AssetsAccess { get; set; }

        string ProblemsAccess { get; set; }

        string WorkOrdersAccess { get; set; }

        string AssetTypesAccess { get; set; }

        string CostCentresAccess { get; set; }

        string LocationsAccess { get; set; }

        string PeopleAccess { get; set; }

        string ProductsAccess { get; set; }

        string StockAccess { get; set; }

        string SuppliersAccess { get; set; }

        /// <summary>
        /// ATTIBRANCH, ATTIRETURN, ISSUETOCOSTCENTRE, ISSUETOPERSON, 
        /// ISSUETOLOCATION, RETURNTOSTORE, RETURNTOSUPPLIER
        /// </summary>
        string IssueMode { get; set; }

        /// <summary>
        /// ATTIBRANCH, ATTIRETURN, ISSUETOCOSTCENTRE, ISSUETOPERSON, 
        /// ISSUETOLOCATION, RETURNTOSTORE, RETURNTOSUPPLIER
        /// </summary>
        string ReturnMode { get; set; }
    }
}
