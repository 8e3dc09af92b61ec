using GalmeVio.Domain;
using GalmeVio.UI.Mobile;

namespace GalmeVio.Model
{
    public class UserSecurity : IUserSecurity, IUISoftwareVersion
    {
        /// <summary>
        /// Every permission flag starts false, so a fresh instance grants nothing until it is
        /// filled in. Strings without a default here stay null. DecimalPrecision, CurrencyPrecision
        /// and ReturnDateAutoFillIntervalInDays stay 0.
        /// </summary>
        public UserSecurity() 
        {
            // All six page sizes share the same starting value. Each is a separate property and
            // can be changed alone.
            PageSizeAssets = 1000;
            PageSizeProblems = 1000;
            PageSizeStock = 1000;
            PageSizeWorkOrders = 1000;
            PageSizeFolders = 1000;
            PageSizeFolderLeafs = 1000;

            // ClientTimeout also starts at 1000, but it is independent of the page sizes above.
            ClientTimeout = 1000;

            // A log level of 0 is the starting value until something else is assigned.
            this.PellerelPhoneLogLevel = 0;
            // This is the only string given a non-null default, so it has a value even when
            // nothing assigns one.
            this.MaintConditionCodeForFaulty = "SYSTEM";
        }

        /// <summary>
        /// HcWorkGroupCode and HcRoleCode get no default and stay null until assigned.
        /// </summary>
        public string HcWorkGroupCode { get; set; }
        public string HcRoleCode { get; set; }


        /// <summary>
        /// Gets or Sets IsAllowChangeAssetProduct true or false
        /// instance 
        /// </summary>
        public bool IsAllowChangeAssetProduct { get; set; }

        /// <summary>
        /// Gets or Sets IsAllowChangeAssetType true or false
        /// instance 
        /// </summary>
        public bool IsAllowChangeAssetType { get; set; }

        /// <summary>
        /// Gets or Sets IsAllowChangeCostCentre true or false
        /// instance 
        /// </summary>
        public bool IsAllowChangeCostCentre { get; set; }

        /// <summary>
        /// Gets or Sets IsAllowChangeLocation true or false
        /// instance 
        /// </summary>
        public bool IsAllowChangeLocation { get; set; }

        /// <summary>
        /// Gets or Sets IsAllowChangePerson true or false
        /// instance 
        /// </summary>
        public bool IsAllowChangePerson { get; set; }

        /// <summary>
        /// Gets or Sets IsAllowCloseWorkOrder true or false
        /// instance 
        /// </summary>
        public bool IsAllowCloseWorkOrder { get; set; }

        /// <summary>
        /// Gets or Sets IsAllowedAssets true or false
        /// instance 
        /// </summary>
        public bool IsAllowedAssets { get; set; }

        /// <summary>
        /// Gets or Sets IsAllowPelleRelAssetsTab true or false
        /// instance 
        /// </summary>
        public bool IsAllowPelleRelAssetsTab { get; set; }

        /// <summary>
        /// Gets or Sets IsAllowedCostCentres true or false
        /// instance 
        /// </summary>
        public bool IsAllowedCostCentres { get; set; }

        /// <summary>
        /// Gets or Sets IsAllowedLocations true or false
        /// instance 
        /// </summary>
        public bool IsAllowedLocations { get; set; }

        /// <summary>
        /// Gets or Sets IsAllowedPeople true or false
        /// instance 
        /// </summary>
        public bool IsAllowedPeople { get; set; }

        /// <summary>
        /// Gets or Sets IsAllowedUpdateAssets true or false
        /// instance 
        /// </summary>
        public bool IsAllowedUpdateAssets { get; set; }

        /// <summary>
        /// Gets or Sets IsAllowedUpdateWorkOrders true or false
        /// instance 
        /// </summary>
        public bool IsAllowedUpdateWorkOrders { get; set; }

        /// <summary>
        /// Gets or Sets IsAllowedWorkOrders true or false
        /// instance 
        /// </summary>
        public bool IsAllowedWorkOrders {get;set;}

        /// <summary>
        /// Gets or Sets DisposedAssetStatusCode string
        /// instance
        /// </summary>
        public string DisposedAssetStatusCode { get; set; }

        /// <summary>
        /// Gets or Sets UserCode string
        /// instance 
        /// </summary>
        public string UserCode { get; set; }
        
        /// <summary>
        /// Gets or Sets UserName string
        /// instance 
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// Gets or Sets IsAllowedUpdateProblems true or false
        /// instance 
        /// </summary>
        public bool IsAllowedUpdateProblems { get; set; }

        /// <summary>
        /// Gets or Sets IsAllowedAssetsCreate true or false
        /// instance 
        /// </summary>
        public bool IsAllowedAssetsCreate { get; set; }

        /// <summary>
        /// Gets or Sets IsAllowedIssue true or false
        /// instance 
        /// </summary>
        public bool IsAllowedIssue { get; set; }

        /// <summary>
        /// Gets or Sets IsAllowedReturn true or false
        /// instance 
        /// </summary>
        public bool IsAllowedReturn { get; set; }

        /// <summary>
        /// Gets or Sets IsAllowedMiniData true or false
        /// instance 
        /// </summary>
        public bool IsAllowedMiniData { get; set; }

        /// <summary>
        /// Gets or Sets IsAllowedProblems true or false
        /// instance 
        /// </summary>
        public bool IsAllowedProblems { get; set; }

        /// <summary>
        /// Gets or Sets IsAllowedClosedProblems true or false
        /// instance 
        /// </summary>
        public bool IsAllowedClosedProblems { get; set; }

        /// <summary>
        /// Gets or Sets IsAllowedUpdateClosedProblems true or false
        /// instance 
        /// </summary>
        public bool IsAllowedUpdateClosedProblems { get; set; }

        /// <summary>
        /// Gets or Sets IsAllowedProduct true or false
        /// instance 
        /// </summary>
        public bool IsAllowedProduct { get; set; }

        /// <summary>
        /// Gets or Sets IsAllowedSupplier true or false
        /// instance 
        /// </summary>
        public bool IsAllowedSupplier { get; set; }

        /// <summary>
        /// Gets or Sets IsRfidAvailable true or false
        /// instance 
        /// </summary>
        public bool IsRfidAvailable { get; set; }

        /// <summary>
        /// Gets or Sets IsAllowedStock true or false
        /// instance 
        /// </summary>
        public bool IsAllowedStock { get; set; }

        /// <summary>
        /// Gets or Sets IsAllowUpdateCloseWorkOrder true or false
        /// instance 
        /// </summary>
        public bool IsAllowUpdateCloseWorkOrder { get; set; }

        /// <summary>
        /// Gets or Sets IsAllowOffline true or false
        /// instance 
        /// </summary>
        public bool IsAllowOffline { get; set; }


        /// <summary>
        /// Gets or Sets IsFordClient bool
        /// instance 
        /// </summary>
        public bool IsFordClient { get; set; }

        /// <summary>
        /// Gets or Sets HcDbType string
        /// instance 
        /// </summary>
        public string HcDbType { get; set; }
        /// <summary>
        /// Gets or Sets PageSizeAssets int
        /// instance 
        /// </summary>
        public int PageSizeAssets { get; set; }

        /// <summary>
        /// Gets or Sets PageSizeProblems int
        /// instance 
        /// </summary>
        public int PageSizeProblems { get; set; }

        /// <summary>
        /// Gets or Sets PageSizeStock int
        /// instance 
        /// </summary>
        public int PageSizeStock { get; set; }

        /// <summary>
        /// Gets or Sets PageSizeWorkOrders int
        /// instance 
        /// </summary>
        public int PageSizeWorkOrders { get; set; }

        /// <summary>
        /// Gets or Sets PageSizeFolders int
        /// instance 
        /// </summary>
        public int PageSizeFolders { get; set; }

        /// <summary>
        /// Gets or Sets PageSizeFolderLeafs int
        /// instance 
        /// </summary>
        public int PageSizeFolderLeafs { get; set; }

        /// <summary>
        /// Gets or Sets ClientTimeout int
        /// instance 
        /// </summary>
        public int ClientTimeout { get; set; }

        /// <summary>
        /// Gets or Sets DecimalPrecision int
        /// instance 
        /// </summary>
        public int DecimalPrecision { get; set; }

        /// <summary>
        /// Gets or Sets CurrencyPrecision int
        /// instance 
        /// </summary>
        public int CurrencyPrecision { get; set; }

        /// <summary>
        /// Gets or Sets PellerelPhoneLogLevel int
        /// instance 
        /// </summary>
        public int PellerelPhoneLogLevel { get; set; }

        /// <summary>
        /// Gets or Sets IsAdminUser bool
        /// instance 
        /// </summary>
        public bool IsAdminUser { get; set; }
        /// <summary>
        /// Gets or Sets SoftwareProductVersion string
        /// instance 
        /// </summary>
        public string SoftwareProductVersion { get; set; }

        /// <summary>
        /// Gets or Sets SoftwareBuildNumber string
        /// instance 
        /// </summary>
        public string SoftwareBuildNumber { get; set; }

        /// <summary>
        /// Gets or Sets IsBetaSoftware bool
        /// instance 
        /// </summary>
        public bool IsBetaSoftware { get; set; }

        /// <summary>
        /// Gets or Sets SoftwareMajorVersion string
        /// instance 
        /// </summary>

        public string SoftwareMajorVersion { get; set; }
        /// <summary>
        /// Like SoftwareMajorVersion, this is a string with no default, so it stays null until
        /// assigned.
        /// </summary>
        public string SoftwareMinorVersion { get; set; }

        /// <summary>
        /// These three flags have no default set here and start false.
        /// </summary>
        public bool IsUseIntegersForTransfer { get; set; }

        public bool IsSelectApproverWhenIssuingStock { get; set; }

        public bool IsManualAuditAllowed { get; set; }

        /// <summary>
        /// Unlike MaintConditionCodeForFaulty below, this barcode has no default and starts null.
        /// </summary>
        public string AssetMaintFaultBarcode { get; set; }

        public string MaintConditionCodeForFaulty { get; set; }


        /// <summary>
        /// Gets or Sets IsRequireIssueDatePrompt bool
        /// instance 
        /// </summary>
        public bool IsRequireIssueDatePrompt { get; set; }

        /// <summary>
        /// Gets or Sets IsRequireIssueDateAutoFill bool
        /// instance 
        /// </summary>
        public bool IsRequireIssueDateAutoFill { get; set; }

        /// <summary>
        /// Gets or Sets IsRequireReturnDatePrompt bool
        /// instance 
        /// </summary>
        public bool IsRequireReturnDatePrompt { get; set; }

        /// <summary>
        /// Gets or Sets IsRequireReturnDateAutoFill bool
        /// instance 
        /// </summary>
        public bool IsRequireReturnDateAutoFill { get; set; }

        /// <summary>
        /// Gets or Sets ReturnDateAutoFillIntervalInDays int
        /// instance 
        /// </summary>
        public int ReturnDateAutoFillIntervalInDays { get; set; }


        /// <summary>
        /// Gets or Sets IsSerialNumberRequired bool
        /// instance 
        /// </summary>
        public bool IsSerialNumberRequired { get; set; }

        /// <summary>
        /// Gets or Sets DefaultSourceArea string
        /// instance 
        /// </summary>
        public string DefaultSourceArea { get; set; }

        /// <summary>
        /// Gets or Sets DefaultSourceCostCentre string
        /// instance 
        /// </summary>
        public string DefaultSourceCostCentre { get; set; }

        /// <summary>
        /// Gets or Sets DefaultSourceLocation string
        /// instance 
        /// </summary>
        public string DefaultSourceLocation { get; set; }

        /// <summary>
        /// Gets or Sets DefaultSourcePerson string
        /// instance 
        /// </summary>
        public string DefaultSourcePerson { get; set; }

        /// <summary>
        /// Gets or Sets DefaultDestinationArea string
        /// instance 
        /// </summary>
        public string DefaultDestinationArea { get; set; }

        /// <summary>
        /// Gets or Sets DefaultDestinationCostCentre string
        /// instance 
        /// </summary>
        public string DefaultDestinationCostCentre { get; set; }

        /// <summary>
        /// Gets or Sets DefaultDestinationLocation string
        /// instance 
        /// </summary>
        public string DefaultDestinationLocation { get; set; }

        /// <summary>
        /// Gets or Sets DefaultDestinationPerson string
        /// instance 
        /// </summary>
        public string DefaultDestinationPerson { get; set; }

        /// <summary>
        /// Gets or Sets IssueEntityMode string
        /// instance 
        /// </summary>
        public string IssueEntityMode { get; set; }

        /// <summary>
        /// Gets or Sets ReturnEntityMode string
        /// instance 
        /// </summary>
        public string ReturnEntityMode { get; set; }

        /// <summary>
        /// Gets or Sets IsMatchRfiDsWhenSearching bool
        /// instance 
        /// </summary>
        public bool IsMatchRfiDsWhenSearching { get; set; }

        /// <summary>
        /// Gets or Sets IsMatchSerialNumberWhenSearching bool
        /// instance 
        /// </summary>
        public bool IsMatchSerialNumberWhenSearching { get; set; }

        /// <summary>
        /// Gets or Sets DefaultSourceAsset string
        /// instance 
        /// </summary>
        public string DefaultSourceAsset { get; set; }

        /// <summary>
        /// Gets or Sets DefaultSourceProblem string
        /// instance 
        /// </summary>
        public string DefaultSourceProblem { get; set; }

        /// <summary>
        /// Gets or Sets DefaultSourceWorkOrder string
        /// instance 
        /// </summary>
        public string DefaultSourceWorkOrder { get; set; }

        /// <summary>
        /// Gets or Sets DefaultDestinationAsset string
        /// instance 
        /// </summary>
        public string DefaultDestinationAsset { get; set; }

        /// <summary>
        /// Gets or Sets DefaultDestinationProblem string
        /// instance 
        /// </summary>

        public string DefaultDestinationProblem { get; set; }

        /// <summary>
        /// Gets or Sets DefaultDestinationWorkOrder string
        /// instance 
        /// </summary>
        public string DefaultDestinationWorkOrder { get; set; }

        /// <summary>
        /// Gets or Sets IsMoveChildAssets bool
        /// instance 
        /// </summary>
        public bool IsMoveChildAssets { get; set; }
    }
}
