/*
 * Answers the base class's web api calls from the files of an exported, key-protected zip archive
 * instead of the network. Initialise must run first: it empties and recreates a cache folder,
 * extracts the archive into it, loads the manifest and turns each extracted file name into
 * metadata. Every read then goes through ReadFile, which finds the manifest entry for an entity,
 * page and type suffix and then the extracted file with that entry's file name. Core data lists
 * come out of one json object on the GarveviaOptions page, and folder calls reach their folder
 * entity through the shared dictionary. Calls the archive holds nothing for throw
 * NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using BRARENEX.MobileBase.Media;
using GalmeVio;
using GalmeVio.UI.Mobile;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PelleRel.Common.Diagnostics;
using PelleRel.Common.Exceptions;
using PelleRel.Common.LocalModel;
using PelleRel.Common.Utils;

namespace PelleRel.Common.Sync
{
    /// <summary>
    /// Class GarveviaFileApi.
    /// Implements the <see cref="PelleRel.Common.Sync.GarveviaApi" /> for the disconnected mode: the calls are answered
    /// from the files of a .micatx archive exported by GarveVia instead of the web api.
    /// The archive is a zip protected by the archive key. It holds the manifest (a json list of UiSerialisedDbFile)
    /// and one file per page of each data set, named as FileExportUtil.BuildDExportTextFilename names it
    /// (Entity_UserId_Page_[TypeSuffix_]DateTime_RecordCount.txt) and holding the json the web api answers for that page.
    /// </summary>
    /// <seealso cref="PelleRel.Common.Sync.GarveviaApi" />
    public class GarveviaFileApi : GarveviaApi
    {

        #region const variables

        /// <summary>
        /// Read from the root of the extracted archive; its name has no underscores, so
        /// GetFileApiMetadata rejects it as a data file.
        /// </summary>
        public const string ManifestFileName = "Manifest.txt";
        /// <summary>
        /// Subfolder of the app cache path; Initialise deletes and recreates it on every call, so a
        /// second archive replaces all files of the first.
        /// </summary>
        public const string ArchiveFolderName = "Disconnected";
        /// <summary>
        /// Message of the Unauthorized exception thrown when the user id or the password does not
        /// match the archive's credential.
        /// </summary>
        public const string InvalidLoginText = "Invalid user name or password";
        /// <summary>
        /// Appended to the call's name, giving messages such as "GetMiniAssetJson is not available
        /// in disconnected mode".
        /// </summary>
        public const string NotAvailableText = "is not available in disconnected mode";
        /// <summary>
        /// Type suffix of the login security page, which GetLoginSecurityJsonAsync reads as page 0
        /// of the Login entity.
        /// </summary>
        public const string SecurityTypeSuffix = "Security";

        #endregion

        #region variables and properties

        /// <summary>
        /// Null until Initialise runs; filled only with files whose names parse, and also the
        /// source of the record counts GetAggregateJson sums.
        /// </summary>
        public List<FileApiMetadata> m_FileApiMetadataList; // the data files found in the archive
        /// <summary>
        /// ReadFile looks a page up here first; a file on disk that the manifest does not list is
        /// never read.
        /// </summary>
        public List<UiSerialisedDbFile> m_ManifestFileList; // the data files the archive's manifest lists
        /// <summary>
        /// Ends with a separator, so file names are appended to it directly.
        /// </summary>
        protected string m_ArchiveFolder; // where the archive is extracted

        /// <summary>
        /// The folder entity of each tree entity, as the aggregate names them
        /// </summary>
        protected static readonly Dictionary<string, string> m_FolderEntities = new Dictionary<string, string>
        {
            { G.Entities.Locations.ToString(), G.Entities.LocationFolders.ToString() },
            { G.Entities.People.ToString(), G.Entities.PeopleFolders.ToString() },
            { G.Entities.Product.ToString(), G.Entities.ProductFolders.ToString() },
            { G.Entities.CostCentre.ToString(), G.Entities.CostCentreFolders.ToString() },
            { G.Entities.AssetType.ToString(), G.Entities.AssetTypeFolders.ToString() },
            { G.Entities.ProblemType.ToString(), G.Entities.ProblemTypeFolders.ToString() },
            { G.Entities.StockItemType.ToString(), G.Entities.StockTypeFolders.ToString() },
            { G.Entities.SupplierType.ToString(), G.Entities.SupplierTypeFolders.ToString() }
        };

        #endregion

        #region methods

        /// <summary>
        /// Extracts the archive with the archive key and reads its manifest and the list of its data files.
        /// </summary>
        /// <param name="_FilePath">The path of the .micatx archive</param>
        /// <param name="_ArchiveKey">The key the archive is protected with</param>
        /// <returns>The user id the archive was exported for</returns>
        public string Initialise(string _FilePath, string _ArchiveKey)
        {
            Log.Info("Initialising the disconnected archive " + _FilePath);

            // Both lists are reset so that nothing from an earlier archive survives a second
            // Initialise.
            m_FileApiMetadataList = new List<FileApiMetadata>();
            m_ManifestFileList = new List<UiSerialisedDbFile>();
            m_ArchiveFolder = MediaHelper.GetAppCachePath() + ArchiveFolderName + Path.AltDirectorySeparatorChar;

            // The recursive delete clears files left by a previous extraction, which
            // Directory.GetFiles below would otherwise pick up as data files.
            if (Directory.Exists(m_ArchiveFolder))
            {
                Directory.Delete(m_ArchiveFolder, true);
            }
            Directory.CreateDirectory(m_ArchiveFolder);

            // Extraction needs the archive key; everything after this reads the extracted copies,
            // not the archive.
            MediaHelper.ExtractZipFile(_FilePath, m_ArchiveFolder, _ArchiveKey);

            // Json.NET gives null for a manifest holding "null", and the fallback keeps the list
            // non-null so ReadFile can search it.
            m_ManifestFileList = JsonConvert.DeserializeObject<List<UiSerialisedDbFile>>(MediaHelper.ReadFile(m_ArchiveFolder + ManifestFileName))
                                 ?? new List<UiSerialisedDbFile>();

            // Only the top level of the folder is scanned; files in subfolders are not listed.
            foreach (string filePath in Directory.GetFiles(m_ArchiveFolder))
            {
                FileApiMetadata metadata = GetFileApiMetadata(filePath);
                if (metadata != null)
                {
                    m_FileApiMetadataList.Add(metadata);
                }
            }

            Log.Debug($"Disconnected archive: {m_ManifestFileList.Count} files in the manifest, {m_FileApiMetadataList.Count} data files");

            // The user id comes from the first parsed data file in the order Directory.GetFiles
            // returned them; it is null when no file name parsed.
            return m_FileApiMetadataList.FirstOrDefault()?.UserId;
        }

        /// <summary>
        /// Reads the metadata of a data file from its name: Entity_UserId_Page_[TypeSuffix_]DateTime_RecordCount
        /// </summary>
        /// <param name="_FilePath">The path of the data file</param>
        /// <returns>The metadata, or null when the name is not the name of a data file</returns>
        protected FileApiMetadata GetFileApiMetadata(string _FilePath)
        {
            // Underscore is the only separator, so an entity or user id holding one shifts every
            // part. Example: "Login_U1_0_Security_<stamp>_1" gives six parts: entity Login, user
            // U1, page 0, records 1, and the stamp second to last; the type suffix is not kept.
            List<string> parts = Path.GetFileNameWithoutExtension(_FilePath).Split('_').ToList();
            // A leading "OT" part is dropped so the entity, user id and page fall at the same
            // positions as in other names.
            if (parts[0] == "OT")
            {
                parts.RemoveAt(0);
            }

            // Fewer than five parts, or a page or record count that is not an integer, marks the
            // file as not a data file, and Initialise skips it.
            if (parts.Count < 5 || !int.TryParse(parts[2], out int page) || !int.TryParse(parts[parts.Count - 1], out int records))
            {
                return null;
            }

            // The date and time always sit second to last, whether or not a type suffix comes
            // before them.
            string dateTime = parts[parts.Count - 2];
            return new FileApiMetadata
            {
                Entity = parts[0],
                UserId = parts[1],
                PageNumber = page,
                TotalRecords = records,
                FileExportDateTime = dateTime.Length >= 14 && DateTime.TryParseExact(dateTime.Substring(0, 14), "yyyyMMddHHmmss",
                    CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime exportDateTime) ? exportDateTime : (DateTime?)null,
                FilePath = _FilePath
            };
        }

        /// <summary>
        /// Reads a page of a data set from the archive.
        /// </summary>
        /// <param name="_Entity">The entity of the data set</param>
        /// <param name="_PageNumber">The page to read</param>
        /// <param name="_TypeSuffix">The type suffix of the file, if any</param>
        /// <returns>The json of the page, or null when the archive has no such page</returns>
        protected string ReadFile(string _Entity, int _PageNumber = 0, string _TypeSuffix = null)
        {
            // A null suffix and an empty one are treated as equal, so callers passing no suffix
            // find entries exported with none.
            UiSerialisedDbFile file = m_ManifestFileList?.FirstOrDefault(x => x.Entity.ToString() == _Entity && x.Page == _PageNumber
                                                                                && (x.TypeSuffix ?? "") == (_TypeSuffix ?? ""));
            // With no manifest entry the predicate is false for every file, so metadata stays
            // null; the match compares the file name only, not the folder.
            FileApiMetadata metadata = m_FileApiMetadataList?.FirstOrDefault(x => file != null && MediaHelper.GetFileName(x.FilePath) == file.Filename);

            Log.Debug($"GarveviaFileApi ReadFile {_Entity} page {_PageNumber} {_TypeSuffix} = {metadata?.FilePath}");

            // Callers get null json when either lookup fails, not an exception.
            return metadata == null ? null : MediaHelper.ReadFile(metadata.FilePath);
        }

        /// <summary>
        /// Reads a page of a data set from the archive.
        /// </summary>
        protected Task<string> ReadFileAsync(G.Entities _Entity, int _PageNumber = 0)
        {
            // The read is synchronous; the task is already complete when returned.
            return Task.FromResult(ReadFile(_Entity.ToString(), _PageNumber));
        }

        /// <summary>
        /// Reads one list of the core data of the archive.
        /// </summary>
        /// <param name="_Key">The key of the list in the core data</param>
        /// <returns>The json of the list, or null when the archive has none</returns>
        protected string ReadCoreData(string _Key)
        {
            // Core data is page 0 of GarveviaOptions with no suffix; each list is one property of
            // that json object.
            string json = ReadFile(G.Entities.GarveviaOptions.ToString());
            // The property is re-serialised compactly; a missing page or key gives null.
            return string.IsNullOrEmpty(json) ? null : JObject.Parse(json)[_Key]?.ToString(Formatting.None);
        }

        /// <summary>
        /// Answers a call the archive holds nothing for.
        /// </summary>
        protected Task<T> NotAvailable<T>(string _Call)
        {
            // Throws when called instead of returning a faulted task, so the overrides below fail
            // before any await starts.
            throw new NotSupportedException($"{_Call} {NotAvailableText}");
        }

        #endregion

        #region login

        protected override Task<string> GetTestConnectionJsonAsync() => NotAvailable<string>(nameof(GetTestConnectionJsonAsync));

        /// <summary>
        /// Checks the user id and the password against the credential of the archive, which holds the password's SHA256.
        /// </summary>
        protected override Task<string> GetLoginAuthenticationJsonAsync(string _Username, string _Password)
        {
            // With no Login page, "{}" gives a credential with null fields, and the check below
            // then throws Unauthorized.
            Credential credential = JsonConvert.DeserializeObject<Credential>(ReadFile(G.Entities.Login.ToString()) ?? "{}");

            // The user id is compared ignoring case; the password only matches when the archive
            // stores it in exactly the form ToSHA256 returns, and a null password is hashed as an
            // empty one.
            if (!string.Equals(credential.Username, _Username, StringComparison.OrdinalIgnoreCase)
                || credential.Password != (_Password ?? "").ToSHA256())
            {
                throw new GarveviaWebApiException(HttpStatusCode.Unauthorized, InvalidLoginText);
            }

            // The hash is cleared before the credential is returned as json.
            credential.Password = null;
            return Task.FromResult(JsonConvert.SerializeObject(credential));
        }

        protected override Task<string> GetLoginSecurityJsonAsync()
        {
            // The security page is stored as its own file under the Login entity with the Security
            // type suffix.
            return Task.FromResult(ReadFile(G.Entities.Login.ToString(), 0, SecurityTypeSuffix));
        }

        protected override Task<string> GetLabelsJsonAsync(string _EntityType)
        {
            // Labels sit inside the UIText list of the core data, one property per entity type; a
            // missing list or type gives null.
            string uiText = ReadCoreData("UIText");
            return Task.FromResult(string.IsNullOrEmpty(uiText) ? null : JObject.Parse(uiText)[_EntityType]?.ToString(Formatting.None));
        }

        #endregion

        #region core data, folders and leaves

        /// <summary>
        /// Returns the whole GarveviaOptions page, of which ReadCoreData takes single keys.
        /// </summary>
        protected override Task<string> GetCoreDataJson() => ReadFileAsync(G.Entities.GarveviaOptions);

        /// <summary>
        /// Falls back to an empty array, while the preset class calls below give null when their
        /// key is missing.
        /// </summary>
        protected override Task<string> GetStandardListsJson() => Task.FromResult(ReadCoreData("StdLists") ?? "[]");

        protected override Task<string> GetAllAssetPresetClassesWithQuestionsJson() => Task.FromResult(ReadCoreData(G.Entities.AssetPresetClasses.ToString()));

        protected override Task<string> GetAllProblemPresetClassesWithQuestionsJson() => Task.FromResult(ReadCoreData(G.Entities.ProblemPresetClasses.ToString()));

        protected override Task<string> GetAllWorkOrderPresetClassesWithQuestionsJson() => Task.FromResult(ReadCoreData(G.Entities.WorkOrderPresetClasses.ToString()));

        /// <summary>
        /// Counts the folders and leaves of each tree in the archive.
        /// </summary>
        protected override Task<string> GetAggregateJson(string _LastChangeDate, bool _IsUnsecure)
        {
            // Sums TotalRecords over all pages of each tree entity and of its folder entity, taken
            // from file names, not the manifest. Example: Locations pages of 100 and 40 records
            // give 140; an entity with no files gives 0. The date and unsecure arguments are not
            // used.
            Dictionary<string, int> aggregate = m_FolderEntities.Keys.Concat(m_FolderEntities.Values)
                .ToDictionary(e => e, e => m_FileApiMetadataList.Where(x => x.Entity == e).Sum(x => x.TotalRecords));
            return Task.FromResult(JsonConvert.SerializeObject(aggregate));
        }

        protected override Task<string> GetFoldersByPagingJson(string _Entity, int _PageNumber, int _PageSize, string _LastChangeDate)
        {
            // The folder data of a tree lives under its folder entity; an entity not in the
            // dictionary gives null. Page size and date are not used.
            return Task.FromResult(m_FolderEntities.TryGetValue(_Entity, out string folderEntity) ? ReadFile(folderEntity, _PageNumber) : null);
        }

        protected override Task<string> GetLeavesByPagingJson(string _Entity, int _PageNumber, int _PageSize, string _LastChangeDate)
        {
            // Leaves are stored under the tree entity's own name; only the page number picks the
            // file.
            return Task.FromResult(ReadFile(_Entity, _PageNumber));
        }

        protected override Task<string> GetMiniFoldersJson(string _LastChangeDate) => NotAvailable<string>(nameof(GetMiniFoldersJson));

        protected override Task<string> GetMiniFolderLeafsJson(string _LastChangeDate) => NotAvailable<string>(nameof(GetMiniFolderLeafsJson));

        protected override Task<string> GetLocationFolderContentJson(long _FolderID) => NotAvailable<string>(nameof(GetLocationFolderContentJson));

        protected override Task<string> GetLocationFolderItemsJson(long _FolderID) => NotAvailable<string>(nameof(GetLocationFolderItemsJson));

        #endregion

        #region offline data sets

        /// <summary>
        /// The paging calls ignore page size, order and date: each page is whatever the export put
        /// in that page's file.
        /// </summary>
        protected override Task<string> GetMiniAssetsListByPagingJson(int _PageNumber, int _PageSize, string _OrderByClause, string _LastChangeDate) => ReadFileAsync(G.Entities.Asset, _PageNumber);

        protected override Task<string> GetMiniProblemsListByPagingJson(int _PageNumber, int _PageSize, string _OrderByClause, string _LastChangeDate) => ReadFileAsync(G.Entities.Problem, _PageNumber);

        protected override Task<string> GetMiniWorkOrdersListByPagingJson(int _PageNumber, int _PageSize, string _OrderByClause, string _LastChangeDate) => ReadFileAsync(G.Entities.WorkOrder, _PageNumber);

        protected override Task<string> GetProblemActionsListByPagingJson(int _PageNumber, int _PageSize, string _OrderByClause, string _LastChangeDate) => ReadFileAsync(G.Entities.ProblemAction, _PageNumber);

        protected override Task<string> GetWorkOrderActionsListByPagingJson(int _PageNumber, int _PageSize, string _OrderByClause, string _LastChangeDate) => ReadFileAsync(G.Entities.WorkOrderAction, _PageNumber);

        protected override Task<string> GetMiniStockListByPagingJson(int _PageNumber, int _PageSize, string _OrderByClause, string _LastChangeDate) => ReadFileAsync(G.Entities.Stock, _PageNumber);

        protected override Task<string> GetMiniStockItemListByPagingJson(int _PageNumber, int _PageSize, string _OrderByClause, string _LastChangeDate) => ReadFileAsync(G.Entities.StockItem, _PageNumber);

        protected override Task<string> GetLatestMoreTextDataJson<T>(int _PageNumber, int _PageSize, string _LastChangeDate, bool _IsUsingSQL)
        {
            // The entity name comes from the type's name, so a type named Asset reads the
            // "AssetMoreText" pages.
            return Task.FromResult(ReadFile(typeof(T).Name + "MoreText", _PageNumber));
        }

        protected override Task<string> GetPresetAnswersJson<T>(int _PageNumber, int _PageSize, string _LastChangeDate, bool _IsUseSQL, bool _IsGlobal)
        {
            // Global and non-global preset answers are separate data sets, for example
            // "AssetGlobalPreset" and "AssetPreset".
            return Task.FromResult(ReadFile(typeof(T).Name + (_IsGlobal ? "GlobalPreset" : "Preset"), _PageNumber));
        }

        protected override Task<string> GetAllFilesJson<T>(int _PageNumber, int _PageSize, bool _IsUseSQL)
        {
            // File lists are stored per type, for example "AssetFiles".
            return Task.FromResult(ReadFile(typeof(T).Name + "Files", _PageNumber));
        }

        /// <summary>
        /// These data sets are read as page 0 only.
        /// </summary>
        protected override Task<string> GetAllTasksJson() => ReadFileAsync(G.Entities.Task);

        protected override Task<string> GetAssetUnitsJsonAsync() => ReadFileAsync(G.Entities.AssetUnit);

        protected override Task<string> GetAllHcBarcodeNonSecureJson(string _LastChangeDate) => ReadFileAsync(G.Entities.LookupItems);

        /// <summary>
        /// Deleted entities are read from the History data set; the date and order arguments are
        /// not used.
        /// </summary>
        protected override Task<string> GetAllDeletedEntitiesJson(string _LastChangeDate, string _OrderByClause) => ReadFileAsync(G.Entities.History);

        /// <summary>
        /// The archive holds no jobs of the server: there is nothing to process.
        /// </summary>
        protected override Task<string> PostProcessMyPendingAndErrorJobsJson(string _UserId) => Task.FromResult("[]");

        #endregion

        #region calls the archive cannot answer

        /// <summary>
        /// Lookups by code or barcode need the server, so these calls throw through NotAvailable.
        /// </summary>
        protected override Task<string> GetMiniAssetUnsecureJson(string _Code, string _Barcode) => NotAvailable<string>(nameof(GetMiniAssetUnsecureJson));

        protected override Task<string> GetMiniCostCentreUnsecureJson(string _Code, string _Barcode) => NotAvailable<string>(nameof(GetMiniCostCentreUnsecureJson));

        protected override Task<string> GetMiniLocationUnsecureJson(string _Code, string _Barcode) => NotAvailable<string>(nameof(GetMiniLocationUnsecureJson));

        protected override Task<string> GetMiniPersonUnsecureJson(string _Code, string _Barcode) => NotAvailable<string>(nameof(GetMiniPersonUnsecureJson));

        protected override Task<string> GetMiniProductUnsecureJson(string _Code, string _Barcode) => NotAvailable<string>(nameof(GetMiniProductUnsecureJson));

        protected override Task<string> GetMiniSupplierUnsecureJson(string _Code, string _Barcode) => NotAvailable<string>(nameof(GetMiniSupplierUnsecureJson));

        protected override Task<string> GetMiniStockUnsecureJson(string _Code, string _Barcode) => NotAvailable<string>(nameof(GetMiniStockUnsecureJson));

        protected override Task<string> GetMiniAssetJson(string _Code) => NotAvailable<string>(nameof(GetMiniAssetJson));

        protected override Task<string> GetMiniAssetByBarcodeJson(string _Barcode) => NotAvailable<string>(nameof(GetMiniAssetByBarcodeJson));

        /// <summary>
        /// Counting tags, updating an asset, recording an RFID audit and searching summaries all
        /// need the server and throw here.
        /// </summary>
        protected override Task<string> GetAssetRfidCountJson(string _LocationCode, string _PersonCode, string _CostCentreCode) => NotAvailable<string>(nameof(GetAssetRfidCountJson));

        protected override Task<string> GetAssetUnitByBarcodeJsonAsync(string _Barcode) => NotAvailable<string>(nameof(GetAssetUnitByBarcodeJsonAsync));

        protected override Task<string> UpdateAssetJson(UIAssetMiniAudit _AssetMiniAudit) => NotAvailable<string>(nameof(UpdateAssetJson));

        protected override Task<string> PostAssetRfidAuditJson(AuditRfidProperties _AuditRfidProperties) => NotAvailable<string>(nameof(PostAssetRfidAuditJson));

        protected override Task<string> PostSearchAssetSummaryJson(AssetQuery _Query) => NotAvailable<string>(nameof(PostSearchAssetSummaryJson));

        protected override Task<string> PostSearchProblemSummaryJson(ProblemQuery _Query) => NotAvailable<string>(nameof(PostSearchProblemSummaryJson));

        protected override Task<string> PostSearchWorkOrderSummaryJson(WorkOrderQuery _Query) => NotAvailable<string>(nameof(PostSearchWorkOrderSummaryJson));

        protected override Task<string> GetMiniProblemJson(string _Code) => NotAvailable<string>(nameof(GetMiniProblemJson));

        protected override Task<string> GetMiniWorkOrderJson(string _Code) => NotAvailable<string>(nameof(GetMiniWorkOrderJson));

        /// <summary>
        /// Job calls need the server's job queue and throw here, unlike
        /// PostProcessMyPendingAndErrorJobsJson, which returns an empty list.
        /// </summary>
        protected override Task<string> GetQueryJobsOnServerJson(string _UserCode, string _LastChangeDate) => NotAvailable<string>(nameof(GetQueryJobsOnServerJson));

        protected override Task<string> PostEntityUpdateJson(UiEntityUpdate _UiEntityUpdate, bool _DoNow) => NotAvailable<string>(nameof(PostEntityUpdateJson));

        protected override Task<string> PostEntityUpdateJson(List<UiEntityUpdate> _UiEntityUpdateList, bool _DoNow) => NotAvailable<string>(nameof(PostEntityUpdateJson));

        protected override Task<string> PostProcessSingleUserJobJson(string _JobCode) => NotAvailable<string>(nameof(PostProcessSingleUserJobJson));

        protected override Task<string> PostDeleteSingleUserJobJson(string _JobCode) => NotAvailable<string>(nameof(PostDeleteSingleUserJobJson));

        protected override Task<string> GetAllMyJobsJson(string _UserId) => NotAvailable<string>(nameof(GetAllMyJobsJson));

        protected override Task<string> GetAllJobsJson() => NotAvailable<string>(nameof(GetAllJobsJson));

        protected override Task<string> GetCountOfMoreTextsJson(string _Entity) => NotAvailable<string>(nameof(GetCountOfMoreTextsJson));

        /// <summary>
        /// Upload and download of files need the server; the download override throws through
        /// NotAvailable typed to Stream.
        /// </summary>
        protected override Task<string> UploadFileAsyncJson(string _EntityType, string _EntityCode, string _FilePath, string _FileName) => NotAvailable<string>(nameof(UploadFileAsyncJson));

        protected override Task<Stream> DownloadFileAsyncStream(string _EntityType, string _EntityCode, int _FileCode) => NotAvailable<Stream>(nameof(DownloadFileAsyncStream));

        protected override Task<string> GetMiniStockJson(string _Code) => NotAvailable<string>(nameof(GetMiniStockJson));

        protected override Task<string> GetMiniStockByBarcodeJson(string _Barcode) => NotAvailable<string>(nameof(GetMiniStockByBarcodeJson));

        protected override Task<string> GetMiniStockItemByStockCodeJson(string _StockCode) => NotAvailable<string>(nameof(GetMiniStockItemByStockCodeJson));

        #endregion
    }
}
