/*
 * Gathers the application's shared vocabulary in one static class. It holds constants for option
 * keys, status and access flags, display masks, column lists, ORDER BY fragments and SQL text
 * templates, plus enumerations for entities, actions, filters, charts and UI controls. The SQL
 * templates are composite format strings: callers fill them with string.Format in slot order,
 * giving a table-name prefix and then field lists or values. A few static properties hold masks
 * and domain settings that other code assigns at run time. The length properties read those masks,
 * so each mask must be set before its length is asked for. Small switch-based predicates say
 * whether an Entities value has folders or allows saved, simple or grid-option searches.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GalmeVio.Model;

namespace GalmeVio
{
    /// <summary>
    /// Being static, G cannot be instantiated and every member is reached as G.Name. Const members
    /// are compiled into each calling assembly at build time, so changing a const value here has no
    /// effect on an already built dependent assembly until that assembly is rebuilt. The static
    /// fields and properties further down are read at run time instead.
    /// </summary>
    public static class G
    {

        #region "Constants"

        //max records for export called from PelleRel
        public const int MaxPellerelExportPageSize = 5000;
        /// <summary>
        /// Export page size for preset data, kept apart from the general PelleRel export size above
        /// (3000 against 5000), so the two limits can be tuned independently.
        /// </summary>
        public const int MaxPellerelExportPresetPageSize = 3000;
        //PellerelJob Data column max length
        public const int MictaJobItemDataMaxlength = 200;

        //public constants
        public const int DefaultPageSize = 20;

        //reserved presetclass property names
        public const string PresetClassCodePropertyName = "PresetClassCode";
        public const string PresetClassNamePropertyName = "PresetClass";

        /// <summary>
        /// JSON text for an object with no members; it parses to an empty object, not to null and
        /// not to an empty array.
        /// </summary>
        public const string EmptyJSONString = "{}";

        //development licences
        public const string LicenceNoDEMO = "DEMO";
        public const string LicenceNoBrironor = "LICENCE-NO-PLACEHOLDER";

        /// <summary>
        /// In a .NET custom format string the quoted hyphens are emitted literally and HH is a
        /// 24-hour hour. The colons are the time separator specifier, so the current culture's time
        /// separator replaces them unless formatting uses the invariant culture. The result is a
        /// four-digit year, two-digit month and day, a space, then the time.
        /// </summary>
        public const string c_ISOFormat = "yyyy'-'MM'-'dd HH:mm:ss";

        //Source of audit records
        public const string AuditSourceOther = "OT";
        /// <summary>
        /// Audit source codes are two-letter tags marking which front end produced an audit record;
        /// the web front end and PelleRel each have their own code, and OT is listed for other
        /// sources.
        /// </summary>
        public const string AuditSourceGarveviaWeb = "HW";
        public const string AuditSourcePellerel = "MC";

        //PelleRel 
        public const int PellerelXMinimumBuildVersion = 914; //serves to prohibit all usage/download of older PelleRel62 APK versions


        //Critical Constants:
        public const int DefaultPageSizeBatch = 1000; // 1k records at a time you go...
        /// <summary>
        /// Column list for preset rows. Every name carries a Hungarian prefix from the
        /// HungarianFieldPrefix constants further down, so each column's type can be read from its
        /// first letter: D_DataDate is a date, M_DataCurrency a decimal, G_DataGPS a GPS value and
        /// P_DataPeriod a period.
        /// </summary>
        public const string PresetSelectFields = "S_Code, S_Item, S_DataText, D_DataDate, T_DataTime, L_DataLong, F_DataDouble, M_DataCurrency, P_DataPeriod, G_DataGPS, S_TypeKey";
   

        //GarveviaWebStartAreaCodes
        public const string GarveviaStartAreaCodeMainMenu = "M";
        /// <summary>
        /// Single-letter codes naming the web area to open at start. The ten letters in this group
        /// (M, O, D, A, P, W, K, V, T, S) are all different, so one code picks exactly one area.
        /// </summary>
        public const string GarveviaStartAreaCodePurchaseOrders = "O";
        public const string GarveviaStartAreaCodeDepnSets = "D";
        public const string GarveviaStartAreaCodeAsset = "A";
        public const string GarveviaStartAreaCodeProblem = "P";
        public const string GarveviaStartAreaCodeWorkOrder = "W";
        public const string GarveviaStartAreaCodeStock = "K";
        public const string GarveviaStartAreaCodeIssueReturn = "V";
        public const string GarveviaStartAreaCodeAssetAudit = "T";
        public const string GarveviaStartAreaCodeTransferStock = "S";

        /// <summary>
        /// Suffixes appended to a base key to name companion values; for example, a base key Export
        /// plus TotaPagesTextSuffix gives Export_TotalPages, and plus IsCompleteTextSuffix gives
        /// Export_IsComplete.
        /// </summary>
        public const string TotaPagesTextSuffix = "_TotalPages";
        public const string IsCompleteTextSuffix = "_IsComplete";
        public const string TotaRecordsTextSuffix = "_TotalRecords";
        /// <summary>
        /// Unlike the three suffixes above, this marker has no underscore and wraps the word in
        /// asterisks, so appending it to Page2 gives Page2***missing***.
        /// </summary>
        public const string MissingExportPageTextSuffix = "***missing***";
        
        //we default every SYSTEM status owned/user/lease asset to this maint condition if none already has a maint condition...
        public const string AssetMaintConditionCodeForFaultyDefault = "SYSTEM";

        //copyright constants
        public const string DefaultHcCopyright = "Copyright © 2021. Garvevia Pty. Ltd. All rights reserved.";

        /// <summary>
        /// Error codes for the mobile client. No error is -1, while 0 means a failed login, so a
        /// result must be compared with McErrorNone; treating 0 as success would misread a login
        /// failure.
        /// </summary>
        public const int McErrorNone = -1;
        public const int McErrorCodeLoginFailed = 0;
        public const int McErrorCodeReadFailed = 1;
        public const int McErrorCodeCreateFailed = 2;
        public const int McErrorCodeEditFailed = 3;
        public const int McErrorCodeDeleteFailed = 4;
        public const int McErrorFindByCodeFailed = 5;
        public const int McErrorFindByBarcodeFailed = 6;
        public const int McErrorFindByCodeFoundOutsideDomain = 7;
        public const int McErrorFindByBarcodeFoundOutsideDomain = 8;
        
        /// <summary>
        /// Export flags differ only in their second letter: CN marks a normal export and CC a
        /// configuration export.
        /// </summary>
        public const string NormalExportFlag = "CN";
        public const string ConfigExportFlag = "CC";

        /// <summary>
        /// Uses the same -1 sentinel as NotSetFlag and BrowserColumnWidthNotSetSentinal, so a test
        /// for 'not set' compares against -1 rather than 0.
        /// </summary>
        public const int FolderIdNotSet = -1;

        // all presets over all preset classes and entities (inc GLOBAL presets)
        public const string GlobalPresetCounterId = "GlobalPresetCount";

        //total presetss
        public const string PresetCounterId = "PresetCount";

        /// <summary>
        /// Date and time formats with literal hyphens, since - is not a specifier in .NET formats;
        /// the colons in the time format still take the culture's time separator. The date part
        /// matches the date part of c_ISOFormat.
        /// </summary>
        public const string GarveviaDateFormat = "yyyy-MM-dd";
        public const string GarveviaTimeFormat = "HH:mm:ss";
        /// <summary>
        /// Same text as DefaultCurrencyMask below. Used as a .NET numeric format, the # marks are
        /// optional digits and the 0.00 tail forces at least one integer digit and exactly two
        /// decimals, so 5 formats as 5.00 and 0.5 as 0.50.
        /// </summary>
        public const string GarveviaCurrencyMask = "###################0.00";
        public const string DefaultWorkOrderStatus = "O";
        public const string DefaultWorkOrderCategory = "SYSTEM";


        //ColumnsFileName: public constants not to be used...
        // this is the file name we always use for storing connection settings for the Gridview file, it is always user-specific and hence stored
        // in the user's Garvevia Web IIS App folder under:
        //
        //    garvevia web_\Logins\<USER>\UiListColumns.xml
        //
        public const string ColumnsFileName = "UiListColumns.xml";
        public const int BrowserWidthDefault = 800;      // the typical screen width requested by the driver. this is not to be changed...
        /// <summary>
        /// Marks a grid column whose width has not been chosen yet; compare against this -1
        /// constant rather than testing for zero.
        /// </summary>
        public const int BrowserColumnWidthNotSetSentinal = -1;

        /// <summary>
        /// Same two letters as the DataMapping code on Entities.None, so this key and that entity's
        /// code compare equal as strings.
        /// </summary>
        public const string kaNone = "NN";

        // XML ELEMENT NAMES
        public const string cMaxRecords = "MaxRecords";                 // child of <record-limits>
        public const string cCriteriaVisible = "CriteriaVisible";       // child of <record-limits>

        public const string cFixedReport = "FixedReportCode";           // child of <custom-report>
        public const string cCustomReport = "CustomReportCode";         // child of <custom-report>
        public const string cExport = "ExportCode";                     // child of <custom-report>
        public const string cBulkUpdate = "BulkUpdateCode";             // child of <custom-report>
        public const string cChart = "ChartCode";                       // child of <custom-report>
        public const string cNumColumns = "NumColumns";                 // child of <custom-report>

        public const string cColumnName = "ColumnName";                 // child of <gridviewcolumns>
        public const string cColumnOrder = "ColumnOrder";               // child of <gridviewcolumns>
        public const string cColumnWidth = "ColumnWidth";       		// child of <gridviewcolumns>

        public const string cSortColumn = "SortColumn";                 // child of <gridviewcolumns>
        public const string cSortOrderDesc = "SortOrderDesc";           // child of <gridviewcolumns>
        public const string cWorkGroup = "WorkGroupCode";

        /// <summary>
        /// Default grid column lists are column names separated by a comma and a space, each with a
        /// Hungarian type prefix; M_PurchPrice in the asset list is a decimal column and
        /// D_PurchaseDate a date column. Asset type, cost centre, people, problem type, stock type
        /// and supplier all share the same two-column list of code and description.
        /// </summary>
        public const string DefaultGridColumns_Asset = "S_Code, S_Barcode, S_Description, S_SerialNumber, S_AssetTypeName, S_LocationName, S_CostCentreName, S_SupplierName, S_PersonName, M_PurchPrice, D_PurchaseDate";
        public const string DefaultGridColumns_AssetType = "S_Code, S_Description";
        public const string DefaultGridColumns_CostCentre = "S_Code, S_Description";
        public const string DefaultGridColumns_Location = "S_Code, S_Barcode, S_Description, S_FolderCode, S_FolderName";
        public const string DefaultGridColumns_People = "S_Code, S_Description";
        public const string DefaultGridColumns_Problem = "S_Code, D_DateReg, S_Summary, S_StatusName, S_ProblemTypeName, S_AssetName, S_LocationName, S_CallerDesc, S_EngineerName";
        public const string DefaultGridColumns_ProblemType = "S_Code, S_Description";
        public const string DefaultGridColumns_Product = "S_Code, S_Barcode, S_Description, S_FolderCode, S_FolderName";
        public const string DefaultGridColumns_Stock = "S_Code, S_Barcode, S_StockTypeName, S_Description, F_QtyOnOrder, S_ProductName, F_QuantityOnHand, F_QuantityAll, M_TotalValue, M_ValueOnHand, M_ValueOnOrder";
        public const string DefaultGridColumns_StockItem = "S_StockCode, S_Description, S_Location, S_Barcode, F_Quantity, F_QtyOnOrder, S_Brand";
        public const string DefaultGridColumns_StockType = "S_Code, S_Description";
        public const string DefaultGridColumns_Supplier = "S_Code, S_Description";
        public const string DefaultGridColumns_WorkOrder = "S_Code, S_Description, S_TaskCode, D_DateRaised, S_AssetDescription, S_StatusName, S_OwnerName, S_LocationName, S_SerialNumber, S_Barcode";
        /// <summary>
        /// Folder-based entities add Y_Global, whose Y prefix marks a yes/no column, to the code
        /// and description columns.
        /// </summary>
        public const string DefaultGridColumns_FolderBasedEntities = "S_Code, S_Description, Y_Global, S_Owner, S_PresetClass";

        //CustSearch
        public const string DefaultWebUserSearchName = "Garvevia Web Custom Search";

        public const string BaseCurrency = "BASECURRENCY";          /* Database base currency symbol */

        /// <summary>
        /// Each option key from here on is a two-character code. Codes recur across groups: SC, DC,
        /// CD, IM, RM, A3, A4, A5 and SA each appear under more than one constant name. A key's
        /// value alone therefore does not say which constant it came from; check existing values as
        /// well as names when adding a key.
        /// </summary>
        public const string HcwLoginGlobalOptionOptionKey = "OP";

        public const string LoginSkipAllowedOtionOptionKey = "SS";
        public const string LoginSkipUidOtionOptionKey = "SU";
        public const string LoginWindowsAuthenticateOptionKey = "WA";

        public const string LoginUserCanEditClosedProblemsOptionKey = "EP";
        public const string LoginUserCanDisplayChartsOptionKey = "DT";

        public const string WebUiDateMaskOptionKey = "FD";
        public const string WebUiTimeMaskOptionKey = "FT";
        public const string WebUiCurrencyMaskOptionKey = "FC";

        public const string DomainControlOptionOptionKey = "DC";

        public const string WebCustomisationOptionKey = "ID";

        public const string AssetCanDisposeOptionKey = "CD";
        public const string ShoCreatePersonLinkOptionKey = "SC";

        public const string ShowCreateAssetTypeLinkOptionKey = "ST";

        public const string ShowCreateCostCentreLinkOptionKey = "SO";

        public const string ShowCreateLocationLinkOptionKey = "SL";

        public const string ShowCreatePersonLinkOptionKey = "SC";

        public const string ShowCreateProductLinkOptionKey = "SE";

        public const string PresetClassCodeDisplayedOptionKey = "SP";

        public const string SmtpMailServerOptionKey = "MP";
        public const string WoCallerSetByDefaultOptionKey = "DC";
        public const string ListPageSizeOptionKey = "LS";
        public const string DefaultStatusCodeOptionKey = "DS";
        public const string StockIssueQuantityDefaultOptionKey = "SQ";
        public const string AssetIssueReturnMaintFaultEntityCodeOptionKey = "FS";
        public const string AssetDefaultMaintenanceConditionOptionKey = "MC";
        public const string AssetMaintFaultBarcodeOptionKey = "MB";
        public const string WoClosePromptRequiredOptionKey = "SC";
        public const string ProblemUseStockItemsForPartsOptionKey = "AP";
        public const string WorkOrderActionsUseProductsForTaskPartsOptionKey = "UP";

        public const string AssetDiscardStatusOptionKey = "SD";                     /* Status code to set asset when discarded */
        public const string DecimalDigitsOptionKey = "DD";
        public const string CurrencyDigitsOptionKey = "CD";                      /* 0=none, 1=. 2=.. 3=... */

        public const string koUserKey1 = "U1";                    /* User Key 1 in Assets */
        public const string koUserKey2 = "U2";                    /* User Key 2 in Assets */

        public const string koUserCurrency1 = "C1";                    /* User Currency 1 in Assets */
        public const string koUserCurrency2 = "C2";                    /* User Currency 2 in Assets */

        public const string koUserDate1 = "D1";                    /* User Date 1 in Assets */
        public const string koUserDate2 = "D2";                    /* User Date 2 in Assets */
        // BARCODE INTERFACE

        public const string IssueModeOptionKey = "IM";
        public const string ReturnModeOptionKey = "RM";
        public const string IsSerialNumberRequiredOptionKey = "SN";
        public const string IsIssueDatePromptRequiredOptionKey = "IP";
        public const string IsIssueDateAutofilledOptionKey = "IF";

        public const string IsReturnDatePromptRequiredOptionKey = "RD";
        public const string IsReturnDateAutofilledOptionOptionKey = "RF";

        public const string IssueReturnDateIntervalInDaysOptionKey = "RI";
        public const string IssueReturnIssueMenuBarcodeOptionKey = "IB";
        public const string IssueReturnReturnMenuBarcodeOptionKey = "RB";
        public const string IssueReturnLogoutMenuBarcodeOptionKey = "LB";

        public const string IssueReturnSearchSerialNumberOnScanOptionKey = "SI";
        public const string IssueReturnSearchRfidNumberOnScanOptionKey = "SR";


        public const string IssueReturnUserOverrideIssueModeOptionKey = "IM";
        public const string IssueReturnUserOverrideReturnModeOptionKey = "RM";

        public const string DefaultIssueReturnBarcodeOptionKey = "DB";


        /// <summary>
        /// Same codes as MoveAssetCostCentreByPersonCode (XP) and MoveAssetLocationByPersonCode
        /// (LP) further down, so all four constants produce identical key strings.
        /// </summary>
        public const string AutoTransferToCostCentreByPersonOptionKey = "XP";
        public const string AutoTransferToLocationByPersonKey = "LP";
        public const string IsSetAssetStatusIssueOptionKey = "A0";

        public const string IsSetAssetStatusReturnOptionKey = "A1";

        public const string InitialAssetStatusForIssueOptionKey = "A2";
        public const string InitialAssetStatusReturnOptionKey = "A3";


        public const string GoogleMapsEnabledOptionKey = "EM";

        public const string BulkUpdateOptionKey = "BW";



        //Synchrotron Roles
        public const string SynchrotronRoleJWorkOrderStatusOptionKey = "S1";
        /// <summary>
        /// The work order status keys S1 to S3 pair by letter J, W and E with the role codes S4 to
        /// S6 and the engineer role codes S7 to S9 below, in that order.
        /// </summary>
        public const string SynchrotronRoleWWorkOrderStatusOptionKey = "S2";
        public const string SynchrotronRoleEWorkOrderStatusOptionKey = "S3";

        public const string RoleJCode = "S4";
        public const string RoleWCode = "S5";
        public const string RoleECode = "S6";
        public const string RoleJEngineerCode = "S7";
        public const string RoleWEngineerCode = "S8";
        public const string RoleEEngineerCode = "S9";

        public const string DepreciationDefaultSet = "DS";
        public const string MoveChildAssetsCode = "VC";

        public const string MoveAssetLocationByPersonCode = "LP";

        public const string MoveAssetCostCentreByPersonCode = "XP";

        /// <summary>
        /// Web tab role codes W1 to W6, one per tab, with no code shared inside this group.
        /// </summary>
        public const string RoleWebTabBusIntel = "W1";
        public const string RoleWebTabAssets = "W2";
        public const string RoleWebTabProblems = "W3";
        public const string RoleWebTabWorkOrders = "W4";
        public const string RoleWebTabStock = "W5";
        public const string RoleWebTabMaps = "W6";

        public const string ShowPersonPortraits = "PI";


        // Asset Read/Update Rules
        public const string CanModifyAssetPresetClassOptionKey = "G2";
        public const string CanChangeAssetCostCentreOptionKey = "A4";
        public const string CanChangeAssetLocationOptionKey = "A3";
        public const string CanChangeAssetPersonOptionKey = "A5";
        public const string CanChangeAssetSupplierOptionKey = "A5";
        public const string CanChangeAssetProductOptionKey = "A1";
        public const string CanChangeAssetTypeOptionKey = "A2";
        public const string CreateKbLinksOptionKey = "CK";

        // Help Desk Read/Update Rules
        public const string CanCloseProblemOptionKey = "H3";
        public const string CanEditClosedProblemsOptionKey = "EP";
        public const string CanModifyProblemPresetClassOptionKey = "H0";

        // Maintenance Read/Update Rules
        public const string CanCloseWorkOrderOptionKey = "M1";

        public const string CanEditClosedWorkOrdersOptionKey = "M4";

        public const string CanModifyWorkOrdersPresetClassOptionKey = "M0";

        public const string CanGenerateWorkOrdersOptionKey = "M2";

        // Other ~ G option codes :

        public const string HideFolderTreesAssetTypeOptionKey = "G8";
        /// <summary>
        /// The folder-tree hiding keys continue the G series with G8 and G9, then GA and GB, so the
        /// series runs on into letters after 9.
        /// </summary>
        public const string HideFolderTreesLocationOptionKey = "G9";
        public const string HideFolderTreesCostCentreOptionKey = "GA";
        public const string HideFolderTreesPersonOptionKey = "GB";

        // Help Desk

        public const string HideFolderTreesProblemTypeOptionKey = "H1";

        // Transfer ~ A option codes:
        // DESTINATION COLUMNS
        public const string DefaultDestinationAreaOptionKey = "A4";    //DESTINATION AREA
        /// <summary>
        /// Destination keys run from A4 to A9 and then B0. The source keys below continue from B1
        /// to B7, so the two groups form one unbroken sequence from A4 to B7.
        /// </summary>
        public const string DefaultDestinationCostCentreOptionKey = "A5";    // DESTINATION COST-CENTRE
        public const string DefaultDestinationLocationOptionKey = "A6";    //DESTINATION LOCATION
        public const string DefaultDestinationPersonOptionKey = "A7";    //DESTINATION PERSON
        public const string DefaultDestinationAssetOptionKey = "A8";    //OPTION DESTINATION ASSET
        public const string DefaultDestinationProblemOptionKey = "A9";    //DESTINATION PROBLEM
        public const string DefaultDestinationWorkOrderOptionKey = "B0";    //DESTINATION WORK ORDER

        // SOURCE COLUMNS
        public const string DefaultSourceAreaOptionKey = "B1";    //SOURCE AREA
        public const string DefaultSourceCostCentreOptionKey = "B2";    // SOURCE COST-CENTRE
        public const string DefaultSourceLocationOptionKey = "B3";    //SOURCE LOCATION
        public const string DefaultSourcePersonOptionKey = "B4";    //SOURCE PERSON
        public const string DefaultAssetOptionKey = "B5";    //OPTION DEFAULT ASSET
        public const string DefaultProblemOptionKey = "B6";    //SOURCE PROBLEM
        public const string DefaultWorkOrderOptionKey = "B7";    // SOURCE WORK ORDER

        // PELLEREL FUNCTIONS
        public const string PelleRelAssets = "M1";
        public const string PelleRelIssue = "M2";
        public const string PelleRelReturn = "M3";
        public const string PelleRelHelpDesk = "M4";
        public const string PelleRelMaintenance = "M5";

        /// <summary>
        /// SQL literal text to paste into generated statements: the MSSQL form is two quote
        /// characters with nothing between, and the Oracle form is a quoted single space.
        /// </summary>
        public const string MsSqlNullString = "''";
        public const string OracleNullString = "' '";

        public const string IsReadAllowedKey = "R";

        /// <summary>
        /// Single-letter yes/no values; OptionBoolYesFlag and OptionBoolNoFlag further down hold
        /// the same letters.
        /// </summary>
        public const string SHORT_YES = "Y";
        public const string SHORT_NO = "N";
        /// <summary>
        /// Key prefixes for standard and global presets. GlobalPreset_ contains Preset_ but does
        /// not start with it, so a StartsWith test on Preset_ separates the two families while a
        /// Contains test matches both.
        /// </summary>
        public const string StandardPresetPrefixKey = "Preset_";
        public const string GlobalPresetPrefixKey = "GlobalPreset_";
        /// <summary>
        /// Begins with a colon and a space so it can follow a name directly; Asset plus this text
        /// gives Asset: SaveChanges returns false.
        /// </summary>
        public const string RepositoryErrorPrefix = ": SaveChanges returns false";

        /// <summary>
        /// Default colour as a number and as an RGB text triple; both forms are all zeros, so they
        /// agree.
        /// </summary>
        public const int DefaultDisplayColour = 0;
        public const string DefaultDisplayColourRgb = "(0,0,0)";

        // Garvevia Codes, Flag and fixed keys

        public const string AssetStatusActive = "A";  /* Asset is recorded as "active" */
        public const string AssetInactive = "I";   /* Asset by barcode messages  */
        public const string AssetStatusDisposed = "S";   /* Asset has been disposed */
        public const string AssetDisposedText = "Disposed";
        public const string FinancialStatusOwnedFlag = "O"; /* Flag to indicate whether the asset is owned by the company */
        public const string DontDepreciateAsset = "N";
        public const string DepreciatingAsset = "D";
        /// <summary>
        /// A three-character code with leading zeros. It must stay a string to keep the zeros; as a
        /// number it would be 1.
        /// </summary>
        public const string DefaultDepreciationAssetCompany = "001";
        public const string RequiresSetErrorMessage = "Requires a Set to be specified";

        // Assets flags

        public const string AssetActiveFlag = "A";

        /// <summary>
        /// Same letter as DepreciatingAsset above, while DontDepreciateAsset uses N, so the
        /// depreciation flags seen here are D and N.
        /// </summary>
        public const string AssetDepreciateFlag = "D";

        public const string AssetDisposeFlag = "S";

        public const string AssetFinanceOwnedFlag = "O";

        // Problem flags
        public const string ProblemStatusCancelledFlag = "I";

        public const string ProblemStatusOnHoldFlag = "H";

        public const string ProblemStatusOpenFlag = "O";

        public const string ProblemStatusOverdueFlag = "V";

        public const string ProblemStatusRespondingFlag = "R";

        public const string ProblemStatusCloseFlag = "C";
        public const string ProblemStatusCompletedFlag = "P";


        // WorkOrder Flags
        public const string WorkOrderStatusOpenFlag = "O";

        public const string WorkOrderStatusCloseFlag = "C";

        public const string WorkOrderStatusCancelledFlag = "I";

        /// <summary>
        /// Same letter as ProblemStatusCompletedFlag but with a different meaning; see the problem
        /// flags above.
        /// </summary>
        public const string WorkOrderStatusInProgressFlag = "P";

        // config options
        public const string UseIntegersForTransfer = "QI";
        public const string SelectApproverWhenIssuingStock = "SA";
        public const string SelectApproverWhenMovingAssets = "SA";
        /// <summary>
        /// Priority code kept as a two-character string so the leading zero survives; as a number
        /// it would be 0.
        /// </summary>
        public const string DefaultWorkOrderPriority = "00";
        /// <summary>
        /// Same text as JsTreeRootCodeDefault further down, so root folder codes taken from either
        /// constant compare equal.
        /// </summary>
        public const string HcTreeRootFolderCode = "ROOT";

        // Currency Symbol
        public const string CurrencySymbolDefault = "";      /* i.e £\u00A3 or $ */



        //GridList Data object used to markup MoreText and Any Text searches:
        public const string AnyTextFieldmapNamesAssets = "S_Description, S_User1, S_User2";
        /// <summary>
        /// Columns searched by the Any Text filter for each area. Assets, stock and work orders
        /// share the same three columns, while problems search only S_Summary and S_User1.
        /// </summary>
        public const string AnyTextFieldmapNamesProblems = "S_Summary, S_User1";
        public const string AnyTextFieldmapNamesStock = "S_Description, S_User1, S_User2";
        public const string AnyTextFieldmapNamesWorkOrders = "S_Description, S_User1, S_User2";

        //Defined Error Messages:
        public const string SingleInstanceFilterAddWarning = ".base You cannot add this field more than once: ";
        /// <summary>
        /// Property names that may not be used as filter fields. Both forms, with and without the
        /// Code suffix, are listed, so a check must test both.
        /// </summary>
        public const string IllegalFilterPropertyWorkGroupCode = "WorkGroupCode";
        public const string IllegalFilterPropertyWorkGroup = "WorkGroup";

        public const string ListKeyFieldName = "Id";                    // This is renamed at Controller level when the tblEntity is selected (i.e. 'L_ProblemKey' etc)...

        public const string OrderByDescFieldMapNameDefault = "S_Description";
        public const string OrderByProblemDescFieldMapNameDefault = "S_Description";

        //used to build DbDomain strings:
        public const string DbDomainDefault = "hcappid.";


        //BROWSER OBJECT INTERFACING:

        //AccessRights:
        public const string AllowedFlagAll = "RAD";
        /// <summary>
        /// Access right letters. AllowedFlagAll joins the single rights R, A and D, so a Contains
        /// test for any one of them succeeds on it; N stands for no rights. The Garvevia access
        /// flags further down use the same four letters.
        /// </summary>
        public const string AllowedFlagNone = "N";
        public const string AllowedFlagRead = "R";
        public const string AllowedFlagEdit = "A";
        public const string AllowedFlagDelete = "D";


        public const int NotSetFlag = -1;

        public const string SortASC = "ASC";
        public const string SortDESC = "DESC";

        /// <summary>
        /// .NET matches culture names without regard to case, so EN-au names the same culture as
        /// en-AU. It differs from the UI culture default en-GB further down, so formatting and UI
        /// text can follow different cultures.
        /// </summary>
        public const string DefaultCultureName = "EN-au";
        /// <summary>
        /// A row cap of 1000, equal to DefaultPageSizeBatch and a fifth of the 5000-row PelleRel
        /// export page size.
        /// </summary>
        public const int MaxQueryRows = 1000;

        public const string FakeSegmentDescription = "-not set-";

        /* CriteriaPane Constants */
        public const int DefaultNumberOfBasicSearches = 5;                       // number of basic searches to display at the same time

        /* Filter Constants */

        //List control constants:
        public const string GlobalPresetsSectionHdrFlag = "GlobalPresetsSectionHdrFlag";
        /// <summary>
        /// Header texts for list entries that stand for a group of fields rather than one field;
        /// every one ends with [default].
        /// </summary>
        public const string AnyMoreTextFieldHeaderText = "--- More Text --- [default]";
        public const string AnyTextFieldHeaderText = "*** Any Text Field *** [default]";
        public const string AnyPresetClassAnyFilterHeaderText = "---Any Preset--- [default]";
        public const string AnyPresetClassStdFilterHeaderText = "---Standard Preset--- [default]";
        public const string AnyPresetClassGlobalFilterHeaderText = "---Any Global Preset--- [default]";
        public const string PresetClassGlobalFilterHeaderText = "---Global Preset--- [default]";


        /// <summary>
        /// Marker values for pseudo-fields in search lists. Each starts with #, while column names
        /// start with a Hungarian prefix letter and an underscore, so a marker can never equal a
        /// column name.
        /// </summary>
        public const string SearchAnyTextField = "#SearchAnyTextField";
        public const string SearchAnyMoreText = "#SearchMoreText";
        public const string SearchAllPresets = "#SearchAllPresets";
        public const string SearchAllStandardPresets = "#SearchAllStandardPresets";
        public const string SearchAllGlobalPresets = "#SearchAllGlobalPresets";

        //XML Constants
        public const string StandrPresetFieldFragment = "PresetItem";

        /// <summary>
        /// Global preset field names are a Hungarian prefix, an item name and a trailing #. The
        /// prefix gives the type: S text, D date, T time, L long, F double, M currency, G GPS, P
        /// period. D_GPItemDate# is therefore the date form.
        /// </summary>
        public const string GlobalPresetFieldFragment = "GPItem";
        public const string GlobalPresetString = "S_GPItemText#";           // 3rd item is the Code...
        public const string GlobalPresetDate = "D_GPItemDate#";
        public const string GlobalPresetTime = "T_GPItemTime#";
        public const string GlobalPresetLong = "L_GPItemLong#";
        public const string GlobalPresetDouble = "F_GPItemDouble#";
        public const string GlobalPresetCurrency = "M_GPItemCurrency#";
        public const string GlobalPresetGPS = "G_GPItemGPS#";
        public const string GlobalPresetPeriod = "P_GPItemPeriod#";

        /// <summary>
        /// Standard preset field names mirror the global ones above with PresetItem in place of
        /// GPItem, so the two families differ only in that fragment; StandrPresetFieldFragment and
        /// GlobalPresetFieldFragment hold the two fragments.
        /// </summary>
        public const string StanrdPresetString = "S_PresetItemText#";
        public const string StanrdPresetDate = "D_PresetItemDate#";
        public const string StanrdlPresetTime = "T_PresetItemTime#";
        public const string StanrdPresetLong = "L_PresetItemLong#";
        public const string StanrdPresetDouble = "F_PresetItemDouble#";
        public const string StanrdPresetCurrency = "M_PresetItemCurrency#";
        public const string StanrdPresetGPS = "G_PresetItemGPS#";
        public const string StanrdPresetPeriod = "P_PresetItemPeriod#";

        public const string PresetsSectionHdrFlag = "PresetsSectionHdrFlag";

        public const string DummyReportSpecFieldName = "S_Dummy";

        /// <summary>
        /// Preset access letters R and W; GarveviaPresetAllowedRead and GarveviaPresetAllowedWrite
        /// further down hold the same letters.
        /// </summary>
        public const string PresetAcessReadOnlyFlag = "R";
        public const string GlobalPresetAcessWriteFlag = "W";

        //CCodes
        public const string DefaultHiddenFieldId = "Id";
        /// <summary>
        /// Order-by defaults come in pairs: a model property name (Code, StockCode) and the
        /// matching column name with the S_ prefix (S_Code, S_StockCode).
        /// </summary>
        public const string DefaultOrderByFieldId = "Code";
        public const string DefaultOrderByMapField = "S_Code";

        public const string DefaultOrderByFieldStockItemId = "StockCode";
        public const string DefaultOrderByMapStockItemField = "S_StockCode";


        // CONFIG FILE SETTINGS

        public const string GarveviaPathEnvironmentKeyName = "HCPATH";

        public const string DefaultIniFileName = "GARVEVIA.INI";
        public const string DsnDefault = "Garvevia";       /* Odbc system DSN name */


        //Dates

        public const string DefaultCurrencyMask = "###################0.00";
        /// <summary>
        /// In .NET custom numeric formats # is an optional digit and 0 a required one. The integer
        /// mask therefore prints 0 for zero, and the floating mask always shows three decimals,
        /// turning 2.5 into 2.500.
        /// </summary>
        public const string DefaultIntegerMask = "#####################0";
        public const string DefaultFloatingPointMask = "###################0.000";
        /// <summary>
        /// If used as a .NET format string, / is the date separator specifier and is replaced by
        /// the current culture's separator, unlike the literal hyphens of GarveviaDateFormat.
        /// </summary>
        public const string DefaultDateMask = "dd/MM/yyyy";
        //DATE/TIME
        public const string DefaultTimeMask = "00:00:00 AM";
        public const string DefaultPeriodMask = "9999?:00";

        public const string DefaultNumberValue = "0";
        /// <summary>
        /// Splitting this value on TimePeriodDelim gives a four-digit part and a two-digit part,
        /// 0000 and 00.
        /// </summary>
        public const string DefaultTimePeriodValue = "0000:00";
        public const string TimePeriodDelim = ":";
        public const string DefaultTime = "12:00:00 PM";

        //DEFAULTS
        public const string DefaultSavedSearchCode = "";
        /// <summary>
        /// Several defaults share the text DEFAULT (work group here, plus location floor, data
        /// table lookup key and label set below), so comparisons against one of them also match the
        /// others.
        /// </summary>
        public const string DefaultWorkGroupCode = "DEFAULT";


        public const string OptionBoolYesFlag = "Y";
        public const string OptionBoolNoFlag = "N";

        //Hungarian flags:
        public const string HungarianFieldPrefixDate = "D";
        /// <summary>
        /// A column name's first letter, before the underscore, gives its data type: S_Code string,
        /// D_DateRaised date, L_Folder long, Y_Global bool, M_PurchPrice decimal. Each non-empty
        /// letter here is used once, so a prefix maps back to a single type.
        /// </summary>
        public const string HungarianFieldPrefixTime = "T";
        public const string HungarianFieldPrefixPeriod = "P";
        public const string HungarianFieldPrefixString = "S";
        public const string HungarianFieldPrefixChar = "C";
        public const string HungarianFieldPrefixDecimal = "M";
        public const string HungarianFieldPrefixDouble = "F";
        public const string HungarianFieldPrefixGps = "G";
        public const string HungarianFieldPrefixBool = "Y";
        public const string HungarianFieldPrefixInt = "I";
        public const string HungarianFieldPrefixLong = "L";
        public const string HungarianFieldPrefixNone = "";

        //Access Rules:
        public const string GarveviaNoneAccessFlag = "N";   // NONE FLAG:
        /// <summary>
        /// The same N, R, A and D letters as the AllowedFlag constants above; A covers add and
        /// update together.
        /// </summary>
        public const string GarveviaReadAccessFlag = "R";   // READ FLAG:
        public const string GarveviaUpdateAccessFlag = "A";   // ADD/UPDATE FLAG:
        public const string GarveviaDeleteAccessFlag = "D";    // DELETE FLAG:

        public const string GarveviaPresetAllowedRead = "R";
        public const string GarveviaPresetAllowedWrite = "W";

        // Activation messages
        public const string MissinglookupCodeError = "ALWAYS: Error Missing Lookup Code  ";
        /// <summary>
        /// A composite format with two slots: string.Format(ConvertErrorMsg, "abc", "Int32") gives
        /// Converting 'abc' to type 'Int32'.
        /// </summary>
        public const string ConvertErrorMsg = "Converting '{0}' to type '{1}'";
        public const string HcPathHasNoValueMsg = "HCPath has no value";
        /// <summary>
        /// Declared as char rather than string, so they compare directly with a single character
        /// such as s[0]; comparing with a one-letter string needs a conversion first.
        /// </summary>
        public const char ActionPartProductTypeFlag = 'P';
        public const char ActionPartStockDataFlag = 'S';


        public const string DefaultAssetReportFieldNames = "S_Code, S_Barcode, S_Description, S_AssetTypeName, S_LocationName, S_PersonName, D_AuditLastDate";

        // Context flags
        public const string ContextFlagAll = "*";
        /// <summary>
        /// Context flags: * stands for every context, and each single letter stands for one
        /// context.
        /// </summary>
        public const string ContextFlagBulkUpdate = "B";
        public const string ContextFlagReports = "R";
        public const string ContextFlagImport = "I";
        public const string ContextFlagSearch = "S";
        public const string ContextFlagExports = "E";

        //DbSchema TableName key:
        public const string SqlGenTableNameKey = "a";

        //ColumnKeys:
        //DataTable columnNames:
        public const string kLocationKey = "LN";
        /// <summary>
        /// Two-letter column keys that match the DataMapping codes on Entities.Location (LN),
        /// CostCentre (CC), People (PP), AssetType (AT) and ProblemType (RT).
        /// </summary>
        public const string kCCKey = "CC";
        public const string kPeopleKey = "PP";
        public const string kAssetTypeKey = "AT";
        public const string kProblemTypeKey = "RT";


        public const string koShowFolders = "SF";
        public const string koCustSearchGlobal = "SG";
        public const string koCustSearchOwner = "SO";


        /// <summary>
        /// Tree node identifiers. Leaf nodes get leafItem_ before their code, the root id is 0 and
        /// # is held as the root placeholder; the default root code ROOT matches
        /// HcTreeRootFolderCode.
        /// </summary>
        public const string JsTreeLeafNodePrefix = "leafItem_";
        public const string FolderRootElementFlag = "HcRoot";
        public const string JsTreeRootId = "0";
        public const string JsTreeRootPlaceholder = "#";

        public const string JsTreeRootCodeDefault = "ROOT";

        public const string ChildEntityFieldList = "S_Code, S_Description, L_Folder, S_Barcode";
        /// <summary>
        /// Complete ORDER BY clauses ready to append after a WHERE clause. They already include the
        /// keywords, so callers must not add another ORDER BY.
        /// </summary>
        public const string FolderOrderByFieldID = "ORDER BY L_Folder";

        public const string FolderOrderByField = "ORDER BY S_Description";

        public const string DescriptionOrderByField = "ORDER BY S_Description";
        public const string DefaultOrderBy = "ORDER BY S_Code DESC";

        public const string OrderByClauseGeneric = "ORDER BY S_Description, S_Code";
        public const string FolderOrderByClauseGeneric = "ORDER BY S_Description, S_FolderCode";
        public const string DefaultOrderByClause = "ORDER BY S_Code";

        public const string OrderByClauseAssets = "ORDER BY S_Code, S_Description";
        public const string OrderByClauseProblems = "ORDER BY S_Code, S_Summary";
        public const string OrderByClauseProblemActions = "ORDER BY S_Code";
        public const string OrderByClauseWorkOrderActions = "ORDER BY S_Code";
        /// <summary>
        /// Work orders sort first by date raised, unlike most lists here, which sort by code or
        /// description first.
        /// </summary>
        public const string OrderByClauseWorkOrders = "ORDER BY D_DateRaised, S_Description, S_Priority";
        public const string OrderByClauseStock = "ORDER BY S_Code, S_Description";
        public const string OrderByClausePellerelJobs = "ORDER BY S_Code";

        //Folders
        public const string DefaultLocationFolderFloor = "DEFAULT";

        //DataSource (Standard/Options/etc.) Lookups
        public const string DataTableSchemaDefaultLookupKey = "DEFAULT";

        //BarcodeLabel:
        public const string LableSetDefault = "DEFAULT";

        //Columns
        public const int MinDesktopGridColumnWidth = 5;      // minimum width for a visible column on desktops is 5%
        /// <summary>
        /// The int and text forms of the minimum width must change together: 5 and 5%.
        /// </summary>
        public const string MinDesktopGridColumnWidthPercent = "5%";      // minimum width for a visible column on desktops is 5%
        public const int GridColumnWidthPercentRoundTo = 2;

        public const int MinPixelWidthGridIdColumn = 120;      // column width in pixels so that the GridID column is always readable (this allows for the sorting up/down/etc.)
        public const int DefaultPixelWidthGridColumn = 20;

        public const string GlobalPresetKeyAsset = "GlobalAsset";
        public const string GlobalPresetKeyProblem = "GlobalProblem";
        public const string GlobalPresetKeyWorkOrder = "GlobalWorkOrder";

        //HexText Queries:
        public const string SqlMoreTextCounts = "SELECT DISTINCT(S_Code) FROM {0}HC_Blobs WHERE S_Type = '{1}'";

        //Attachments
        public const string SqlAssetFileAttachedList = "SELECT DISTINCT(S_EntityCode) from {0}HC_File WHERE S_EntityType = '{1}'";

        /// <summary>
        /// Slots are {0} table prefix, {1} entity type and {2} entity code. With prefix hcappid.,
        /// type AE and code A1, the statement reads FROM hcappid.HC_File WHERE S_EntityType ='AE'
        /// AND S_EntityCode='A1'.
        /// </summary>
        public const string SqlHcEntityAttachedFileList = "SELECT L_FileId, S_FileName, L_FileSize  FROM {0}HC_File WHERE S_EntityType ='{1}' AND S_EntityCode='{2}'";

        //PelleRel Job Status
        public const string PelleRelJobStatusProcessedCode = "A";
        /// <summary>
        /// PelleRel job status letters: A processed, P pending, E error, D delete. Each is a single
        /// letter, matching the C_ prefix of the C_Status column in PellerelJobFieldNames.
        /// </summary>
        public const string PelleRelJobStatusPendingCode = "P";
        public const string PelleRelJobStatusErrorCode = "E";
        public const string PelleRelJobStatusDeleteCode = "D";

        public const string PelleRelJobExportCancelledMsg = "Export Canceled ";

        //Data Collections
        public const string DclookupItemsDefaultDcOrderBy = "ORDER BY S_Type, S_EntityCode";

        //History - misc.
        public const string HistoryLogSystemTypeCode = "SY";
        /// <summary>
        /// History type codes are two letters: SY for system entries and DL for deleted ones.
        /// </summary>
        public const string HistoryLogDeletedTypeCode = "DL";

        //Culture/Locale:
        public const string DefaultUiCultureName = "en-GB";

        public const string DefaultPresetClassCode = "";

        /// <summary>
        /// The static fields and properties below are process-wide: every request and thread sees
        /// the same value, and nothing in this class synchronizes writes to them.
        /// </summary>
        public static bool IsHuidAvailable;                            // is the installed hc instance configured to inject hcappid into the HC_Users Db table from InsSessionUser
        /// <summary>
        /// A static string field starts as null, so this stays null until some caller assigns it.
        /// </summary>
        public static string HcDomainString;

        //Independednat Presets on Browser Pages
        public const string PresetCodeFieldId = "PresetClassCode";

        //Error Messages:
        public const string DefaultMandatoryFieldText = "Mandatory field!";

        // FieldLists - used in Sql queries ==

        public const string WorkOrderFieldNames = "S_Code, S_Description, S_AssetCode, S_AssetDescription, S_Barcode, S_SerialNumber, C_Status, S_StatusName, D_DateRaised, S_TaskCode, S_TaskDescription, S_Location, S_LocationName, S_Priority, S_PriorityName, S_AssignedTo, S_OwnerName, D_ServiceDate, T_ServiceTime, S_User1, S_User2, S_Category, S_WOCategoryName, S_Project, S_ProjectName, S_PresetClass, S_PresetClassName, S_Caller, S_CallerName, D_DateClosed, P_EstimatedTime, G_Latitude, G_Longitude, F_Altitude, M_EstLabourCost, M_EstPartsCost, P_RemainingTime, D_LastChDate, D_DateRaised, S_User1, S_User2";

        /// <summary>
        /// Problem column list for SELECT statements; the names are separated by a comma and a
        /// space, and each carries a Hungarian prefix.
        /// </summary>
        public const string ProblemFieldNames = "S_Code, S_Summary, S_Type, S_ProblemTypeName, C_Status, S_StatusName, S_Caller, S_CallerName, S_CallerDesc, S_Location, S_LocationName, S_Engineer, S_EngineerName, S_Owner, S_OwnerName, S_Asset, S_AssetBarcode, S_AssetName, S_Priority, S_PriorityName, S_ProblemClass, S_ProblemClassName, G_Latitude, G_Longitude, D_RequiredDate, T_RequiredTime, D_DateReg, T_TimeReg, S_User1, S_User2, D_User1, D_User2, C_EscalationStatus, S_EscalationStatusName, S_Escalation, S_EscalationName, D_DateReg, T_TimeReg";

        /// <summary>
        /// A shorter problem column set: a subset of ProblemFieldNames plus the last-action date
        /// and time columns.
        /// </summary>
        public const string HubProblemFieldNames = "S_Code, S_Summary, D_DateReg, T_TimeReg, S_Location, S_Asset, S_Priority, D_LastActDate, T_LastActTime, C_Status";

        public const string AssetFieldNames = "S_Code, S_Barcode, S_SerialNumber, S_Description, S_Condition, S_ConditionName, L_ConditionColour, S_Location, S_LocationName, S_Owner, S_PersonName, S_CostCentre, S_CostCentreName, S_AssetType, S_AssetTypeName, C_Status, S_StatusName, L_StatusColour, S_ProductCode, S_ProductName, S_DefLocation, S_DefLocationName, F_Altitude, G_Latitude, G_Longitude, G_LocationLatitude, G_LocationLongitude, S_AssetClass, S_AssetClassName, S_User1, S_User2, M_User1 , M_User2, D_User1, D_User2, D_AuditLastDate, S_Supplier, S_SupplierName, S_CostCentreBarcode, S_LocationBarcode, S_DefLocationBarcode, S_PersonBarcode, S_SupplierBarcode, S_PPUser1, S_PPUser2, S_User1, S_User2, D_User1, D_User2, D_IssueDate, D_ReturnDate, T_IssueTime, T_ReturnTime, S_RFID, Y_IsRFIDASCII, S_CostCentre, S_DefOwner, T_AuditLastTime, D_CreateDate";


        public const string StockFieldNames = "S_Code, S_Description, S_Barcode, S_StockType, S_ProductCode, S_Supplier, S_Alternate, S_SerialNumber, Y_UseIntegers";

        public const string StockItemFieldNames = "S_Code, S_StockCode, S_Type, F_QuantityOnHand, F_Quantity, S_ItemCode";

        // Problem Action:
        public const string ProblemActionFieldNames = "S_ProblemCode, S_Code, S_ActionType, S_Description, D_LoggedDate, T_LoggedTime, S_Engineer, M_PartsCost, M_LabourCost, P_TimeSpent";

        // WorkOrder Action:
        public const string WorkOrderActionFieldNames = "S_EntityCode, S_Code, S_Action, S_Description, D_LoggedDate, T_LoggedTime, S_Engineer, M_PartsCost, M_LabourCost, P_TimeSpent";

        // PelleRel Job:
        public const string PellerelJobFieldNames = "S_Code, S_EntityType, S_PhoneCode, S_EntityCode, S_ActionType, S_UserId, D_ActualDate, T_ActualTime, D_ProcessDate, T_ProcessTime, S_LastError, C_Status, C_Status";


        // EntitySearch used for ChildAssets, CopyFrom/CopyTo and TransferTo/By Barcode ++:

        public const string AssetSearchFieldList = "S_Code, S_Barcode, S_Description";

        /// <summary>
        /// Search templates take {0} a field list such as AssetSearchFieldList, {1} the table
        /// prefix and {2} the value to match. string.Format(AssetCodeSearchUnsecureSql,
        /// AssetSearchFieldList, "hcappid.", "A1") gives SELECT S_Code, S_Barcode, S_Description
        /// FROM hcappid.HC_ASSETS WHERE S_Code='A1'.
        /// </summary>
        public const string AssetCodeSearchUnsecureSql = "SELECT {0} FROM {1}HC_ASSETS WHERE S_Code='{2}'";

        public const string AssetBarcodeSearchUnsecureSql = "SELECT {0} FROM {1}HC_ASSETS WHERE S_Barcode='{2}'";


        public const string LeafEntitySearchFieldList = "S_Code, S_Barcode, S_Description";
        public const string FolderEntitySearchFieldList = "S_FolderCode, S_Description, L_Folder";

        //Limitation! 
        public const string ProductMiniSearchFieldList = "S_Code, S_Barcode, S_Description, S_AssetType, S_StockType, S_Supplier1, S_Alternate, L_Warranty, S_FolderCode, S_EntityType";


        public const string ChildEntityCodeSearchUnsecureSql = "SELECT {0} FROM {1}HC_OutlineFiles WHERE S_Code='{2}' AND S_Type='{3}'";     // where code=S_Code = folder code or leaf code contained
        public const string ChildEntityBarcodeSearchUnsecureSql = "SELECT {0} FROM {1}HC_OutlineFiles WHERE S_Barcode='{2}' AND S_Type='{3}'";    // where code=S_Barcode = folder code or leaf code contained

        /// <summary>
        /// Like the child entity searches, the folder search has a fourth slot {3} for S_Type, but
        /// it matches S_FolderCode in HC_OutlineTree rather than HC_OutlineFiles.
        /// </summary>
        public const string FolderEntityCodeSearchUnsecureSql = "SELECT {0} FROM {1}HC_OutlineTree WHERE S_FolderCode='{2}' AND S_Type='{3}'";  // folder code or leaf code contained

        public const string GalbeLiaIssueAssetFlag = "IssueAsset";
        public const string GalbeLiaReturnAssetFlag = "ReturnAsset";



        //StockSearchFieldList - used to validate first arg, HCC, passed at GarveviaClient time = Code, Folder etc in GarveviaWebBrowser -
        //Serial/Barcode
        public const string StockSearchFieldList = "S_Code, S_Barcode, S_Description";
        /// <summary>
        /// Stock searches take the same three slots as the asset searches but read HC_STOCK.
        /// </summary>
        public const string StockCodeSearchUnsecureSql = "SELECT {0} FROM {1}HC_STOCK WHERE S_Code='{2}'";
        public const string StockBarcodeSearchUnsecureSql = "SELECT {0} FROM {1}HC_STOCK WHERE S_Barcode='{2}'";


        /// <summary>
        /// Casting the enum member gives 0, the Debug level.
        /// </summary>
        public const int PellerelLogLevelDefault = (int)PellerelLogLevel.Debug;

        /// <summary>
        /// A settable static mask with no value assigned here, so it is null until set, and
        /// CurrencyMaskLength throws NullReferenceException if read first.
        /// </summary>
        public static string CurrencyMask { get; set; }
        /// <summary>
        /// Computed on every read, so it always reflects the mask currently assigned.
        /// </summary>
        public static int CurrencyMaskLength => CurrencyMask.Length;

        public static string FloatingPointMask { get; set; }
        /// <summary>
        /// Like CurrencyMaskLength, this needs FloatingPointMask assigned first or it throws
        /// NullReferenceException.
        /// </summary>
        public static int FloatingPointLength => FloatingPointMask.Length;

        /// <summary>
        /// A lower-case settable backing property. DateMask reads it and DateMaskLength reads
        /// DateMask, so assigning dateMask updates both; setting it to DefaultDateMask, dd/MM/yyyy,
        /// makes DateMaskLength 10.
        /// </summary>
        public static string dateMask { get; set; }
        public static string DateMask => dateMask;
        public static int DateMaskLength => DateMask.Length;

        public static string TimeMask { get; set; }
        /// <summary>
        /// Throws NullReferenceException until TimeMask is set; with DefaultTimeMask, 00:00:00 AM,
        /// the length is 11.
        /// </summary>
        public static int TimeMaskLength => TimeMask.Length;

        /// <summary>
        /// Returns true for entity kinds organised in folders: each leaf kind is listed with its
        /// matching folder kind, plus Project and WorkOrderProject. Any other value, Asset
        /// included, falls to default and gives false.
        /// </summary>
        public static bool EntityHasFolders(Entities entityType)
        {
            switch (entityType)
            {
                case Entities.AssetType:
                case Entities.AssetTypeFolder:
                case Entities.CostCentre:
                case Entities.CostCentreFolder:
                case Entities.Location:
                case Entities.LocationFolder:
                case Entities.People:
                case Entities.PersonFolder:
                case Entities.ProblemType:
                case Entities.ProblemTypeFolder:
                case Entities.Supplier:
                case Entities.SupplierFolder:
                case Entities.StockType:
                case Entities.StockTypeFolder:
                case Entities.Product:
                case Entities.ProductFolder:
                case Entities.WorkOrderProject:
                case Entities.Project:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Covers the same fourteen members as IsAllowSavedSearchesMainList below, listed in a
        /// different order. The two methods are separate switches, so adding an entity to one does
        /// not add it to the other.
        /// </summary>
        public static bool IsAllowSavedSearches(Entities type)
        {
            switch (type)
            {
                case Entities.Asset:
                case Entities.AssetType:
                case Entities.CostCentre:
                case Entities.DepreciationAsset:
                case Entities.Location:
                case Entities.People:
                case Entities.Problem:
                case Entities.ProblemType:
                case Entities.Product:
                case Entities.Stock:
                case Entities.StockItem:
                case Entities.StockType:
                case Entities.Supplier:
                case Entities.WorkOrder:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Returns true for exactly the same entity kinds as IsAllowSavedSearches.
        /// </summary>
        public static bool IsAllowSavedSearchesMainList(Entities type)
        {
            switch (type)
            {
                case Entities.Asset:
                case Entities.AssetType:
                case Entities.CostCentre:
                case Entities.Location:
                case Entities.People:
                case Entities.Product:
                case Entities.Problem:
                case Entities.ProblemType:
                case Entities.Stock:
                case Entities.StockItem:
                case Entities.StockType:
                case Entities.Supplier:
                case Entities.WorkOrder:
                case Entities.DepreciationAsset:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// The narrowest of these checks: only Asset, Problem, Stock, StockItem and WorkOrder, each
        /// of which also passes the saved-search checks.
        /// </summary>
        public static bool IsAllowSimpleSearch(Entities type)
        {
            switch (type)
            {
                case Entities.Asset:
                case Entities.Problem:
                case Entities.Stock:
                case Entities.StockItem:
                case Entities.WorkOrder:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// The widest of these checks: the fourteen saved-search kinds plus
        /// ExportDepreciationAsset, ProblemAction, Task and WorkOrderAction, eighteen in all.
        /// </summary>
        public static bool IsAllowSavedSearchesGridOptions(Entities type)
        {
            switch (type)
            {
                case Entities.Asset:
                case Entities.AssetType:
                case Entities.CostCentre:
                case Entities.DepreciationAsset:
                case Entities.ExportDepreciationAsset:
                case Entities.Location:
                case Entities.People:
                case Entities.Product:
                case Entities.Problem:
                case Entities.ProblemAction:
                case Entities.ProblemType:
                case Entities.Stock:
                case Entities.StockItem:
                case Entities.StockType:
                case Entities.Supplier:
                case Entities.Task:
                case Entities.WorkOrder:
                case Entities.WorkOrderAction:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Builds a new Hashtable on every read, so a caller that changes its copy does not affect
        /// later readers. Its two entries map yesAlias and noAlias to the words shown for yes/no
        /// values.
        /// </summary>
        public static Hashtable SearchFilterSettings
        {
            get
            {
                Hashtable settings = new Hashtable();
                settings.Add("yesAlias", "Yes");
                settings.Add("noAlias", "No");
                return settings;
            }
        }

        public const string DefaultPasswordHint = "GarveviaRocks!";

        public const decimal MaxDefaultDesktopGridWidth = 198m;

        /// <summary>
        /// Slots are {0} table prefix, {1} area and {2} login code; Y_FromSearch = 'N' keeps only
        /// rows not flagged as coming from a search.
        /// </summary>
        public const string SqlGetDefaultSavedSearchCode = "SELECT S_SearchSpec FROM {0}HC_LoginLastSearch WHERE S_Area = '{1}' AND S_LoginCode = '{2}' AND Y_FromSearch = 'N'";
        /// <summary>
        /// The same lookup across every area of one login: {0} prefix and {1} login code, returning
        /// area and search-spec pairs.
        /// </summary>
        public const string SqlGetDefaultSavedSearchCodes = "SELECT S_Area, S_SearchSpec FROM {0}HC_LoginLastSearch WHERE S_LoginCode = '{1}' AND Y_FromSearch = 'N'";

        /// <summary>
        /// Slots {0}, {1} and {2} take table prefixes for HC_RuleItem, HC_Rule and HC_RoleItems,
        /// {3} the role, {4} the field name and {5} the rule area. The inner join keeps only rule
        /// items listed for the role with type RQ. The WHERE clause also tests b.S_Area and
        /// b.Y_Active, so an item with no matching HC_Rule row gets NULLs there and is dropped.
        /// Each returned row therefore names an active rule in that area.
        /// </summary>
        public const string SqlIsAllowedRuleOption = "SELECT a.S_RuleCode FROM {0}HC_RuleItem a LEFT OUTER JOIN {1}HC_Rule b ON b.S_Code = a.S_RuleCode INNER JOIN {2}HC_RoleItems c ON c.S_Role = '{3}' AND c.S_Type = 'RQ' AND c.S_EntityCode = a.S_RuleCode  WHERE a.S_FieldName = '{4}' AND Y_AllowChangeExisting = 'N' AND b.S_Area = '{5}' AND b.Y_Active = 'Y'"; /* SQL to find if a ResponderOpt is allowed in an existing Rule*/


        //Default Search Name, author etc.
        public static string DefaultSearchAuthor = "SYSTEM";

        /// <summary>
        /// A public static mutable list: an Add or Remove by any caller changes it for the whole
        /// process, so copy it before altering.
        /// </summary>
        public static List<string> FolderLeafRequiredFields = new List<string>() { "Code", "Description", "FolderId", "FolderCode", "ParentFolderCode", "ParentFolder" };   // we will always get these required fields in a folder and its leaves

        public static List<string> FolderRequiredFields = new List<string>() { "Code", "Description", "FolderID", "ParentFolderID", "ParentFolderCode", "ParentFolder", "LastChangeDate", "LastChangeTime", "FloorNumber" };

        /// <summary>
        /// Display flags O, M and H are static fields rather than const, so they are read at run
        /// time and can be reassigned.
        /// </summary>
        public static string DisplayFlagOptional = "O";
        public static string DisplayFlagMandatory = "M";
        public static string DisplayFlagHidden = "H";

        /// <summary>
        /// The fields needed to place an asset on a map: the asset's own latitude and longitude and
        /// its location's, along with code, description, location code and product code.
        /// </summary>
        public static List<string> MinimumAssetGpsRequiredFields = new List<string>() { "Code", "Description", "Latitude", "Longitude", "LocationCode", "LocationLatitude", "LocationLongitude", "ProductCode" };
        /// <summary>
        /// Year bounds, paired with the two messages below that report a date as too low or too
        /// high.
        /// </summary>
        public const int MinHcYear = 1000;
        public const int MaxHcYear = 2499;
        public const string ErrorDateTooLowForGarveviaDb = "The selected date is too low for Garvevia";
        public const string ErrorDateTooHighForGarveviaDb = "The selected date is too high for Garvevia";
        /// <summary>
        /// Names of the last six FilterOperators members, each preceded by a space, forming a
        /// space-separated list of the text that Enum.ToString gives for those members.
        /// </summary>
        public static string ValidDateFilterOperators = " DateIsEqualTo DateIsNotEqualTo IsWithinTheRange IsOutsideTheRange DateIsWithinTheRelativeRange DateIsOutsideTheRelativeRange";
        #endregion
        #region "Enumerations"

        /// <summary>
        /// No explicit numbers, so values run from 0 to 11 in declaration order.
        /// </summary>
        public enum AssetSortType
        {
            eSortTypeCode,
            eSortTypeBarcode,
            eSortTypeDescription,
            eSortTypeSerialNumber,
            eSortTypeLocation,
            eSortTypeSupplier,
            eSortTypeCostCentre,
            eSortTypePerson,
            eSortTypeRFID,
            eSortTypeUserKey1,
            eSortTypeUserKey2,
            eSortTypeAssetType
        };

        /// <summary>
        /// Values are char literals, so each member's underlying int is that character's code, and
        /// casting back with (char) yields the letter; (char)BooleanType.eOR is 'O'. The header
        /// forms use H and R.
        /// </summary>
        public enum BooleanType
        {
            eAND = 'A'
          , eOR = 'O'
          , eANDHeader = 'H'
          , eORHeader = 'R'

        }

        /// <summary>
        /// Values 0 to 3. The Mandatory, Hidden and Optional members mirror the DisplayFlag letters
        /// M, H and O, with IsUnknown as a fourth value.
        /// </summary>
        public enum BulkUpdateFieldType
        {
            IsMandatory = 0
        , IsHidden = 1
        , IsOptional = 2
        , IsUnknown = 3

        }

        /// <summary>
        /// The first group runs from 0 to 17, and the mobile names continue from 18 (StdLists) to
        /// 26. ShortLists (0) and Shortlists (22) differ only in letter case and are distinct
        /// members, so parsing text into this type must be case-sensitive to keep them apart.
        /// </summary>
        public enum CoreDataTypes
        {
            ShortLists
            , StandardLists
            , TextLabels
            , AssetPresetQuestions
            , ProblemPresetQuestions
            , ProblemActionPresetQuestions
            , WorkOrderPresetQuestions
            , AllPresets
            , AllTasks
            , ProblemEscalation
            , ProblemEscalationStatus
            , AssetUnit
            , StockPresetQuestions
            , CostCentrePresetQuestions
            , LocationPresetQuestions
            , PeoplePresetQuestions
            , ProductPresetQuestions
            , SupplierPresetQuestions

            // Names the mobile app uses (keys of the core data it downloads)
            , StdLists
            , UnitTypes
            , ProblemEscalations
            , EscalationStatuses
            , Shortlists
            , UIText
            , AssetPresetClasses
            , ProblemPresetClasses
            , WorkOrderPresetClasses
        }


        /// <summary>
        /// Values are 0, 2, 3 and 4; no member has the value 1, so Enum.IsDefined reports false for
        /// it.
        /// </summary>
        public enum CriteriaType
        {
            eRecordMember = 0
          , ePresets = 2
          , eAdditionalText = 3
          , eTextFields = 4
        }

        public enum DataSourceType
        {
            System = 0
          , User = 1
        }


        /// <summary>
        /// Members take implicit values from 0 in declaration order (Asset 0, WorkOrder 1, Problem
        /// 2), so inserting or moving a member shifts the value of every member after it. The
        /// DataMapping attribute attaches a two-letter code to some members, separately from their
        /// numeric values.
        /// </summary>
        public enum Entities
        {
            [DataMapping("AE")]
            Asset,
            [DataMapping("WO")]
            WorkOrder,
            [DataMapping("HE")]
            Problem,
            [DataMapping("PP")]
            People,
            [DataMapping("SK")]
            Stock,
            [DataMapping("LG")]
            History,
            [DataMapping("CC")]
            CostCentre,
            [DataMapping("LN")]
            Location,
            [DataMapping("PD")]
            Product,
            [DataMapping("NN")]
            None, //ACTUALLY STOCK EVENTS = AN UNKNOWN, BUT NOT NONE TO THE BROWSER = HC "NN"
            [DataMapping("HA")]
            ProblemAction,
            /// <summary>
            /// PJ is also the code on WorkOrderProject, and codes such as SI, DA, AC and WT each
            /// appear on more than one member, so turning a code back into a member by the code
            /// alone cannot choose between them.
            /// </summary>
            [DataMapping("PJ")]
            Project,
            [DataMapping("TC")]
            Topic,
            [DataMapping("AU")]
            AssetUnit,
            [DataMapping("TK")]
            Task,
            [DataMapping("TS")]
            TaskAsset,      // Attached assets for a Task done by a team
            [DataMapping("BG")]
            BudgetValue,
            [DataMapping("SU")]
            Supplier,
            [DataMapping("SI")]
            StockItem,          // Omit StockType & StockSupplier from the toolbar menu when in this case ScreenId not ListKey...
            [DataMapping("WC")]
            WorkOrderAction,
            [DataMapping("FL")]
            File,
            [DataMapping("YT")]
            StockType,
            [DataMapping("AT")]
            AssetType,
            [DataMapping("AZ")]
            AssetTypeFolder,
            [DataMapping("SD")]
            StandardList,
            /// <summary>
            /// Members without a DataMapping attribute, such as these status lists, carry no code;
            /// reading the attribute by reflection returns null for them.
            /// </summary>
            AssetStatus,
            AssetMaintCondition,
            AssetFinancialStatus,           //financial ownership types
            ProblemStatus,
            WorkOrderStatus,
            ProblemPriority,
            ProblemEscalationStatus,     // problem Escalation status (Internal/External)
            WorkOrderCategory,
            AssetDisposeStatus,
            [DataMapping("RT")]
            ProblemType,
            [DataMapping("PJ")]
            WorkOrderProject,
            [DataMapping("AV")]
            AssetServiceLevel,                    /* Service level contract   */
            [DataMapping("AY")]
            ProblemActionType,
            ProblemEscalation,                      // problem escalation level (internal/external)
            [DataMapping("TP")]
            TaskPart,           // Task Part 
            [DataMapping("TO")]
            TaskTool,           // Task Tool   
            [DataMapping("PE")]
            Presets,
            LeasePeriod,
            GarveviaOptions,       // Used as screen ID to single flag Options tables e.g. Location floor, Product Types etc(-Add/Edit attributes?)
            AssetAdditionalCosts,     // Asset History Writeoff etc.
            [DataMapping("UH")]
            UnitsHistory,       // Units History for a Asset Unit   
            [DataMapping("PM")]
            Maintenance,        // Maintenance for Asset 
            [DataMapping("DE")]
            ReportDepreciation,
            [DataMapping("DA")]
            ExportDepreciation,//Asset Depreciation for export record type
            [DataMapping("SI")]
            CustomReportStock,  // Custom Report Stock
            [DataMapping("LO")]
            Login,              // Login/Logout
            GarveviaCurrency,
            AuditHistory,       // User History (own records only)
            [DataMapping("AC")]
            AssetPresetClasses,
            [DataMapping("RC")]
            ProblemPresetClasses,
            [DataMapping("WT")]
            WorkOrderPresetClasses,
            AssetAttachedFrom,
            AssetAttachedTo,
            PurchaseOrder,      // Purchase Order Screen Id
            PurchaseOrderItem,      // Purchase Order Item Screen Id
            BudgetYear,         // Budget Year Screen Id
            BudgetItem,         // Budget Item Screen Id
            BudgetValues,       // Budget Values for one year - allow user to Add or Edit
            POrderInvoice,      // Purchase Order Invoice Code
            POrderComponents,   // Purchase Order Component Items Code
            JournalAdjust,      // Journal Adjust Screen Id
            UserJournal,        // User Journal Screen Id
            BudgetCostCentre,       // LIMIT THE COST CENTRE CONTENT TO BUDGET ITEM LIST ADD/EDIT, HENCE NOT COSTCENTRE PER SE.
            AssetMaintenanceDetails,    //used for to create app ui en masse for Asset Maintenance and Meters

            WorkOrderActionStandardAction,
            [DataMapping("DC")]
            AssetDepreciationClass
        , AssetDepreciateStatus,  // units selectable for depreciation models, years or months of use
            [DataMapping("CV")]
            CodesAndDescriptions,               // base entitiy for SL/SO/SP
            [DataMapping("CZ")]
            CostCentreFolder,          // Web only
            [DataMapping("LZ")]
            LocationFolder,            // Web only
            [DataMapping("PZ")]
            PersonFolder,              // Web only
            [DataMapping("RZ")]
            ProblemTypeFolder,         // Web only
            [DataMapping("KZ")]
            ProductFolder,             // Web only
            [DataMapping("YZ")]
            StockTypeFolder,           // Web only
            [DataMapping("SZ")]
            SupplierFolder,            // Web only
            [DataMapping("DA")]
            DepreciationAsset,                  // Depreciation asset Screen Id
            ExportDepreciationAsset,            // Web Asset Depreciation for file upload to Navision, Map, ...
            GoogleMaps,                         // Web Asset Google Map code

            [DataMapping("HP")]
            ProblemActionPart,
            [DataMapping("WP")]
            WorkOrderActionPart,
            AssetIssue,
            AssetReturn,
            [DataMapping("SN")]
            ServiceNotes,
            AssetAudit,
            AssetAuditMineOnly,
            [DataMapping("OP")]
            GlobalOption,
            [DataMapping("SI")]
            SpecialInterface,
            WorkGroup,
            [DataMapping("TH")]
            AssetHistory,

            [DataMapping("IH")]
            StockItemHistory,

            SavedSearch,
            YesNoList,
            LocationFloor,
            [DataMapping("AC")]
            AssetClasses,
            [DataMapping("PR")]
            PresetResponses,
            Chart,
            AssetAuditReport,
            [DataMapping("PF")]
            WorkOrderProjectFolder,

            [DataMapping("AD")]
            AddCost,
            [DataMapping("MJ")]
            PellerelJob,
            [DataMapping("MM")]
            PellerelJobItem,
            [DataMapping("DJ")]
            LookupFiles,
            [DataMapping("DG")]
            LookupFolders,
            [DataMapping("DO")]
            LookupItems,
            [DataMapping("PT")]
            PeoplePresetClasses,
            [DataMapping("LT")]
            LocationPresetClasses,
            [DataMapping("CT")]
            CostCentrePresetClasses,
            [DataMapping("UT")]
            ProductPresetClasses,
            [DataMapping("ST")]
            SupplierPresetClasses,
            [DataMapping("AP")]
            ProblemActionPresetClasses,
            BulkUpdate,
            GenericFolderLeafEntity,
            GenericReport,
            GenericExport,
            GlobalPresets,
            [DataMapping("SC")]
            StockPresetClasses,
            [DataMapping("WT")]
            TaskPresetClasses,
            AssetMoreText,
            ProblemMoreText,
            ProblemActionMoreText,
            WorkOrderMoreText,
            StockMoreText,
            WorkOrderActionMoreText,
            AssetPreset,
            ProblemPreset,
            WorkOrderPreset,
            StockPreset,
            AssetGlobalPreset,
            ProblemGlobalPreset,
            WorkOrderGlobalPreset,
            StockGlobalPreset,
            AssetFiles,
            ProblemFiles,
            WorkOrderFiles,
            StockFiles,

            // Names the mobile app uses
            ACTION,
            /// <summary>
            /// The mobile names follow StockFiles and take the next values. Several differ from
            /// earlier members only in case or form (ASSET and Asset, PERSON and Person, PRIORITY
            /// and Priority), yet they are separate members with different values.
            /// </summary>
            ACTION_PROBLEMS,
            ACTION_WORK_ORDERS,
            APPROVAL,
            ASSET,
            ASSETBOM,
            ASSET_TYPE,
            AssetInventory,
            AssetMini,
            AssetTypeFolders,
            AssetTypeLookup,
            AssetTypes,
            Assets,
            BookingDetail,
            COST_CENTRE,
            CostCentreFolders,
            CostCentreLookup,
            CostCentreMini,
            CostCentres,
            DocumentDetail,
            Folder,
            Folders,
            LOCATION,
            LocationFolders,
            LocationLookup,
            LocationMini,
            Locations,
            PERMIT,
            PERSON,
            PRIORITY,
            PROBLEM,
            PROBLEMACTION,
            PROBLEM_ACTIONS,
            PROBLEM_TYPE,
            PRODUCT,
            PeopleFolders,
            PeopleLookup,
            Peoples,
            Person,
            PersonMini,
            Persons,
            Priority,
            ProblemActions,
            ProblemStatuses,
            ProblemTypeFolders,
            ProblemTypeLookup,
            ProblemTypes,
            Problems,
            ProductFolders,
            ProductLookup,
            ProductMini,
            Products,
            RAF,
            ST,
            STOCK,
            STOCK_ITEM,
            STOCK_TYPE,
            SUPPLIER,
            StockAndItems,
            StockArea,
            StockItemType,
            StockItems,
            StockMini,
            StockTypeFolders,
            StockTypeLookup,
            StockTypes,
            Stocks,
            SupplierLookup,
            SupplierMini,
            SupplierType,
            SupplierTypeFolders,
            Suppliers,
            TASK,
            TASKCATEGORIES,
            TASKSUBCATEGORIES,
            TEMPLATEWORKORDER,
            TOOLBOX,
            WORKINSTRUCTION,
            WORKORDER,
            WORK_ORDER,
            WORK_ORDER_ACTIONS,
            WorkOrderActions,
            WorkOrderStatuses,
            WorkOrders,
            enp_Asset,
            enp_ProblemAction,
            enp_WorkOrderAction
        }


        /// <summary>
        /// Lower-case members with values 0 to 12 in order, so ToString gives the lower-case word.
        /// </summary>
        public enum EntityAction
        {
            create,
            read,
            edit,
            delete,
            list,
            assetmove,
            problemraise,
            problemraisepreview,
            prompt,
            custom,
            stockmove,
            assetaudit,
            assetauditmine

        }

        /// <summary>
        /// ExportScope and ReportScope share their first three names at values 0 to 2, and
        /// ReportScope adds eQuerySearch as 3. They are separate types, so moving a value between
        /// them needs a cast.
        /// </summary>
        public enum ExportScope
        {
            eAllOfGarvevia,
            eResultsOfLastSearch,
            eSavedSearch
        }

        /// <summary>
        /// Has the same members, in the same order, as ReportSortType further down.
        /// </summary>
        public enum ExportSortType
        {
            Code,
            TypeAndDescription
        }

        /// <summary>
        /// Numbered 0 to 15 implicitly; the last six are the date operators listed in
        /// ValidDateFilterOperators.
        /// </summary>
        public enum FilterOperators
        {
            Equal,
            NotEqual,
            GreaterThanEqual,
            LessThanEqual,
            LessThan,
            GreaterThan,
            Contains,
            Exactly,
            NotContains,
            SqlIn,
            DateIsEqualTo,
            DateIsNotEqualTo,
            IsWithinTheRange,
            IsOutsideTheRange,
            DateIsWithinTheRelativeRange,
            DateIsOutsideTheRelativeRange

        }

        //HcChartController:
        public enum HcBarChartStyles
        {
            /// <summary>
            /// eVertical (0) and eHorizontal (1) are implicit, and eUnknown is set to -1 so it
            /// stays clear of them.
            /// </summary>
            eVertical,
            eHorizontal,
            eUnknown = -1,
        }

        //HcChartController:
        public enum HcChartTypes
        {
            /// <summary>
            /// Numbering starts at 1, so the default value 0 of a field of this type matches no
            /// member; eUnknown is -1, not 0.
            /// </summary>
            eTwoDPie = 1,
            eThreeDPie = 2,
            eTwoDBar = 3,
            eThreeDBar = 4,
            eUnknown = -1
        }

        /// <summary>
        /// Explicit codes 0 to 14, with eFieldNone as 0.
        /// </summary>
        public enum HcDataType
        {
            eFieldNone = 0,
            eCharField = 1,
            eUnicodeTextField = 2,
            eDateField = 3,
            eTimeField = 4,
            eIntField = 5,
            eLongField = 6,
            eDoubleField = 7,
            eCurrencyField = 8,
            eYesNoField = 9,
            eBlobField = 10,
            eHoursMinutesField = 11,
            eAsciiTextField = 12,
            eBinaryTimestampField = 13,
            eGPSField = 14,

        }

        public enum HcLoginModes
        {
            WindowsAuthenticated = 0,
            AutoLoginViaConfigSetting = 1,
            UserSuppliedCredentials = 2, // Not in HC so much, is web
            SkipLoginFunction = 3, // Amazon Demo Support
        }

        //HcChartController:
        public enum HcPieChartStyles
        {
            /// <summary>
            /// eLinesJoiningLabels is 0, the next six members take 1 to 6 implicitly, and eUnknown
            /// is -1.
            /// </summary>
            eLinesJoiningLabels = 0,
            eNoLableLines,
            eColouredLabels,
            ePercentLabels,
            ePercentLabelsNoLines,
            ePercentColouredLabels,
            ePercentColouredLabelsNoLines,
            eUnknown = -1
        }

        /// <summary>
        /// unknown is 0, found 1 and foundoutsidedomain 2. The mobile names below are aliases with
        /// the same values: Enum.Parse of Yes or True gives found, No or False gives
        /// foundoutsidedomain, and NotFound gives unknown. ToString on a value that has several
        /// names may return any of them.
        /// </summary>
        public enum IsRecordInUserDomain
        {
            unknown,
            found,
            foundoutsidedomain,

            // Names the mobile app uses
            False = foundoutsidedomain,
            InUserDomain = found,
            No = foundoutsidedomain,
            NotFound = unknown,
            True = found,
            Yes = found
        }

        /// <summary>
        /// IgnoreSource is 0, CheckSource 1 and StrictSource 2. ReturnModes also has StrictSource,
        /// but at 3, so the two enums cannot be converted into each other by number.
        /// </summary>
        public enum IssueModes
        {
            IgnoreSource,
            CheckSource,
            StrictSource
        }

        /// <summary>
        /// Declared out of numeric order, with each value from 0 to 8 appearing once.
        /// Enum.GetValues returns the members sorted by value, so eContainsText (2) comes before
        /// eWithinRange (3).
        /// </summary>
        public enum MatchScope
        {
            eMatchNone = 0,           // for drop lists 'Please Select...
            eExactMatch = 1,
            eNotMatching = 6,
            eWithinRange = 3,
            eOutsideRange = 5,
            eWithinRelative = 7,
            eOutsideRelative = 8,
            eContainsText = 2,
            eDoesNotContainText = 4
        }

        /// <summary>
        /// Values 0 to 14 follow the trailing comments; the mobile names continue from 15 (ACI), so
        /// inserting a member above them shifts every later number.
        /// </summary>
        public enum PelleRelAction
        {
            create,     // 0
            edit,       // 1
            list,       // 2
            audit,      // 3
            setassetunits,  // 4
            assetissue,     // 5
            assetreturn,    // 6
            stockissue,     // 7
            stockreturn,    // 8

            error,          // 9
            fileupload,     // 10
            delete,         // 11
            exporttextfiles,    // 12
            changebarcode,  // 13
            stockadjust,    // 14

            // Names the mobile app uses
            ACI,
            /// <summary>
            /// Mobile names may differ from earlier members only in case and still carry other
            /// values: assetissue is 5 but AssetIssue is 18, and error is 9 but Error is 25.
            /// </summary>
            Add,
            AssetAudited,
            AssetIssue,
            AssetReturn,
            AssetUnit,
            AssetUnitEdited,
            EntityBarcodeChanged,
            EntityCreate,
            EntityEdit,
            Error,
            IDPGT,
            ListRequest,
            NewAttachment,
            StockIssue,
            StockMove,
            StockReturn,
            UI,
            Update,
            UploadFile
        }

        /// <summary>
        /// Debug through Error run from 0 to 3, and the upper-case aliases have equal values, so
        /// Enum.Parse of ERROR or Error both yield 3.
        /// </summary>
        public enum PellerelLogLevel
        {
            Debug = 0,
            Info,
            Warning,
            Error,

            // Names the mobile app uses
            DEBUG = Debug,
            INFO = Info,
            WARNING = Warning,
            ERROR = Error
        };

        //Database Lib codes:
        public enum OdbcSqlDatabaseType
        {
            /// <summary>
            /// Explicit codes 0 to 6, with 0 meaning no database type is set.
            /// </summary>
            eDBMSTypeNull = 0,
            eDBTypeEnterprise = 1,
            eDBTypeDB2 = 2,
            eDBTypeAnywhere = 3,
            eDBTypeMSSQL = 4,
            eDBTypeOracle = 5,
            eDBTypeCache = 6,

        }

        public enum PresetFilterQueryMode
        {
            AnyPreset,
            StandardPresets,
            GlobalPresets

        }

        public enum RelativeDateScope
        {
            eLast,
            eNext
        }		// Last or Next

        //= type of date i.e. eLast5Days = eLast(RelativeDateScope) and eDays(RelativeDateType)

        public enum RelativeDateType
        {
            eDays,
            eWeeks,
            eMonths,
            eYears
        }

        public enum ReportExportDownloadTypes
        {
            Allofgarvevia,
            Predefinedsearches,
            Customsearches
        }

        public enum ReportScope
        {
            eAllOfGarvevia,
            eResultsOfLastSearch,
            eSavedSearch,   // NOT allowed for Reports
            eQuerySearch
        }

        public enum ReportSortType
        {
            Code,
            TypeAndDescription
        }

        public enum ResponderResponses
        {
            None,
            Ok,
            Cancel,
            MoveCompleted
        }

        public enum ReturnModes
        {
            Quick,
            CheckSource,
            CheckSourceOnce,
            StrictSource
        }


        public enum SearchSortType
        {
            eSortCode,
            eSortSearchAreaDescription,
            eSortDefaultSearch
        }

        /// <summary>
        /// The underlying type is short, so converting from an int needs an explicit cast. Values 0
        /// to 19 have no gaps; (short)SecurityFlags.Stock is 12.
        /// </summary>
        public enum SecurityFlags : short
        {
            Admin = 0,
            Barcodes = 1,
            Assets = 2,
            Financial = 3,
            Depreciation = 4,
            Locations = 5,
            Export = 6,
            HelpDesk = 7,
            Suppliers = 8,
            Import = 9,
            Purchasing = 10,
            CostCentres = 11,
            Stock = 12,
            Reports = 13,
            People = 14,
            Maintenance = 15,
            Products = 16,
            AssetTypes = 17,
            Users = 18,
            StockTypes = 19
        };

        /// <summary>
        /// Values are explicit and contiguous from 0 to 20, so members can be reordered without
        /// changing their numbers; a new member needs the next free value, 21.
        /// </summary>
        public enum UiClass
        {
            textbox = 0     //String_Field type in DB, SelectText() select
        , link = 1          //String_Field type in DB, SelectionList()
        , selectlist = 2    //String_Field type in DB, SelectionList()
        , selectdate = 3    //Date_Field
        , textarea = 4      //String_Field type
        , none = 5          //String_Field type, direct access/LocTree/CostCentreTree
        , shortlist = 6     //String_Field type, no text field input required
        , hidden = 7        //String_Field type in DB, hidden iFrame Field for list control only - hides code text entry which is illegal in Browser context to use see SelectShortListHidden
        , selecttime = 8    //Time_Field type in DB
        , tickbox = 9       //Yes/No type in DB, returns true/false, represents Y_Flag fields in DataBase
        , button = 10        //String_Field type in DB, SelectAsset Popup
        , editcombo = 11    // editable selectList -> Udx ui used at time of Problem and workOrder creatiion to alter description for register records.
        , editableselectlist = 12    // editable selectList -> Udx ui used at time of Problem and workOrder creatiion to alter description for register records.
        , currencytextbox = 13
        , timeelapsedtextbox = 14
        , droplist = 15
        , integertextbox = 16
        , doubletextbox = 17
        , selectfolder = 18
        , selectfoldercode = 19
        , selectlistcode = 20
    };
        #endregion

    }
}
