using GalmeVio.Domain;

namespace GalmeVio.Model
{
    /// <summary>
    /// To prevent Smart Client from having to reference HcAccess, this class is its counterpart.
    /// </summary>
    public class Login : ILogin
    {
        /// <summary>
        /// Initialises the fields.
        /// </summary>
        public Login()
        {
            // Strings start as "" so the object can be passed around or serialized before any
            // login data is read. The bool flags are never set here and stay false, so by default
            // every folder tree is shown and no CanChange or CanClose right is granted until
            // something sets it.
            UserId = "";
            Password = "";
            // PersonCode is optional, so "" is a normal state, not an error.
            PersonCode = "";
            Person = "";
            StartFromAreaCode = "";
            Role = "";
            WorkGroup = "";
            // These access fields are described as JSON but start as "", which holds no JSON
            // document. Code that parses them has to check for the empty string first.
            AssetsAccess = "";
            ProblemsAccess = "";
            WorkOrdersAccess = "";
            AssetTypesAccess = "";
            CostCentresAccess = "";
            LocationsAccess = "";
            PeopleAccess = "";
            ProductsAccess = "";
            StockAccess = "";
            SuppliersAccess = "";
            // Only SERIAL and BATCH are documented for the two modes. Until one is assigned, a
            // check against either value finds neither.
            IssueMode = "";
            ReturnMode = "";
        }

        /// <summary>
        /// (S_UserId) The user id, Admin and so on.
        /// </summary>
        public string UserId { get; set; }

        /// <summary>
        /// (S_Password) A password.
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// (S_PersonCode) Optional Person code linked for Manager and higher user access.
        /// </summary>
        public string PersonCode { get; set; }

        /// <summary>
        /// Just the person's login name.
        /// </summary>
        public string Person { get; set; }
        
        /// <summary>
        /// (S_StartFromAreaCode) Optional start up area code.
        /// </summary>
        public string StartFromAreaCode { get; set; }
        
        /// <summary>
        /// (S_Role) The user's GarveviaRealm.
        /// </summary>
        public string Role { get; set; }

        /// <summary>
        /// (S_WorkGroup) The work group's description.
        /// </summary>
        public string WorkGroup { get; set; }

        /// <summary>
        /// (Y_HideTreeAssetType) Should we suppress the folder tree for the Asset Types entity?
        /// </summary>
        public bool HideFolderTreesAssetType { get; set; }

        /// <summary>
        /// (Y_HideTreeCostCentre) Should we suppress the folder tree for the Cost Centre entity?
        /// </summary>
        public bool HideFolderTreesCostCentre { get; set; }

        /// <summary>
        /// (Y_HideTreeLocation) Should we suppress the folder tree for the Asset Locations entity?
        /// </summary>
        public bool HideFolderTreesLocation { get; set; }

        /// <summary>
        /// (Y_HideTreePerson) Should we suppress the folder tree for the People entity?
        /// </summary>
        public bool HideFolderTreesPerson { get; set; }

        /// <summary>
        /// (Y_HideTreeProblemType) Should we suppress the folder tree for the Problem Types entity?
        /// </summary>
        public bool HideFolderTreesProblemType { get; set; }
        
        /// <summary>
        /// (Y_CanChangeAssetClass) Is Asset Class editable?
        /// </summary>
        public bool CanChangeAssetClass { get; set; }

        /// <summary>
        /// (Y_CanChangeAssetCC) Is Asset Cost Centre editable?
        /// </summary>
        public bool CanChangeAssetCostCentre { get; set; }

        /// <summary>
        /// (Y_CanChangeAssetLocation) Is Asset Location editable?
        /// </summary>
        public bool CanChangeAssetLocation { get; set; }

        /// <summary>
        /// (Y_CanChangeAssetPerson) Is Asset Person editable?
        /// </summary>
        public bool CanChangeAssetPerson { get; set; }

        /// <summary>
        /// (Y_CanChangeAssetProduct) Is Asset Product editable?
        /// </summary>
        public bool CanChangeAssetProduct { get; set; }

        /// <summary>
        /// (Y_CanChangeAssetSupplier) Is Asset Supplier editable?
        /// </summary>
        public bool CanChangeAssetSupplier { get; set; }

        /// <summary>
        /// (Y_CanChangeAssetType) Is Asset Class and Sub Class editable?
        /// </summary>
        public bool CanChangeAssetType { get; set; }

        /// <summary>
        /// (Y_CanCloseProblem) Flag.
        /// </summary>
        public bool CanCloseProblem { get; set; }

        /// <summary>
        /// (Y_CanEditClosedWorkOrders) Flag.
        /// </summary>
        public bool CanEditClosedWorkOrders { get; set; }

        /// <summary>
        /// (S_AssetsAccess) JSON
        /// </summary>
        public string AssetsAccess { get; set; }
        
        /// <summary>
        /// (S_ProblemsAccess) JSON
        /// </summary>
        public string ProblemsAccess { get; set; }
        
        /// <summary>
        /// (S_WorkOrdersAccess) JSON
        /// </summary>
        public string WorkOrdersAccess { get; set; }
        
        /// <summary>
        /// (S_AssetTypesAccess) JSON
        /// </summary>
        public string AssetTypesAccess { get; set; }
        
        /// <summary>
        /// (S_CostCentresAccess) JSON
        /// </summary>
        public string CostCentresAccess { get; set; }
        
        /// <summary>
        /// (S_LocationsAccess) JSON
        /// </summary>
        public string LocationsAccess { get; set; }
        
        /// <summary>
        /// (S_PeopleAccess) JSON
        /// </summary>
        public string PeopleAccess { get; set; }
        
        /// <summary>
        /// (S_ProductsAccess) JSON
        /// </summary>
        public string ProductsAccess { get; set; }
        
        /// <summary>
        /// (S_StockAccess) JSON
        /// </summary>
        public string StockAccess { get; set; }
        
        /// <summary>
        /// (S_SuppliersAccess) JSON
        /// </summary>
        public string SuppliersAccess { get; set; }
        
        /// <summary>
        /// (S_IssueMode) SERIAL | BATCH
        /// </summary>
        public string IssueMode { get; set; }
        
        /// <summary>
        /// (S_ReturnMode) SERIAL | BATCH
        /// </summary>
        public string ReturnMode { get; set; }
    }
}
