/*
 * Turns each abstract call of GarveviaApi into an HTTP request to one web server. Each override
 * builds a relative endpoint with its query values and sends it through a shared GET, POST, PUT,
 * multipart or stream helper. It returns either the raw response text or, through
 * GetJsonResponseValue, the Value unwrapped from a JsonResponse envelope. Before sending, the
 * helpers resolve the endpoint against m_BaseUri and make the HttpClient's default headers carry
 * the current UserID, Token and Culture from ApplicationState. Paged and bulk downloads first take
 * a slot from a static SemaphoreSlim sized by AppSettings.ConcurrencyLevel, and most of them wait
 * with the token of a static CancellationTokenSource. Both statics are shared by all instances and
 * recreated by the constructor.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Newtonsoft.Json;
using PelleRel.Common.Diagnostics;
using PelleRel.Common.Exceptions;
using System.Net;
using System.Text;
using System.IO;
using System.Threading;
using PelleRel.Common.Settings;
using System.Linq;

namespace PelleRel.Common.Sync
{
    /// <summary>
    /// Class GarveviaWebApi.
    /// Implements the <see cref="PelleRel.Common.Sync.GarveviaApi" />
    /// </summary>
    /// <seealso cref="PelleRel.Common.Sync.GarveviaApi" />
    public class GarveviaWebApi : GarveviaApi
    {

        #region const variables

        /// <summary>
        /// Sent as the value of the Culture request header by both SettingHeaders and
        /// SettingFileHeaders, whoever the user is.
        /// </summary>
        public const string Culture = "AU";
        public const string CultureText = "Culture";
        /// <summary>
        /// Header names under which the user ID and token travel; HoldsUserHeaders reads these same
        /// names back to decide whether the headers need rebuilding.
        /// </summary>
        public const string UIDText = "UID";
        /// <summary>
        /// TokenText is also the marker GetJsonResponseValue searches for when logging, so the
        /// logged text is cut right after this word.
        /// </summary>
        public const string TokenText = "Token";
        /// <summary>
        /// Content type of every POST and PUT body built by the helpers, and the only Accept value
        /// SettingHeaders adds.
        /// </summary>
        public const string MediaType_JSON = "application/json";
        public const string MediaType_OCTET = "application/octet-stream";
        public const string AcceptEncoding_GZIP = "application/octet-stream";
        /// <summary>
        /// GetTestConnectionJsonAsync stores this in ApplicationState as the user ID, and this plus
        /// a colon as the token, before it probes TestApi.
        /// </summary>
        public const string TestUID = "MICATTESTUID";

        /// <summary>
        /// All endpoints are relative and are resolved with new Uri(m_BaseUri, endpoint), which
        /// follows standard relative URI rules. With a base path ending in /app/, api/text resolves
        /// to /app/api/text. With a base path of /app and no trailing slash, the last segment is
        /// replaced and the result is /api/text.
        /// </summary>
        protected const string TextApi = "api/text"; // API addresses
        protected const string TestApi = "api/TestConnect";
        protected const string LoginSecurityApi = "api/reference/LoginSecurity";
        protected const string HcVersionApi = "api/reference/hapi-version";
        protected const string LoginAuthenticationApi = "api/authentication/login";
        protected const string CoreDataApi = "api/OffLine/GetMeta";
        protected const string ShortListsApi = "api/OffLine/GetShortLists";

        protected const string PagingMiniAssetsApi = "api/OffLine/GetLatestAssetsMini";
        protected const string MiniAssetSearchApi = "api/OffLine/GetSearchAsset";
        protected const string AssetSummarySearchApi = "asset/GetFilteredSummaryAssets";
        protected const string AssetAuditApi = "asset/AssetAuditMini";
        protected const string AssetAuditByRfidApi = "asset/AssetAuditByRFID";
        protected const string MiniAssetApi = "api/Assets";
        protected const string MiniAssetBarcodeApi = "api/Assets";

        protected const string MiniProblemApi = "api/Problems";
        protected const string PagingMiniProblemsApi = "api/OffLine/GetLatestProblemsMini";
        protected const string PagingMiniProblemActionsApi = "api/OffLine/GetLatestHeActionsMini";
        protected const string ProblemSummarySearchApi = "problem/GetFilteredSummaryProblem";

        protected const string MiniWorkOrderApi = "api/WorkOrders";
        protected const string PagingMiniWorkOrdersApi = "api/OffLine/GetLatestWorkOrdersMini";
        protected const string PagingMiniWorkOrderActionsApi = "api/OffLine/GetLatestWoActionsMini";
        protected const string WorkOrderSummarySearchApi = "workorder/GetFilteredSummaryWorkOrder";

        protected const string PagingMiniStockApi = "api/OffLine/GetLatestStockMini";
        protected const string PagingMiniStockItemApi = "api/OffLine/GetLatestStockItemMini";
        protected const string MiniStockApi = "api/stock";
        protected const string MiniStockByBarcodeApi = "api/stock";
        protected const string MiniStockItemByStockCodeApi = "api/stockitem";

        /// <summary>
        /// Ends in a slash because GetLocationFolderContentJson appends the folder ID directly, so
        /// folder 42 gives api/LocationFolder/42.
        /// </summary>
        protected const string LocationFolderApi = "api/LocationFolder/";
        protected const string LocationFolderItemsApi = "api/Locations";

        protected const string AggregatesApi = "api/OffLine/GetOfflineAggregates";
        protected const string MiniFoldersApi = "api/OffLine/GetLatestFolders";
        protected const string MiniFolderLeavesApi = "api/OffLine/GetLatestFolderLeafs";
        protected const string AllLocationsApi = "api/locations?lastChangeDate=";
        protected const string EntityUpdateApi = "JobsUpdate/AddEdit";
        protected const string EntityUpdateMultipleApi = "JobsUpdate/AddEditMultiple";
        protected const string QueryJobsOnServerApi = "api/CatScan2";

        /// <summary>
        /// GetCountOfMoreTextsJson appends the entity name after the trailing slash as a path
        /// segment.
        /// </summary>
        protected const string CountOfMoreTextApi = "api/Jobs/GetCountOfMoreTexts/"; // API addresses for More Text
        /// <summary>
        /// One paging endpoint per entity; GetLatestMoreTextDataJson picks among them by the simple
        /// name of its type argument.
        /// </summary>
        protected const string PagingAssetMoreTextApi = "api/OffLine/GetLatestAssetsMoreTextPages", PagingProblemMoreTextApi = "api/OffLine/GetLatestProblemsMoreTextPages", PagingWorkOrderMoreTextApi = "api/OffLine/GetLatestWorkOrdersMoreTextPages";

        protected const string AllDeletedEntitiesApi = "api/OffLine/GetAllDeletedEntities";
        protected const string AllPresetQuestionsApi = "api/OffLine/GetLatestPresets";
        protected const string AssetPresetMiniQuestionApi = "api/OffLine/GetAllAssetPresetMiniQuestions";
        protected const string ProblemPresetMiniQuestionApi = "api/OffLine/GetAllProblemPresetMiniQuestions";
        protected const string WorkOrderPresetMiniQuestionApi = "api/OffLine/GetAllWorkOrderPresetMiniQuestions";
        /// <summary>
        /// Each entity has a local and a global answers endpoint, and GetPresetAnswersJson chooses
        /// between the pair by its _IsGlobal flag.
        /// </summary>
        protected const string AssetPresetMiniAnswersApi = "api/OffLine/GetLatestAssetsAnswersMini";
        protected const string AssetPresetMiniGlobalAnswersApi = "api/OffLine/GetLatestAssetsGlobalAnswersMini";
        protected const string ProblemPresetMiniAnswersApi = "api/OffLine/GetLatestProblemsAnswersMini";
        protected const string ProblemPresetMiniGlobalAnswersApi = "api/OffLine/GetLatestProblemsGlobalAnswersMini";
        protected const string WorkOrderPresetMiniAnswersApi = "api/OffLine/GetLatestWorkOrdersAnswersMini";
        protected const string WorkOrderPresetMiniGlobalAnswersApi = "api/OffLine/GetLatestWorkOrderGlobalAnswersMini";

        protected const string StandardListsApi = "api/OffLine/GetLatestStdLists";
        protected const string AllTasksApi = "api/OffLine/GetAllTasks";

        /// <summary>
        /// Upload paths end in a slash so UploadFileAsyncJson can append the entity code, e.g.
        /// asset code A100 gives Asset/UploadFilesPost/A100.
        /// </summary>
        protected const string AssetFileUploadApi = "Asset/UploadFilesPost/";
        protected const string ProblemFileUploadApi = "Problem/UploadFilesPost/";
        protected const string WorkOrderFileUploadApi = "Workorder/UploadFilesPost/";
        protected const string JobsCtrlFileUploadApi = "JobsUpdate/uploadfilespost?entity=";

        protected const string GetAssetFileListApi = "api/OffLine/GetAllAssetAttachedFiles";
        protected const string GetProblemFileListApi = "api/OffLine/GetAllProblemAttachedFiles";
        protected const string GetWorkOrderFileListApi = "api/OffLine/GetAllWorkOrderAttachedFiles";
        /// <summary>
        /// Download paths take the entity code and file code as query values, which
        /// DownloadFileAsyncStream adds.
        /// </summary>
        protected const string AssetGetFileApi = "Asset/File";
        protected const string ProblemGetFileApi = "Problem/File";
        protected const string WorkOrderGetFileApi = "Workorder/File";

        /// <summary>
        /// These are format strings filled by String.Format with the code and barcode as given,
        /// with no escaping; a null argument formats as an empty value.
        /// </summary>
        protected const string MiniCostCentreUnsecure = "api/CostCentre?globalCode={0}&globalBarcode={1}";
        protected const string MiniLocationUnsecure = "api/Locations?globalCode={0}&globalBarcode={1}";
        protected const string MiniPersonUnsecure = "api/People?globalCode={0}&globalBarcode={1}";
        protected const string MiniProductUnsecure = "api/Products?globalCode={0}&globalBarcode={1}";
        protected const string MiniSupplierUnsecure = "api/Supplier?globalCode={0}&globalBarcode={1}";
        protected const string MiniStockUnsecure = "api/Stock?globalCode={0}&globalBarcode={1}";
        /// <summary>
        /// GetAllHcBarcodeNonSecureJson writes the last change date directly after the trailing
        /// equals sign.
        /// </summary>
        protected const string HcBarcodeListUnsecureApi = "api/OffLine/GetLatestBarcodesUnsecure?lastChangeDate=";

        /// <summary>
        /// Job processing endpoints: the Job Ctrl methods post an empty JSON object to them and
        /// carry the user or job code in the query.
        /// </summary>
        protected const string HcProcessUserJobs = "JobsUpdate/ProcessUserJobs";
        protected const string HcProcessSingleUserJob = "JobsUpdate/ProcessSingleJob";
        protected const string HcDeleteSingleUserJob = "JobsUpdate/DeleteSingleJob";

        /// <summary>
        /// GetAllJobsJson reads the complete list from here, while GetAllMyJobsJson reads the list
        /// for one user code from the next endpoint.
        /// </summary>
        protected const string HcCompleteJobsList = "api/Jobs/FindAll";
        protected const string HcUserJobsList = "api/Jobs/GetAllJobsForUser";
        protected const string AssetUnitsApi = "api/OffLine/GetAssetUnitsMini";
        protected const string AssetUnitByBarcodeApi = "api/Assets";

        #endregion

        #region variables and properties

        /// <summary>
        /// Every request this instance sends goes through this client. Its DefaultRequestHeaders
        /// are therefore locked while SettingHeaders or SettingFileHeaders rewrites them.
        /// </summary>
        protected HttpClient m_HttpClient; // Web API HttpClient object
        /// <summary>
        /// Every endpoint string is resolved against this base, so its trailing slash decides
        /// whether its last path segment is kept.
        /// </summary>
        protected Uri m_BaseUri { get; } // Web API base URI
        protected static GarveviaWebApi instance;
        /// <summary>
        /// Static, so it is shared by every instance. It caps how many semaphore-guarded requests
        /// run at once at AppSettings.ConcurrencyLevel. Each method that waits on it must release
        /// it exactly once, either through ReleaseSemaphoreAfter or, on an early return, by hand.
        /// </summary>
        protected static SemaphoreSlim semaphore;
        /// <summary>
        /// Static and shared by all instances. Its token is passed to most semaphore waits so that
        /// CancelAllTasksControlledBySemaphore can stop callers still queued for a slot.
        /// </summary>
        protected static CancellationTokenSource cancellationTokenSource = null;

        #endregion

        #region constructors and destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="GarveviaWebApi"/> class.
        /// </summary>
        public GarveviaWebApi()
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GarveviaWebApi"/> class.
        /// </summary>
        /// <param name="_HttpClient">The HTTP client.</param>
        /// <param name="_BaseUri">The base URI.</param>
        public GarveviaWebApi(HttpClient _HttpClient, Uri _BaseUri)
        {
            // SettingHeaders later clears and rewrites this client's default headers, and any
            // other code sending through the same client then sends them too.
            m_HttpClient = _HttpClient;
            // HttpClient accepts a Timeout change only before its first request and throws
            // InvalidOperationException afterwards, so the client passed in must not have sent
            // anything yet.
            m_HttpClient.Timeout = TimeSpan.FromSeconds(150); // Timeout should be set for high volume download transactions
            m_BaseUri = _BaseUri;
            // Both calls replace the static semaphore and token source. Constructing any instance
            // therefore resets the concurrency limit for all instances and replaces any cancelled
            // source with a fresh one.
            InitSemaphore();
            InitCancellationTokenSource();
        }

        #endregion

        #region methods

        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <value>The instance.</value>
        public static new GarveviaWebApi Instance
        {
            get
            {
                // Casts the base class singleton to this type; the result is null when that
                // singleton is some other GarveviaApi.
                return GarveviaApi.Instance as GarveviaWebApi;
            }
        }

        /// <summary>
        /// Initializes the sempahore.
        /// </summary>
        public void InitSemaphore()
        {
            // Initial and maximum count are both AppSettings.ConcurrencyLevel. With a level of 4,
            // a fifth guarded call waits until one of the four finishes, and a fifth Release
            // without a matching wait throws SemaphoreFullException.
            semaphore = new SemaphoreSlim(AppSettings.ConcurrencyLevel, AppSettings.ConcurrencyLevel);
        }

        /// <summary>
        /// Awaits a request sent under the semaphore and gives its slot back, also when the request fails.
        /// </summary>
        private static async Task<string> ReleaseSemaphoreAfter(Task<string> _Request)
        {
            try
            {
                // The request task is already running when it is passed in, and awaiting it here
                // holds the slot for the whole request. The finally block returns the slot whether
                // the request completes or throws, and the exception still flows to the caller.
                return await _Request;
            }
            finally
            {
                semaphore.Release();
            }
        }

        /// <summary>
        /// Creates a fresh, uncancelled source. This is needed after
        /// CancelAllTasksControlledBySemaphore, because a cancelled source stays cancelled and
        /// every later WaitAsync given its token would fail at once.
        /// </summary>
        public void InitCancellationTokenSource()
        {
            cancellationTokenSource = new CancellationTokenSource();
        }

        public void CancelAllTasksControlledBySemaphore()
        {
            // Only affects semaphore waits that were given this token: callers still queued get
            // OperationCanceledException. Requests already holding a slot run on, because the
            // token is never passed to HttpClient. Waits made without the token, as in
            // GetFoldersByPagingJson, GetLeavesByPagingJson and GetAllTasksJson, keep waiting.
            cancellationTokenSource.Cancel();
        }

        /// <summary>
        /// Gets the test connection asynchronous.
        /// </summary>
        /// <returns>Task&lt;System.String&gt;.</returns>
        protected async override Task<string> GetTestConnectionJsonAsync()
        {
            Log.Info("Testing Connection");
            try
            {
                // The test identity replaces the real user in ApplicationState. Because it no
                // longer matches the headers held, SettingHeaders rebuilds them for the probe.
                // These values remain in ApplicationState after the call returns until something
                // sets them again.
                ApplicationState.UserID = TestUID;
                ApplicationState.Token = TestUID + ":";

                // The probe goes through the normal GET helper, so a failed status throws
                // GarveviaWebApiException and a connection failure throws
                // PellerelXSSLCertificateException.
                string json = await HttpGetRequestAsync(TestApi);

                return json;
            }
            catch (Exception exception)
            {
                // Logs the exception and rethrows it with its original stack, so callers see
                // exactly the exception types HttpGetRequestAsync raises.
                Log.Exception(exception);
                throw;
            }
        }

        /// <summary>
        /// Gets the login authentication asynchronous.
        /// </summary>
        /// <param name="_Username">The username.</param>
        /// <param name="_Password">The password.</param>
        /// <returns>Task&lt;System.String&gt;.</returns>
        protected async override Task<string> GetLoginAuthenticationJsonAsync(string _Username, string _Password)
        {
            // Login bypasses the header helpers: it posts with whatever default headers the client
            // holds at that moment, plus a form-encoded body.
            Uri loginUri = new Uri(m_BaseUri, LoginAuthenticationApi);
            Log.Debug($"Login URI = {loginUri}");

            List<KeyValuePair<string, string>> loginDetails = new List<KeyValuePair<string, string>>();
            loginDetails.Add(new KeyValuePair<string, string>("username", _Username));
            loginDetails.Add(new KeyValuePair<string, string>("password", _Password));
            // FormUrlEncodedContent encodes the two pairs as username=...&password=... with the
            // application/x-www-form-urlencoded content type.
            HttpContent loginInfo = new FormUrlEncodedContent(loginDetails);

            HttpResponseMessage response = await m_HttpClient.PostAsync(loginUri, loginInfo);
            Log.Debug($"Login Response = {response.StatusCode}");
            // A failed status throws straight to the caller with the status and body. Unlike the
            // helpers, this method neither logs nor wraps exceptions, including network failures
            // from PostAsync.
            if (!response.IsSuccessStatusCode)
            {
                HttpStatusCode statusCode = response.StatusCode;
                string message = await response.Content.ReadAsStringAsync();
                throw new GarveviaWebApiException(statusCode, message);
            }

            string json = await response.Content.ReadAsStringAsync();
            // The login body is a JsonResponse envelope: its Value is returned as text, and
            // Success false becomes a GarveviaWebApiException.
            string value = GetJsonResponseValue(json);
            return value;
        }

        /// <summary>
        /// Gets the login security asynchronous.
        /// </summary>
        /// <returns>Task&lt;System.String&gt;.</returns>
        protected async override Task<string> GetLoginSecurityJsonAsync()
        {
            // Returns the raw body, sent with the current user headers and without envelope
            // unwrapping.
            string json = await HttpGetRequestAsync(LoginSecurityApi);
            return json;
        }

        /// <summary>
        /// Gets the version.
        /// </summary>
        /// <returns>Task&lt;UIVersion&gt;.</returns>
        public async virtual Task<GalmeVio.UI.Mobile.UIVersion> GetHcVersion()
        {
            Log.Info("Getting Hc Version");
            try
            {
                string json = await HttpGetRequestAsync(HcVersionApi);
                // Json.NET returns null for a JSON null body, so callers can receive a null
                // version. Malformed JSON throws a Json.NET exception, which the catch logs and
                // rethrows.
                GalmeVio.UI.Mobile.UIVersion uIVersion = JsonConvert.DeserializeObject<GalmeVio.UI.Mobile.UIVersion>(json);
                return uIVersion;
            }
            catch (Exception exception)
            {
                Log.Exception(exception);
                throw;
            }
        }

        /// <summary>
        /// Gets the labels json asynchronous.
        /// </summary>
        /// <param name="_EntityType">Type of the entity.</param>
        /// <returns>Task&lt;System.String&gt;.</returns>
        protected async override Task<string> GetLabelsJsonAsync(string _EntityType)
        {
            // String.Concat with a single argument returns that string unchanged, so uri starts as
            // the bare endpoint path; many methods below use the same pattern.
            string uri = String.Concat(TextApi);
            System.Collections.Specialized.NameValueCollection param = new System.Collections.Specialized.NameValueCollection();
            param.Add("entityType", _EntityType);
            // The path and the collection are handed to AttachParameters, and the request goes to
            // whatever relative address it returns.
            uri = LocalModel.Utilities.AttachParameters(uri, param);
            string json = await HttpGetRequestAsync(uri);
            return json;
        }

        /// <summary>
        /// Gets all Hc barcode non secure json.
        /// </summary>
        /// <param name="_LastChangeDate">The last change date.</param>
        /// <returns>Task&lt;System.String&gt;.</returns>
        protected async override Task<string> GetAllHcBarcodeNonSecureJson(string _LastChangeDate)
        {
            // The date is appended verbatim after the endpoint's trailing equals sign, and
            // AttachParameters then runs with an empty collection.
            string uri = LocalModel.Utilities.AttachParameters(HcBarcodeListUnsecureApi + _LastChangeDate,
                new System.Collections.Specialized.NameValueCollection());
            string json = await HttpGetRequestAsync(uri);
            return json;
        }

        /// <summary>
        /// Gets the mini asset unsecure json asynchronous.
        /// </summary>
        /// <param name="_Code">The code.</param>
        /// <param name="_Barcode">The barcode.</param>
        /// <returns>Task&lt;System.String&gt;.</returns>
        protected async override Task<string> GetMiniAssetUnsecureJson(string _Code, string _Barcode)
        {
            string uri = String.Concat(MiniAssetApi);
            System.Collections.Specialized.NameValueCollection param = new System.Collections.Specialized.NameValueCollection();
            param.Add("globalCode", _Code);
            param.Add("globalBarcode", _Barcode);
            // Unlike the other unsecure lookups, which build their query with String.Format, this
            // one passes globalCode and globalBarcode through AttachParameters.
            uri = LocalModel.Utilities.AttachParameters(uri, param);
            string json = await HttpGetRequestAsync(uri);
            return json;
        }

        /// <summary>
        /// Gets the mini cost centre unsecure json.
        /// </summary>
        /// <param name="_Code">The code.</param>
        /// <param name="_Barcode">The barcode.</param>
        /// <returns>Task&lt;System.String&gt;.</returns>
        protected async override Task<string> GetMiniCostCentreUnsecureJson(string _Code, string _Barcode)
        {
            // Example: code A1 and barcode B2 give api/CostCentre?globalCode=A1&globalBarcode=B2.
            // Both values are inserted exactly as given.
            string uri = String.Format(MiniCostCentreUnsecure, _Code, _Barcode);
            string json = await HttpGetRequestAsync(uri);
            return json;
        }

        /// <summary>
        /// Gets the mini location unsecure json.
        /// </summary>
        /// <param name="_Code">The code.</param>
        /// <param name="_Barcode">The barcode.</param>
        /// <returns>Task&lt;System.String&gt;.</returns>
        protected async override Task<string> GetMiniLocationUnsecureJson(string _Code, string _Barcode)
        {
            // Same formatted pattern as the cost centre lookup, aimed at the locations endpoint.
            string uri = String.Format(MiniLocationUnsecure, _Code, _Barcode);
            string json = await HttpGetRequestAsync(uri);
            return json;
        }

        /// <summary>
        /// Gets the mini person unsecure json.
        /// </summary>
        /// <param name="_Code">The code.</param>
        /// <param name="_Barcode">The barcode.</param>
        /// <returns>Task&lt;System.String&gt;.</returns>
        protected async override Task<string> GetMiniPersonUnsecureJson(string _Code, string _Barcode)
        {
            // Same formatted pattern, aimed at the people endpoint.
            string uri = String.Format(MiniPersonUnsecure, _Code, _Barcode);
            string json = await HttpGetRequestAsync(uri);
            return json;
        }

        /// <summary>
        /// Gets the mini product unsecure json.
        /// </summary>
        /// <param name="_Code">The code.</param>
        /// <param name="_Barcode">The barcode.</param>
        /// <returns>Task&lt;System.String&gt;.</returns>
        protected async override Task<string> GetMiniProductUnsecureJson(string _Code, string _Barcode)
        {
            // Same formatted pattern, aimed at the products endpoint.
            string uri = String.Format(MiniProductUnsecure, _Code, _Barcode);
            string json = await HttpGetRequestAsync(uri);
            return json;
        }

        /// <summary>
        /// Gets the mini supplier unsecure json.
        /// </summary>
        /// <param name="_Code">The code.</param>
        /// <param name="_Barcode">The barcode.</param>
        /// <returns>Task&lt;System.String&gt;.</returns>
        protected async override Task<string> GetMiniSupplierUnsecureJson(string _Code, string _Barcode)
        {
            // Same formatted pattern, aimed at the supplier endpoint.
            string uri = String.Format(MiniSupplierUnsecure, _Code, _Barcode);
            string json = await HttpGetRequestAsync(uri);
            return json;
        }

        /// <summary>
        /// Gets the mini stock unsecure json.
        /// </summary>
        /// <param name="_Code">The code.</param>
        /// <param name="_Barcode">The barcode.</param>
        /// <returns>Task&lt;System.String&gt;.</returns>
        protected async override Task<string> GetMiniStockUnsecureJson(string _Code, string _Barcode)
        {
            // Same formatted pattern, aimed at the stock endpoint with a capital S, as opposed to
            // the lowercase api/stock that the mini stock lookups use.
            string uri = String.Format(MiniStockUnsecure, _Code, _Barcode);
            string json = await HttpGetRequestAsync(uri);
            return json;
        }

        /// <summary>
        /// Gets the mini asset JSON asynchronous.
        /// </summary>
        /// <param name="_Code">The code.</param>
        /// <returns>Task&lt;System.String&gt;.</returns>
        protected async override Task<string> GetMiniAssetJson(string _Code)
        {
            string uri = String.Concat(MiniAssetApi);
            System.Collections.Specialized.NameValueCollection param = new System.Collections.Specialized.NameValueCollection();
            // miniCode selects one asset by code on the shared api/Assets path; the barcode, RFID
            // count and unit lookups reach the same path with other query keys.
            param.Add("miniCode", _Code);
            uri = LocalModel.Utilities.AttachParameters(uri, param);
            string json = await HttpGetRequestAsync(uri);
            return json;
        }

        /// <summary>
        /// Gets the mini asset json by barcode asynchronous.
        /// </summary>
        /// <param name="_Barcode">The barcode.</param>
        /// <returns>Task&lt;System.String&gt;.</returns>
        protected async override Task<string> GetMiniAssetByBarcodeJson(string _Barcode)
        {
            string uri = String.Concat(MiniAssetApi);
            System.Collections.Specialized.NameValueCollection param = new System.Collections.Specialized.NameValueCollection();
            // miniBarcode, in place of miniCode, on the same path makes this a barcode lookup.
            param.Add("miniBarcode", _Barcode);
            uri = LocalModel.Utilities.AttachParameters(uri, param);
            string json = await HttpGetRequestAsync(uri);
            return json;
        }

        /// <summary>
        /// Gets the mini-assets by paging.
        /// </summary>
        /// <param name="_PageNumber">The page number.</param>
        /// <param name="_PageSize">Size of the page.</param>
        /// <param name="_OrderByClause">The order by clause.</param>
        /// <param name="_LastChangeDate">The last change date.</param>
        /// <returns>Task&lt;System.String&gt;.</returns>
        protected async override Task<string> GetMiniAssetsListByPagingJson(int _PageNumber, int _PageSize, string _OrderByClause, string _LastChangeDate)
        {
            // Takes a slot before building the request. If the token is cancelled while this call
            // waits, OperationCanceledException is thrown and no slot is held, so nothing needs
            // releasing.
            await semaphore.WaitAsync(cancellationTokenSource.Token);

            string uri = String.Concat(PagingMiniAssetsApi);
            System.Collections.Specialized.NameValueCollection param = new System.Collections.Specialized.NameValueCollection();
            // Page number and size are sent as decimal text, e.g. page 3 with size 500 gives
            // page=3 and pageSize=500.
            param.Add("page", _PageNumber.ToString());
            param.Add("pageSize", _PageSize.ToString());
            param.Add("orderByClause", _OrderByClause);
            param.Add("lastChangeDate", _LastChangeDate);
            uri = LocalModel.Utilities.AttachParameters(uri, param);

            // ReleaseSemaphoreAfter frees the slot once the GET finishes or fails, so a failed
            // page does not permanently shrink the pool.
            string json = await ReleaseSemaphoreAfter(HttpGetRequestAsync(uri));

            return json;
        }

        /// <summary>
        /// Gets the asset rfid count json asynchronous.
        /// </summary>
        /// <param name="_LocationCode">The location code.</param>
        /// <param name="_PersonCode">The person code.</param>
        /// <param name="_CostCentreCode">The cost centre code.</param>
        /// <returns>Task&lt;System.String&gt;.</returns>
        protected async override Task<string> GetAssetRfidCountJson(string _LocationCode, string _PersonCode, string _CostCentreCode)
        {
            string uri = String.Concat(MiniAssetApi);
            System.Collections.Specialized.NameValueCollection param = new System.Collections.Specialized.NameValueCollection();
            // The location, person and cost centre codes filter the count, and all three keys are
            // added even when a code is empty.
            param.Add("location", _LocationCode);
            param.Add("person", _PersonCode);
            param.Add("costcentre", _CostCentreCode);
            uri = LocalModel.Utilities.AttachParameters(uri, param);
            string json = await HttpGetRequestAsync(uri);
            return json;
        }

        /// <summary>
        /// Gets the asset units json asynchronous.
        /// </summary>
        /// <returns>Task&lt;System.String&gt;.</returns>
        protected async override Task<string> GetAssetUnitsJsonAsync()
        {
            // Unit list in one unpaged response, not guarded by the semaphore.
            string json = await HttpGetRequestAsync(AssetUnitsApi);
            return json;
        }

        /// <summary>
        /// Gets the asset unit by barcode json asynchronous.
        /// </summary>
        /// <param name="_Barcode">The barcode.</param>
        /// <returns>Task&lt;System.String&gt;.</returns>
        protected async override Task<string> GetAssetUnitByBarcodeJsonAsync(string _Barcode)
        {
            string uri = String.Concat(MiniAssetApi);
            System.Collections.Specialized.NameValueCollection param = new System.Collections.Specialized.NameValueCollection();
            // unitsBarcode is the query key that marks this as a unit lookup on the shared assets
            // path.
            param.Add("unitsBarcode", _Barcode);
            uri = LocalModel.Utilities.AttachParameters(uri, param);
            string json = await HttpGetRequestAsync(uri);
            return json;
        }

        /// <summary>
        /// Updates the json asynchronous.
        /// </summary>
        /// <param name="_AssetMiniAudit">The asset mini audit.</param>
        /// <returns>Task&lt;System.String&gt;.</returns>
        protected async override Task<string> UpdateAssetJson(GalmeVio.UI.Mobile.UIAssetMiniAudit _AssetMiniAudit)
        {
            // The audit is serialized with Json.NET defaults and sent as the PUT body, and the raw
            // response is returned without envelope unwrapping.
            string DataAsJson = JsonConvert.SerializeObject(_AssetMiniAudit);
            string json = await HttpPutRequestAsync(AssetAuditApi, DataAsJson);
            return json;
        }

        /// <summary>
        /// Posts the asset RFID audit json asynchronous.
        /// </summary>
        /// <param name="_AuditRfidProperties">The audit RFID properties.</param>
        /// <returns>Task&lt;System.String&gt;.</returns>
        protected async override Task<string> PostAssetRfidAuditJson(LocalModel.AuditRfidProperties _AuditRfidProperties)
        {
            string dataAsJson = JsonConvert.SerializeObject(_AuditRfidProperties);
            // The POST response is an envelope, so GetJsonResponseValue returns its Value or
            // throws when Success is false.
            string json0 = await HttpPostRequestAsync(AssetAuditByRfidApi, dataAsJson);
            string json1 = GetJsonResponseValue(json0);
            return json1;
        }

        /// <summary>
        /// Gets the asset preset classes with questions json asynchronous.
        /// </summary>
        /// <returns>Task&lt;System.String&gt;.</returns>
        protected async override Task<string> GetAllAssetPresetClassesWithQuestionsJson()
        {
            // Question sets are read in one unpaged response per entity, outside the semaphore.
            string json = await HttpGetRequestAsync(AssetPresetMiniQuestionApi);
            return json;
        }

        /// <summary>
        /// Gets the problem preset classes with questions json asynchronous.
        /// </summary>
        /// <returns>Task&lt;System.String&gt;.</returns>
        protected async override Task<string> GetAllProblemPresetClassesWithQuestionsJson()
        {
            string json = await HttpGetRequestAsync(ProblemPresetMiniQuestionApi);
            return json;
        }

        /// <summary>
        /// Gets the work order preset classes with questions json asynchronous.
        /// </summary>
        /// <returns>Task&lt;System.String&gt;.</returns>
        protected async override Task<string> GetAllWorkOrderPresetClassesWithQuestionsJson()
        {
            string json = await HttpGetRequestAsync(WorkOrderPresetMiniQuestionApi);
            return json;
        }

        /// <summary>
        /// Gets the preset answers asynchronous.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="_PageNumber">The page number.</param>
        /// <param name="_PageSize">Size of the page.</param>
        /// <param name="_LastChangeDate">The last change date.</param>
        /// <param name="_IsUseSQL"></param>
        /// <param name="_IsGlobal">if set to <c>true</c> [is global].</param>
        /// <returns>Task&lt;System.String&gt;.</returns>
        protected async override Task<string> GetPresetAnswersJson<T>(int _PageNumber, int _PageSize, string _LastChangeDate, bool _IsUseSQL, bool _IsGlobal)
        {
            // The slot is taken before the endpoint is chosen and is held until
            // ReleaseSemaphoreAfter finishes the GET.
            await semaphore.WaitAsync(cancellationTokenSource.Token);

            // The endpoint is chosen by matching the simple name of T against the entity enum
            // names. A type named Problem with _IsGlobal true picks the global problem answers
            // endpoint. A name that matches none leaves baseUri empty, so the parameters are
            // attached to an empty path.
            string entity = typeof(T).Name;
            string baseUri = String.Empty;
            if (entity.Equals(GalmeVio.G.Entities.Asset.ToString()))
            {
                baseUri = _IsGlobal ? AssetPresetMiniGlobalAnswersApi : AssetPresetMiniAnswersApi;
            }
            else if (entity.Equals(GalmeVio.G.Entities.Problem.ToString()))
            {
                baseUri = _IsGlobal ? ProblemPresetMiniGlobalAnswersApi : ProblemPresetMiniAnswersApi;
            }
            else if (entity.Equals(GalmeVio.G.Entities.WorkOrder.ToString()))
            {
                baseUri = _IsGlobal ? WorkOrderPresetMiniGlobalAnswersApi : WorkOrderPresetMiniAnswersApi;
            }

            string uri = String.Concat(baseUri);
            System.Collections.Specialized.NameValueCollection param = new System.Collections.Specialized.NameValueCollection();
            param.Add("page", _PageNumber.ToString());
            param.Add("pageSize", _PageSize.ToString());
            param.Add("lastChangeDate", _LastChangeDate);
            // bool.ToString gives True or False, so the server receives isUseSQL=True or
            // isUseSQL=False.
            param.Add("isUseSQL", _IsUseSQL.ToString());
            uri = LocalModel.Utilities.AttachParameters(uri, param);

            // The slot is returned however the GET ends, which keeps the pool at full size for the
            // next page.
            string json = await ReleaseSemaphoreAfter(HttpGetRequestAsync(uri));

            return json;
        }

        /// <summary>
        /// Gets the standard list json asynchronous.
        /// </summary>
        /// <returns>Task&lt;System.String&gt;.</returns>
        protected async override Task<string> GetStandardListsJson()
        {
            string json = await HttpGetRequestAsync(StandardListsApi);
            return json;
        }

        /// <summary>
        /// Searches the asset summary json asynchronous.
        /// </summary>
        /// <param name="_Query">The query.</param>
        /// <returns>Task&lt;System.String&gt;.</returns>
        protected async override Task<string> PostSearchAssetSummaryJson(LocalModel.AssetQuery _Query)
        {
            // The query object is serialized with Json.NET defaults and posted, and the summary
            // list comes back as raw JSON, not unwrapped.
            string DataAsJson = JsonConvert.SerializeObject(_Query);
            string json = await HttpPostRequestAsync(AssetSummarySearchApi, DataAsJson);
            return json;
        }

        /// <summary>
        /// Searches the problem summary json asynchronous.
        /// </summary>
        /// <param name="_Query">The query.</param>
        /// <returns>Task&lt;System.String&gt;.</returns>
        protected async override Task<string> PostSearchProblemSummaryJson(LocalModel.ProblemQuery _Query)
        {
            string DataAsJson = JsonConvert.SerializeObject(_Query);
            // Same post-and-return flow as the asset summary search, aimed at the problem filter
            // endpoint.
            string json = await HttpPostRequestAsync(ProblemSummarySearchApi, DataAsJson);
            return json;
        }

        /// <summary>
        /// Searches the work order summary json asynchronous.
        /// </summary>
        /// <param name="_Query">The query.</param>
        /// <returns>Task&lt;System.String&gt;.</returns>
        protected async override Task<string> PostSearchWorkOrderSummaryJson(LocalModel.WorkOrderQuery _Query)
        {
            string DataAsJson = JsonConvert.SerializeObject(_Query);
            // Same post-and-return flow, aimed at the work order filter endpoint.
            string json = await HttpPostRequestAsync(WorkOrderSummarySearchApi, DataAsJson);
            return json;
        }

        /// <summary>
        /// Gets the mini problem json.
        /// </summary>
        /// <param name="_Code">The code.</param>
        /// <returns>Task&lt;System.String&gt;.</returns>
        protected async override Task<string> GetMiniProblemJson(string _Code)
        {
            string uri = String.Concat(MiniProblemApi);
            System.Collections.Specialized.NameValueCollection param = new System.Collections.Specialized.NameValueCollection();
            // miniCode selects one problem on api/Problems, mirroring the asset lookup by code.
            param.Add("miniCode", _Code);
            uri = LocalModel.Utilities.AttachParameters(uri, param);
            string json = await HttpGetRequestAsync(uri);
            return json;
        }

        /// <summary>
        /// Gets the mini-problems by paging.
        /// </summary>
        /// <param name="_PageNumber">The page number.</param>
        /// <param name="_PageSize">Size of the page.</param>
        /// <param name="_OrderByClause">The order by clause.</param>
        /// <param name="_LastChangeDate">The last change date.</param>
        /// <returns>Task&lt;System.String&gt;.</returns>
        protected async override Task<string> GetMiniProblemsListByPagingJson(int _PageNumber, int _PageSize, string _OrderByClause, string _LastChangeDate)
        {
            // Problem paging shares the asset paging pattern: it waits with the cancellation
            // token, builds four query values and releases after the GET.
            await semaphore.WaitAsync(cancellationTokenSource.Token);

            string uri = String.Concat(PagingMiniProblemsApi);
            System.Collections.Specialized.NameValueCollection param = new System.Collections.Specialized.NameValueCollection();
            param.Add("page", _PageNumber.ToString());
            param.Add("pageSize", _PageSize.ToString());
            param.Add("orderByClause", _OrderByClause);
            param.Add("lastChangeDate", _LastChangeDate);
            uri = LocalModel.Utilities.AttachParameters(uri, param);
            string json = await ReleaseSemaphoreAfter(HttpGetRequestAsync(uri));

            return json;
        }

        /// <summary>
        /// Gets the mini work order json.
        /// </summary>
        /// <param name="_Code">The code.</param>
        /// <returns>Task&lt;System.String&gt;.</returns>
        protected async override Task<string> GetMiniWorkOrderJson(string _Code)
        {
            string uri = String.Concat(MiniWorkOrderApi);
            System.Collections.Specialized.NameValueCollection param = new System.Collections.Specialized.NameValueCollection();
            // miniCode selects one work order on api/WorkOrders.
            param.Add("miniCode", _Code);
            uri = LocalModel.Utilities.AttachParameters(uri, param);
            string json = await HttpGetRequestAsync(uri);
            return json;
        }

        /// <summary>
        /// Gets the mini-work-orders by paging.
        /// </summary>
        /// <param name="_PageNumber">The page number.</param>
        /// <param name="_PageSize">Size of the page.</param>
        /// <param name="_OrderByClause">The order by clause.</param>
        /// <param name="_LastChangeDate">The last change date.</param>
        /// <returns>Task&lt;System.String&gt;.</returns>
        protected async override Task<string> GetMiniWorkOrdersListByPagingJson(int _PageNumber, int _PageSize, string _OrderByClause, string _LastChangeDate)
        {
            // Work order paging follows the same wait, build, release order as the asset paging.
            await semaphore.WaitAsync(cancellationTokenSource.Token);

            string uri = String.Concat(PagingMiniWorkOrdersApi);
            System.Collections.Specialized.NameValueCollection param = new System.Collections.Specialized.NameValueCollection();
            param.Add("page", _PageNumber.ToString());
            param.Add("pageSize", _PageSize.ToString());
            param.Add("orderByClause", _OrderByClause);
            param.Add("lastChangeDate", _LastChangeDate);
            uri = LocalModel.Utilities.AttachParameters(uri, param);
            string json = await ReleaseSemaphoreAfter(HttpGetRequestAsync(uri));

            return json;
        }

        /// <summary>
        /// Gets the aggregates.
        /// </summary>
        /// <param name="_LastChangeDate">The last change date.</param>
        /// <param name="_IsUnsecure">if set to <c>true</c> [is unsecure].</param>
        /// <returns>Task&lt;System.String&gt;.</returns>
        protected async override Task<string> GetAggregateJson(string _LastChangeDate, bool _IsUnsecure)
        {
            string uri = String.Concat(AggregatesApi);
            System.Collections.Specialized.NameValueCollection param = new System.Collections.Specialized.NameValueCollection();
            param.Add("lastChangeDate", _LastChangeDate);
            // isUnsecure is sent as True or False alongside the last change date.
            param.Add("isUnsecure", _IsUnsecure.ToString());
            uri = LocalModel.Utilities.AttachParameters(uri, param);
            string json = await HttpGetRequestAsync(uri);
            return json;
        }

        /// <summary>
        /// Gets the mini folders json asynchronous.
        /// </summary>
        /// <param name="_LastChangeDate">The last change date.</param>
        /// <returns>Task&lt;System.String&gt;.</returns>
        protected async override Task<string> GetMiniFoldersJson(string _LastChangeDate)
        {
            // Unpaged folder read; GetFoldersByPagingJson uses the same endpoint with entity and
            // paging values added.
            string uri = String.Concat(MiniFoldersApi);
            System.Collections.Specialized.NameValueCollection param = new System.Collections.Specialized.NameValueCollection();
            param.Add("lastChangeDate", _LastChangeDate);
            uri = LocalModel.Utilities.AttachParameters(uri, param);
            string json = await HttpGetRequestAsync(uri);
            return json;
        }

        /// <summary>
        /// Gets the mini folder leaves json asynchronous.
        /// </summary>
        /// <param name="_LastChangeDate">The last change date.</param>
        /// <returns>Task&lt;System.String&gt;.</returns>
        protected async override Task<string> GetMiniFolderLeafsJson(string _LastChangeDate)
        {
            // Unpaged leaf read; GetLeavesByPagingJson uses the same endpoint with entity and
            // paging values added.
            string uri = String.Concat(MiniFolderLeavesApi);
            System.Collections.Specialized.NameValueCollection param = new System.Collections.Specialized.NameValueCollection();
            param.Add("lastChangeDate", _LastChangeDate);
            uri = LocalModel.Utilities.AttachParameters(uri, param);
            string json = await HttpGetRequestAsync(uri);
            return json;
        }

        /// <summary>
        /// Gets the mini folders by paging json asynchronous.
        /// </summary>
        /// <param name="_Entity">The entities.</param>
        /// <param name="_PageNumber">The page number.</param>
        /// <param name="_PageSize">Size of the page.</param>
        /// <param name="_LastChangeDate">The last change date.</param>
        /// <returns>Task&lt;System.String&gt;.</returns>
        protected async override Task<string> GetFoldersByPagingJson(string _Entity, int _PageNumber, int _PageSize, string _LastChangeDate)
        {
            // This wait takes no token, so CancelAllTasksControlledBySemaphore does not end it,
            // and it waits until a slot frees.
            await semaphore.WaitAsync();

            string uri = String.Concat(MiniFoldersApi);
            System.Collections.Specialized.NameValueCollection param = new System.Collections.Specialized.NameValueCollection();
            param.Add("entity", _Entity);
            param.Add("page", _PageNumber.ToString());
            param.Add("pageSize", _PageSize.ToString());
            param.Add("lastChangeDate", _LastChangeDate);
            uri = LocalModel.Utilities.AttachParameters(uri, param);
            string json = await ReleaseSemaphoreAfter(HttpGetRequestAsync(uri));

            return json;
        }

        /// <summary>
        /// Gets the mini folder leaves by paging json asynchronous.
        /// </summary>
        /// <param name="_Entity">The entities.</param>
        /// <param name="_PageNumber">The page number.</param>
        /// <param name="_PageSize">Size of the page.</param>
        /// <param name="_LastChangeDate">The last change date.</param>
        /// <returns>Task&lt;System.String&gt;.</returns>
        protected async override Task<string> GetLeavesByPagingJson(string _Entity, int _PageNumber, int _PageSize, string _LastChangeDate)
        {
            // This wait also takes no token, so cancellation does not stop it.
            await semaphore.WaitAsync();

            string uri = String.Concat(MiniFolderLeavesApi);
            System.Collections.Specialized.NameValueCollection param = new System.Collections.Specialized.NameValueCollection();
            param.Add("entity", _Entity);
            param.Add("page", _PageNumber.ToString());
            param.Add("pageSize", _PageSize.ToString());
            // orderByClause is sent as an empty value here, whereas the folder paging request
            // leaves that key out.
            param.Add("orderByClause", string.Empty);
            param.Add("lastChangeDate", _LastChangeDate);
            uri = LocalModel.Utilities.AttachParameters(uri, param);
            string json = await ReleaseSemaphoreAfter(HttpGetRequestAsync(uri));

            return json;
        }

        /// <summary>
        /// Gets the location folder content json asynchronous.
        /// </summary>
        /// <param name="_FolderID">The folder identifier.</param>
        /// <returns>Task&lt;System.String&gt;.</returns>
        protected async override Task<string> GetLocationFolderContentJson(long _FolderID)
        {
            // The folder ID goes into the path, e.g. 42 gives api/LocationFolder/42.
            // GetLocationFolderItemsJson passes the ID as folderID in the query instead.
            string uri = LocationFolderApi + _FolderID.ToString();
            string json = await HttpGetRequestAsync(uri);
            return json;
        }

        /// <summary>
        /// Gets the location folder items json asynchronous.
        /// </summary>
        /// <param name="_FolderID">The folder identifier.</param>
        /// <returns>Task&lt;System.String&gt;.</returns>
        protected async override Task<string> GetLocationFolderItemsJson(long _FolderID)
        {
            string uri = LocationFolderItemsApi;
            System.Collections.Specialized.NameValueCollection param = new System.Collections.Specialized.NameValueCollection();
            // long.ToString writes the ID as plain decimal, e.g. folderID=42.
            param.Add("folderID", _FolderID.ToString());
            uri = LocalModel.Utilities.AttachParameters(uri, param);
            string json = await HttpGetRequestAsync(uri);
            return json;
        }

        /// <summary>
        /// Gets the query jobs on server json asynchronous.
        /// </summary>
        /// <param name="_UserCode">The user code.</param>
        /// <param name="_LastChangeDate">The last change date.</param>
        /// <returns>Task&lt;System.String&gt;.</returns>
        protected async override Task<string> GetQueryJobsOnServerJson(string _UserCode, string _LastChangeDate)
        {
            string uri = String.Concat(QueryJobsOnServerApi);
            System.Collections.Specialized.NameValueCollection param = new System.Collections.Specialized.NameValueCollection();
            // userCode and lastChangeDate both go into the query of the server job query endpoint.
            param.Add("userCode", _UserCode);
            param.Add("lastChangeDate", _LastChangeDate);
            uri = LocalModel.Utilities.AttachParameters(uri, param);
            string json = await HttpGetRequestAsync(uri);
            return json;
        }

        /// <summary>
        /// Posts the entity update json asynchronous.
        /// </summary>
        /// <param name="_UiEntityUpdate">The UI entity update.</param>
        /// <returns>Task&lt;System.String&gt;.</returns>
        protected async override Task<string> PostEntityUpdateJson(GalmeVio.UI.Mobile.UiEntityUpdate _UiEntityUpdate, bool _DoNow)
        {
            // A single update is posted without the semaphore. doNow travels in the query as True
            // or False, and the envelope's Value is returned.
            string dataAsJson = JsonConvert.SerializeObject(_UiEntityUpdate);
            string uri = EntityUpdateApi;
            System.Collections.Specialized.NameValueCollection param = new System.Collections.Specialized.NameValueCollection();
            param.Add("doNow", _DoNow.ToString());
            uri = LocalModel.Utilities.AttachParameters(uri, param);
            string json0 = await HttpPostRequestAsync(uri, dataAsJson);
            string json1 = GetJsonResponseValue(json0);
            return json1;
        }

        /// <summary>
        /// Gets count of asset/problem/work order more text rows.
        /// </summary>
        /// <param name="_Entity">The entity.</param>
        /// <returns>Task&lt;System.String&gt;.</returns>
        protected async override Task<string> GetCountOfMoreTextsJson(string _Entity)
        {
            // The entity name becomes a path segment, e.g. Asset gives
            // api/Jobs/GetCountOfMoreTexts/Asset.
            string json = await HttpGetRequestAsync(CountOfMoreTextApi + _Entity);
            return json;
        }

        /// <summary>
        /// Pages more-text rows for the entity named by T while holding a semaphore slot. It uses
        /// the same name matching as GetPresetAnswersJson, so an unmatched name leaves the path
        /// empty.
        /// </summary>
        protected async override Task<string> GetLatestMoreTextDataJson<T>(int _PageNumber, int _PageSize, string _LastChangeDate, bool _IsUsingSQL)
        {
            // Waits with the cancellation token, so queued more-text pages stop when the tasks are
            // cancelled.
            await semaphore.WaitAsync(cancellationTokenSource.Token);

            string entity = typeof(T).Name;
            string apiToUse = String.Empty;

            if (entity.Equals(GalmeVio.G.Entities.Asset.ToString()))
            {
                apiToUse = PagingAssetMoreTextApi;
            }
            else if (entity.Equals(GalmeVio.G.Entities.Problem.ToString()))
            {
                apiToUse = PagingProblemMoreTextApi;
            }
            else if (entity.Equals(GalmeVio.G.Entities.WorkOrder.ToString()))
            {
                apiToUse = PagingWorkOrderMoreTextApi;
            }

            string uri = String.Concat(apiToUse);
            System.Collections.Specialized.NameValueCollection param = new System.Collections.Specialized.NameValueCollection();
            param.Add("page", _PageNumber.ToString());
            param.Add("pageSize", _PageSize.ToString());
            param.Add("lastChangeDate", _LastChangeDate);
            param.Add("isUseSQL", _IsUsingSQL.ToString());
            uri = LocalModel.Utilities.AttachParameters(uri, param);

            // The slot is released after the GET, whether it succeeds or throws.
            string json = await ReleaseSemaphoreAfter(HttpGetRequestAsync(uri));

            return json;
        }

        /// <summary>
        /// Gets the problem actions by paging.
        /// </summary>
        /// <param name="_PageNumber">The page number.</param>
        /// <param name="_PageSize">Size of the page.</param>
        /// <param name="_OrderByClause">The order by clause.</param>
        /// <param name="_LastChangeDate">The last change date.</param>
        /// <returns>Task&lt;System.String&gt;.</returns>
        protected async override Task<string> GetProblemActionsListByPagingJson(int _PageNumber, int _PageSize, string _OrderByClause, string _LastChangeDate)
        {
            // Problem action paging uses the same semaphore pattern and the same four query values
            // as the entity paging methods.
            await semaphore.WaitAsync(cancellationTokenSource.Token);

            string uri = String.Concat(PagingMiniProblemActionsApi);
            System.Collections.Specialized.NameValueCollection param = new System.Collections.Specialized.NameValueCollection();
            param.Add("page", _PageNumber.ToString());
            param.Add("pageSize", _PageSize.ToString());
            param.Add("orderByClause", _OrderByClause);
            param.Add("lastChangeDate", _LastChangeDate);
            uri = LocalModel.Utilities.AttachParameters(uri, param);
            string json = await ReleaseSemaphoreAfter(HttpGetRequestAsync(uri));

            return json;
        }

        /// <summary>
        /// Gets the work order actions by paging.
        /// </summary>
        /// <param name="_PageNumber">The page number.</param>
        /// <param name="_PageSize">Size of the page.</param>
        /// <param name="_OrderByClause">The order by clause.</param>
        /// <param name="_LastChangeDate">The last change date.</param>
        /// <returns>Task&lt;System.String&gt;.</returns>
        protected async override Task<string> GetWorkOrderActionsListByPagingJson(int _PageNumber, int _PageSize, string _OrderByClause, string _LastChangeDate)
        {
            // Work order action paging uses the same semaphore pattern.
            await semaphore.WaitAsync(cancellationTokenSource.Token);

            string uri = String.Concat(PagingMiniWorkOrderActionsApi);
            System.Collections.Specialized.NameValueCollection param = new System.Collections.Specialized.NameValueCollection();
            param.Add("page", _PageNumber.ToString());
            param.Add("pageSize", _PageSize.ToString());
            param.Add("orderByClause", _OrderByClause);
            param.Add("lastChangeDate", _LastChangeDate);
            uri = LocalModel.Utilities.AttachParameters(uri, param);
            string json = await ReleaseSemaphoreAfter(HttpGetRequestAsync(uri));

            return json;
        }

        /// <summary>
        /// Gets all tasks.
        /// </summary>
        /// <returns>Task&lt;System.String&gt;.</returns>
        protected async override Task<string> GetAllTasksJson()
        {
            // This wait takes no token and the call sends no query values: the whole task list
            // arrives in one response while holding a slot.
            await semaphore.WaitAsync();
            string json = await ReleaseSemaphoreAfter(HttpGetRequestAsync(AllTasksApi));
            return json;
        }

        /// <summary>
        /// Gets all deleted entities.
        /// </summary>
        /// <param name="_LastChangeDate">The last change date.</param>
        /// <param name="_OrderByClause">The order by clause.</param>
        /// <returns>Task&lt;System.String&gt;.</returns>
        protected async override Task<string> GetAllDeletedEntitiesJson(string _LastChangeDate, string _OrderByClause)
        {
            // Deleted entities since the last change date, ordered by the clause, arrive in one
            // response under a slot that the token can cancel while queued.
            await semaphore.WaitAsync(cancellationTokenSource.Token);

            string uri = String.Concat(AllDeletedEntitiesApi);
            System.Collections.Specialized.NameValueCollection param = new System.Collections.Specialized.NameValueCollection();
            param.Add("lastChangeDate", _LastChangeDate);
            param.Add("orderByClause", _OrderByClause);
            uri = LocalModel.Utilities.AttachParameters(uri, param);

            string json = await ReleaseSemaphoreAfter(HttpGetRequestAsync(uri));

            return json;
        }

        /// <summary>
        /// Gets a paged list of all pictures/files for a specified asset/problem/work order.
        /// </summary>
        /// <param name="_PageNumber">The page number.</param>
        /// <param name="_PageSize">Size of the page.</param>
        /// <param name="_IsUseSQL"></param>
        /// <returns>Task&lt;System.String&gt;.</returns>
        protected async override Task<string> GetAllFilesJson<T>(int _PageNumber, int _PageSize, bool _IsUseSQL)
        {
            await semaphore.WaitAsync(cancellationTokenSource.Token);

            string uri = string.Empty;

            // The file list endpoint is chosen by matching T's simple type name against the entity
            // enum names.
            if (typeof(T).Name.Equals(GalmeVio.G.Entities.Asset.ToString()))
            {
                uri = GetAssetFileListApi;
            }
            else if (typeof(T).Name.Equals(GalmeVio.G.Entities.Problem.ToString()))
            {
                uri = GetProblemFileListApi;
            }
            else if (typeof(T).Name.Equals(GalmeVio.G.Entities.WorkOrder.ToString()))
            {
                uri = GetWorkOrderFileListApi;
            }
            else
            {
                // An unmatched type returns null before any request, so the slot taken above is
                // released by hand here; without this, each such call would cost the pool one
                // slot.
                semaphore.Release();
                return null;
            }

            System.Collections.Specialized.NameValueCollection param = new System.Collections.Specialized.NameValueCollection();
            param.Add("page", _PageNumber.ToString());
            param.Add("pageSize", _PageSize.ToString());
            param.Add("isUseSQL", _IsUseSQL.ToString());
            uri = LocalModel.Utilities.AttachParameters(uri, param);
            // Page, size and the SQL flag are the only query values; no last change date is sent
            // for file lists.
            string json = await ReleaseSemaphoreAfter(HttpGetRequestAsync(uri));

            return json;
        }

        /// <summary>
        /// Uploads a picture for an asset/problem/work order from a file.
        /// </summary>
        /// <param name="_EntityType"></param>
        /// <param name="_EntityCode">asset/problem/work order code.</param>
        /// <param name="_FilePath">Full file path of picture.</param>
        /// <param name="_FileName">Name of the file.</param>
        /// <returns>Task&lt;System.String&gt;.</returns>
        protected async override Task<string> UploadFileAsyncJson(string _EntityType, string _EntityCode, string _FilePath, string _FileName)
        {
            // _EntityType must be non-null, because Equals is called on it. A type that matches
            // none of the three names leaves the endpoint empty, so the upload goes to the entity
            // code alone, relative to m_BaseUri.
            string uploadApiEndPoint = string.Empty;
            string jsonResult = string.Empty;

            if (_EntityType.Equals(GalmeVio.G.Entities.Asset.ToString()))
            {
                uploadApiEndPoint = AssetFileUploadApi;
            }
            else
            {
                if (_EntityType.Equals(GalmeVio.G.Entities.WorkOrder.ToString()))
                {
                    uploadApiEndPoint = WorkOrderFileUploadApi;
                }
                else
                {
                    if (_EntityType.Equals(GalmeVio.G.Entities.Problem.ToString()))
                    {
                        uploadApiEndPoint = ProblemFileUploadApi;
                    }
                }
            }

            // No semaphore and no try block here: file errors and failed statuses reach the caller
            // exactly as HttpPostMultiPartFileStreamAsync throws them.
            jsonResult = await HttpPostMultiPartFileStreamAsync(uploadApiEndPoint + _EntityCode, _FilePath, _FileName);
            return jsonResult;
        }

        /// <summary>
        /// Downloads a file for an asset/problem/work order from a file.
        /// </summary>
        /// <param name="_EntityType"></param>
        /// <param name="_EntityCode">asset/problem/work order code.</param>
        /// <param name="_FileCode">id of document to download.</param>
        /// <returns>Task&lt;Stream&gt;.</returns>
        protected async override Task<Stream> DownloadFileAsyncStream(string _EntityType, string _EntityCode, int _FileCode)
        {
            string uri = string.Empty;

            if (_EntityType.Equals(GalmeVio.G.Entities.Asset.ToString()))
            {
                uri = AssetGetFileApi;
            }
            else if (_EntityType.Equals(GalmeVio.G.Entities.WorkOrder.ToString()))
            {
                uri = WorkOrderGetFileApi;
            }
            else if (_EntityType.Equals(GalmeVio.G.Entities.Problem.ToString()))
            {
                uri = ProblemGetFileApi;
            }

            System.Collections.Specialized.NameValueCollection param = new System.Collections.Specialized.NameValueCollection();
            // The code key is built from the entity type. WorkOrder with code W7 and file 3 gives
            // WorkOrderCode=W7 and FileCode=3 on Workorder/File.
            param.Add(_EntityType + "Code", _EntityCode);
            param.Add("FileCode", _FileCode.ToString());
            uri = LocalModel.Utilities.AttachParameters(uri, param);

            // Returns the open response stream, and reading it is left to the caller.
            Stream stream = await HttpGetFileStreamRequestAsync(uri);
            return stream;
        }

        /// <summary>
        /// Controlled Entity and Attribute Lists for display.
        /// </summary>
        /// <returns>Task&lt;System.String&gt;.</returns>
        protected async override Task<string> GetCoreDataJson()
        {
            // Core metadata arrives in one unpaged response, sent with the current user headers.
            string json = await HttpGetRequestAsync(CoreDataApi);
            return json;
        }

        /// <summary>
        /// Gets all stock by paging.
        /// </summary>
        /// <param name="_PageNumber">The page number.</param>
        /// <param name="_PageSize">Size of the page.</param>
        /// <param name="_OrderByClause">The order by clause.</param>
        /// <param name="_LastChangeDate">The last change date.</param>
        /// <returns>Task&lt;System.String&gt;.</returns>
        protected async override Task<string> GetMiniStockListByPagingJson(int _PageNumber, int _PageSize, string _OrderByClause, string _LastChangeDate)
        {
            // Stock paging follows the shared paging pattern, waiting with the cancellation token.
            await semaphore.WaitAsync(cancellationTokenSource.Token);

            string uri = String.Concat(PagingMiniStockApi);
            System.Collections.Specialized.NameValueCollection param = new System.Collections.Specialized.NameValueCollection();
            param.Add("page", _PageNumber.ToString());
            param.Add("pageSize", _PageSize.ToString());
            param.Add("orderByClause", _OrderByClause);
            param.Add("lastChangeDate", _LastChangeDate);
            uri = LocalModel.Utilities.AttachParameters(uri, param);

            string json = await ReleaseSemaphoreAfter(HttpGetRequestAsync(uri));

            return json;
        }

        /// <summary>
        /// Gets the mini stock json.
        /// </summary>
        /// <param name="_Code">The code.</param>
        /// <returns>Task&lt;System.String&gt;.</returns>
        protected async override Task<string> GetMiniStockJson(string _Code)
        {
            // Stock lookups share api/stock and are told apart by the miniCode or miniBarcode key.
            string uri = String.Concat(MiniStockApi);
            System.Collections.Specialized.NameValueCollection param = new System.Collections.Specialized.NameValueCollection();
            param.Add("miniCode", _Code);
            uri = LocalModel.Utilities.AttachParameters(uri, param);
            string json = await HttpGetRequestAsync(uri);
            return json;
        }

        /// <summary>
        /// Gets the mini stock by barcode json.
        /// </summary>
        /// <param name="_Barcode">The barcode.</param>
        /// <returns>Task&lt;System.String&gt;.</returns>
        protected async override Task<string> GetMiniStockByBarcodeJson(string _Barcode)
        {
            string uri = String.Concat(MiniStockApi);
            System.Collections.Specialized.NameValueCollection param = new System.Collections.Specialized.NameValueCollection();
            param.Add("miniBarcode", _Barcode);
            uri = LocalModel.Utilities.AttachParameters(uri, param);
            string json = await HttpGetRequestAsync(uri);
            return json;
        }

        /// <summary>
        /// Gets all stock item by paging.
        /// </summary>
        /// <param name="_PageNumber">The page number.</param>
        /// <param name="_PageSize">Size of the page.</param>
        /// <param name="_OrderByClause">The order by clause.</param>
        /// <param name="_LastChangeDate">The last change date.</param>
        /// <returns>Task&lt;System.String&gt;.</returns>
        protected async override Task<string> GetMiniStockItemListByPagingJson(int _PageNumber, int _PageSize, string _OrderByClause, string _LastChangeDate)
        {
            // Stock item paging follows the same slot handling as stock paging.
            await semaphore.WaitAsync(cancellationTokenSource.Token);

            string uri = String.Concat(PagingMiniStockItemApi);
            System.Collections.Specialized.NameValueCollection param = new System.Collections.Specialized.NameValueCollection();
            param.Add("page", _PageNumber.ToString());
            param.Add("pageSize", _PageSize.ToString());
            param.Add("orderByClause", _OrderByClause);
            param.Add("lastChangeDate", _LastChangeDate);
            uri = LocalModel.Utilities.AttachParameters(uri, param);
            string json = await ReleaseSemaphoreAfter(HttpGetRequestAsync(uri));

            return json;
        }

        /// <summary>
        /// Gets the mini stock item by stock code json.
        /// </summary>
        /// <param name="_StockCode">The stock code.</param>
        /// <returns>Task&lt;System.String&gt;.</returns>
        protected async override Task<string> GetMiniStockItemByStockCodeJson(string _StockCode)
        {
            string uri = String.Concat(MiniStockItemByStockCodeApi);
            System.Collections.Specialized.NameValueCollection param = new System.Collections.Specialized.NameValueCollection();
            // miniStockCode on api/stockitem asks for the items that belong to one stock code.
            param.Add("miniStockCode", _StockCode);
            uri = LocalModel.Utilities.AttachParameters(uri, param);
            string json = await HttpGetRequestAsync(uri);
            return json;
        }

        #region other methods

        /// <summary>
        /// Gets the JSON response value.
        /// </summary>
        /// <param name="json">The json.</param>
        /// <returns>System.String.</returns>
        /// <exception cref="GarveviaWebApiException"></exception>
        protected string GetJsonResponseValue(string json)
        {
            // Logs only up to and including the word Token, so whatever follows it is left out of
            // the log. For {"Token":"x"} the index is 2 + 5 = 7, and the logged text is {"Token. A
            // null json throws here, before the try block.
            if (json.Contains(TokenText))
            {
                string strKeyToFind = TokenText;
                int index = json.IndexOf(strKeyToFind, StringComparison.Ordinal) + strKeyToFind.Length;
                Log.Info("Getting JSON Response Value. JSON = " + (json.Substring(0, index)));
            }
            else
            {
                Log.Info("Getting JSON Response Value. JSON = " + (json));
            }

            try
            {
                // The body must be a JsonResponse envelope; text that is not JSON makes Json.NET
                // throw, and the catch logs and rethrows that exception.
                var response = JsonConvert.DeserializeObject<GalmeVio.UI.Mobile.JsonResponse>(json);
                // Success false throws with the server's Error object, and the catch below logs it
                // as well before it leaves the method.
                if (!response.Success)
                {
                    GarveviaWebApiException exception = new GarveviaWebApiException(response.Error); // Error is an object
                    throw exception;
                }

                // The same truncation is applied to the Value, which can carry a token, as in the
                // login response.
                if (response.Value.ToString().Contains(TokenText))
                {
                    string strKeyToFind = TokenText;
                    int index = response.Value.ToString().IndexOf(strKeyToFind, StringComparison.Ordinal) + strKeyToFind.Length;
                    Log.Debug("JSON Response Value = " + (response.Value.ToString().Substring(0, index)));
                }
                else
                {
                    Log.Debug("JSON Response Value = " + (response.Value.ToString()));
                }

                // A null Value makes ToString throw NullReferenceException, which the catch logs
                // and rethrows.
                return response.Value.ToString(); // Value is an object
            }
            catch (Exception exception)
            {
                Log.Exception(exception); // This will create nesting of exceptions
                throw;
            }
        }

        /// <summary>
        /// Gets the HTTP get response asynchronous.
        /// </summary>
        /// <param name="_ApiEndpoint">The API endpoint.</param>
        /// <returns>Task&lt;System.String&gt;.</returns>
        public async Task<string> HttpGetRequestAsync(string _ApiEndpoint)
        {
            Log.Info("HTTP GET Request to EndPoint = " + _ApiEndpoint);
            try
            {
                // The endpoint is resolved against the base URI on every call, so callers pass
                // only relative paths plus their query values.
                Uri uri = new Uri(m_BaseUri, _ApiEndpoint);
                Log.Debug("HTTP GET Request URI = " + uri);

                // Headers are rebuilt only when the user or token has changed or Accept is
                // missing; SettingHeaders makes that decision.
                SettingHeaders();

                HttpResponseMessage response = await m_HttpClient.GetAsync(uri);
                Log.Debug($"GET Request Response = {response.StatusCode}");
                // A non-success status reads the body as the message and throws; the matching
                // catch below logs it and rethrows it unchanged.
                if (!response.IsSuccessStatusCode)
                {
                    HttpStatusCode statusCode = response.StatusCode;
                    string message = await response.Content.ReadAsStringAsync();
                    throw new GarveviaWebApiException(statusCode, message);
                }

                string responseContent = await response.Content.ReadAsStringAsync();
                return responseContent;
            }
            catch (HttpRequestException exception)
            {
                Log.Exception(exception);

                // Every HttpRequestException, such as a failed connection or TLS handshake, is
                // logged and raised as PellerelXSSLCertificateException. That exception carries
                // the HttpRequestException's message and inner exception, not the
                // HttpRequestException itself.
                throw new PellerelXSSLCertificateException(exception.Message, exception.InnerException);
            }
            catch (GarveviaWebApiException exception)
            {
                Log.Exception(exception);
                throw;
            }
            catch (Exception exception)
            {
                Log.Exception(exception);
                // Anything else is wrapped with the message GET request failed. This includes the
                // TaskCanceledException HttpClient throws once the 150-second timeout passes.
                throw new GarveviaWebApiException("GET request failed", exception);
            }
        }

        /// <summary>
        /// Gets the HTTP post response asynchronous.
        /// </summary>
        /// <param name="_ApiEndpoint">The API endpoint.</param>
        /// <param name="_DataAsJson">The data as json.</param>
        /// <returns>Task&lt;System.String&gt;.</returns>
        public async Task<string> HttpPostRequestAsync(string _ApiEndpoint, string _DataAsJson)
        {
            // The full JSON body is written to the Info log together with the endpoint.
            Log.Info("HTTP POST Request to EndPoint = " + _ApiEndpoint + " and Data as JSON = " + _DataAsJson);
            try
            {
                Uri uri = new Uri(m_BaseUri, _ApiEndpoint);
                Log.Debug("HTTP POST Request URI = " + uri);

                SettingHeaders();

                // Sends a UTF-8 JSON body with the application/json content type.
                HttpContent httpContent = new StringContent(_DataAsJson, Encoding.UTF8, MediaType_JSON);
                HttpResponseMessage response = await m_HttpClient.PostAsync(uri, httpContent);
                Log.Debug($"POST Request Response = {response.StatusCode}");
                if (!response.IsSuccessStatusCode)
                {
                    HttpStatusCode statusCode = response.StatusCode;
                    string message = await response.Content.ReadAsStringAsync();
                    throw new GarveviaWebApiException(statusCode, message);
                }

                string responseContent = await response.Content.ReadAsStringAsync();
                return responseContent;
            }
            catch (Exception exception)
            {
                Log.Exception(exception);
                // Unlike the GET helper, every failure is wrapped in a new
                // GarveviaWebApiException, including the status exception thrown just above.
                // Callers therefore find the status and body on the inner exception.
                throw new GarveviaWebApiException("POST request failed", exception);
            }
        }

        /// <summary>
        /// Gets the HTTP put response asynchronous.
        /// </summary>
        /// <param name="_ApiEndpoint">The API endpoint.</param>
        /// <param name="_DataAsJson">The data as json.</param>
        /// <returns>Task&lt;System.String&gt;.</returns>
        public async Task<string> HttpPutRequestAsync(string _ApiEndpoint, string _DataAsJson)
        {
            // The full JSON body is written to the Info log, as in the POST helper.
            Log.Info("HTTP PUT Request to EndPoint = " + _ApiEndpoint + " and Data as JSON = " + _DataAsJson);
            try
            {
                Uri uri = new Uri(m_BaseUri, _ApiEndpoint);
                Log.Debug("HTTP PUT Request URI = " + uri);

                SettingHeaders();

                HttpContent httpContent = new StringContent(_DataAsJson, Encoding.UTF8, MediaType_JSON);
                // Same flow as the POST helper, except that the request uses PutAsync.
                HttpResponseMessage response = await m_HttpClient.PutAsync(uri, httpContent);
                Log.Debug($"PUT Request Response = {response.StatusCode}");
                if (!response.IsSuccessStatusCode)
                {
                    HttpStatusCode statusCode = response.StatusCode;
                    string message = await response.Content.ReadAsStringAsync();
                    throw new GarveviaWebApiException(statusCode, message);
                }

                string responseContent = await response.Content.ReadAsStringAsync();
                return responseContent;
            }
            catch (Exception exception)
            {
                Log.Exception(exception);
                // Every failure is wrapped, as in the POST helper, so a failed status arrives as
                // the inner exception.
                throw new GarveviaWebApiException("PUT request failed", exception);
            }
        }

        /// <summary>
        /// Gets the HTTP post response file asynchronous.
        /// </summary>
        /// <param name="_ApiEndpoint">The API endpoint.</param>
        /// <param name="_FilePath">The file path.</param>
        /// <param name="_FileName">Name of the file.</param>
        /// <returns>Task&lt;System.String&gt;.</returns>
        public async Task<string> HttpPostMultiPartFileStreamAsync(string _ApiEndpoint, string _FilePath, string _FileName)
        {
            // No try block: an unreadable file, a network failure or a failed status reaches the
            // caller as thrown, without logging.
            Uri uri = new Uri(m_BaseUri, _ApiEndpoint);
            Log.Debug("HTTP POST Request URI = " + uri);

            // Uploads skip the Accept header. If the headers already hold the current user, they
            // are left as they are, Accept included.
            SettingFileHeaders();

            // The boundary is ten dashes plus the current tick count in lowercase hex, so it
            // differs between uploads.
            String boundary = "----------" + DateTime.Now.Ticks.ToString("x");
            MultipartFormDataContent formData = new MultipartFormDataContent(boundary);
            // FileMode.Open requires the file to exist and throws FileNotFoundException otherwise.
            FileStream fileStream = new FileStream(_FilePath, FileMode.Open);
            StreamContent streamContent = new StreamContent(fileStream);

            streamContent.Headers.Add("Content-Type", "application/octet-stream");
            // The part is named files and carries the given file name, which is inserted into the
            // header as it stands.
            streamContent.Headers.Add("Content-Disposition", "form-data; name=\"files\"; filename=\"" + _FileName + "\"");
            formData.Add(streamContent, "files", _FileName);

            // MultipartFormDataContent writes the boundary parameter in quotes. Stripping them
            // leaves boundary= followed by the dashes and hex ticks in the Content-Type header.
            var boundaryValue = formData.Headers.ContentType.Parameters.FirstOrDefault(p => p.Name == "boundary");
            if (boundaryValue != null)
            {
                boundaryValue.Value = boundaryValue.Value.Replace("\"", String.Empty);
            }

            HttpResponseMessage response = await m_HttpClient.PostAsync(uri, formData);
            Log.Debug($"POST Request Response = {response.StatusCode}");
            if (!response.IsSuccessStatusCode)
            {
                HttpStatusCode statusCode = response.StatusCode;
                string message = await response.Content.ReadAsStringAsync();
                throw new GarveviaWebApiException(statusCode, message);
            }

            // The upload result is returned raw, without envelope unwrapping.
            string response2 = await response.Content.ReadAsStringAsync();

            return response2;
        }

        /// <summary>
        /// Gets the HTTP get response file asynchronous.
        /// </summary>
        /// <param name="_ApiEndpoint">The API endpoint.</param>
        /// <returns>Task&lt;System.IO.Stream&gt;.</returns>
        public async Task<System.IO.Stream> HttpGetFileStreamRequestAsync(string _ApiEndpoint)
        {
            // Same flow as HttpGetRequestAsync, but it returns the body as a stream.
            // HttpRequestException is not special-cased here and ends up wrapped as GET request
            // failed.
            Log.Info("HTTP GET Request to EndPoint = " + _ApiEndpoint);
            try
            {
                Uri uri = new Uri(m_BaseUri, _ApiEndpoint);
                Log.Debug("HTTP GET Request URI = " + uri);

                SettingHeaders();

                HttpResponseMessage response = await m_HttpClient.GetAsync(uri);
                Log.Debug($"GET Request Response = {response.StatusCode}");
                if (!response.IsSuccessStatusCode)
                {
                    HttpStatusCode statusCode = response.StatusCode;
                    string message = await response.Content.ReadAsStringAsync();
                    throw new GarveviaWebApiException(statusCode, message);
                }

                // The stream comes from the response content, so the response must stay alive
                // while the caller reads it.
                Stream stream = await response.Content.ReadAsStreamAsync();
                return stream;
            }
            catch (GarveviaWebApiException exception)
            {
                Log.Exception(exception);
                throw;
            }
            catch (Exception exception)
            {
                Log.Exception(exception);
                throw new GarveviaWebApiException("GET request failed", exception);
            }
        }

        /// <summary>
        /// Settings the headers.
        /// </summary>
        public void SettingHeaders()
        {
            // The lock serializes header rebuilds between concurrent requests that share this
            // client.
            lock (m_HttpClient.DefaultRequestHeaders)
            {
                // Skips the rebuild while the headers match the current user and token and still
                // carry Accept. After a file upload has rebuilt them without Accept, the Accept
                // check forces one rebuild here.
                if (HoldsUserHeaders() && m_HttpClient.DefaultRequestHeaders.NonValidated.Contains("Accept")) return;
                // Clear removes every default header, including any set elsewhere on this client,
                // before the four headers are added back.
                m_HttpClient.DefaultRequestHeaders.Clear();
                m_HttpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue(MediaType_JSON));
                // Trace: after login stores a new token, HoldsUserHeaders finds the old Token
                // header, so the next request clears the headers and writes Accept, UID, Culture
                // AU and the new Token.
                m_HttpClient.DefaultRequestHeaders.Add(UIDText, ApplicationState.UserID);
                m_HttpClient.DefaultRequestHeaders.Add(CultureText, Culture);
                m_HttpClient.DefaultRequestHeaders.Add(TokenText, ApplicationState.Token);
            }
        }

        /// <summary>
        /// Works like SettingHeaders but adds no Accept header, for multipart uploads, and rebuilds
        /// only when the user ID or token differs from the headers.
        /// </summary>
        public void SettingFileHeaders()
        {
            lock (m_HttpClient.DefaultRequestHeaders)
            {
                // No Accept check here, so Accept headers left by an earlier JSON request stay in
                // place during the upload.
                if (HoldsUserHeaders()) return;
                m_HttpClient.DefaultRequestHeaders.Clear();
                m_HttpClient.DefaultRequestHeaders.Add(UIDText, ApplicationState.UserID);
                m_HttpClient.DefaultRequestHeaders.Add(CultureText, Culture);
                m_HttpClient.DefaultRequestHeaders.Add(TokenText, ApplicationState.Token);
            }
        }

        /// <summary>
        /// Whether the headers hold the user's already: requests sent at the same time read them, so they change only for another user.
        /// </summary>
        private bool HoldsUserHeaders() =>
            m_HttpClient.DefaultRequestHeaders.NonValidated.TryGetValues(UIDText, out var uid) && uid.ToString() == ApplicationState.UserID &&
            m_HttpClient.DefaultRequestHeaders.NonValidated.TryGetValues(TokenText, out var token) && token.ToString() == ApplicationState.Token;

        #endregion
        #endregion

        #region Job Ctrl

        /// <summary>
        /// Batch version of PostEntityUpdateJson: it holds a semaphore slot while posting and
        /// unwraps the envelope only after the slot is released.
        /// </summary>
        protected async override Task<string> PostEntityUpdateJson(List<GalmeVio.UI.Mobile.UiEntityUpdate> _UiEntityUpdateList, bool _DoNow)
        {
            await semaphore.WaitAsync(cancellationTokenSource.Token);
            string dataAsJson = JsonConvert.SerializeObject(_UiEntityUpdateList);
            string uri = EntityUpdateMultipleApi;
            System.Collections.Specialized.NameValueCollection param = new System.Collections.Specialized.NameValueCollection();
            param.Add("doNow", _DoNow.ToString());
            uri = LocalModel.Utilities.AttachParameters(uri, param);
            string json = await ReleaseSemaphoreAfter(HttpPostRequestAsync(uri, dataAsJson));
            // An error reported in the envelope throws here, after the slot is already free.
            return GetJsonResponseValue(json);
        }

        protected async override Task<string> PostProcessMyPendingAndErrorJobsJson(string _UserId)
        {
            string userId = _UserId;

            // A null or empty user ID falls back to the logged-in user. The value is upper-cased,
            // so abc is sent as ABC.
            if (string.IsNullOrEmpty(userId))
            {
                userId = ApplicationState.UserID;
            }

            string apiEndpoint = HcProcessUserJobs;
            System.Collections.Specialized.NameValueCollection param = new System.Collections.Specialized.NameValueCollection();
            param.Add("userId", userId.ToUpper());
            apiEndpoint = LocalModel.Utilities.AttachParameters(apiEndpoint, param);
            // An empty JSON object is sent as the body, and all input travels in the query.
            string entityAsJson = "{}";
            string json = await HttpPostRequestAsync(apiEndpoint, entityAsJson);
            return GetJsonResponseValue(json);
        }

        protected async override Task<string> PostProcessSingleUserJobJson(string _JobCode)
        {
            string apiEndpoint = HcProcessSingleUserJob;
            System.Collections.Specialized.NameValueCollection param = new System.Collections.Specialized.NameValueCollection();
            // _JobCode must be non-null because ToUpper is called on it; j12 is sent as
            // jobCode=J12.
            param.Add("jobCode", _JobCode.ToUpper());
            apiEndpoint = LocalModel.Utilities.AttachParameters(apiEndpoint, param);
            string entityAsJson = "{}";
            string json = await HttpPostRequestAsync(apiEndpoint, entityAsJson);
            return GetJsonResponseValue(json);
        }

        protected async override Task<string> PostDeleteSingleUserJobJson(string _JobCode)
        {
            string apiEndpoint = HcDeleteSingleUserJob;
            System.Collections.Specialized.NameValueCollection param = new System.Collections.Specialized.NameValueCollection();
            // The same upper-casing and empty body as the process call, aimed at the delete
            // endpoint.
            param.Add("jobCode", _JobCode.ToUpper());
            apiEndpoint = LocalModel.Utilities.AttachParameters(apiEndpoint, param);
            string entityAsJson = "{}";
            string json = await HttpPostRequestAsync(apiEndpoint, entityAsJson);
            return GetJsonResponseValue(json);
        }

        protected async override Task<string> GetAllMyJobsJson(string _UserId)
        {
            string userId = _UserId;

            // The same fallback to the logged-in user as the process call.
            if (string.IsNullOrEmpty(userId))
            {
                userId = ApplicationState.UserID;
            }

            string uri = HcUserJobsList;
            System.Collections.Specialized.NameValueCollection param = new System.Collections.Specialized.NameValueCollection();
            // The query key here is userCode, whereas the processing call uses userId.
            param.Add("userCode", userId.ToUpper());
            uri = LocalModel.Utilities.AttachParameters(uri, param);

            // The list is returned raw, without envelope unwrapping, unlike the job processing
            // posts.
            string json = await HttpGetRequestAsync(uri);
            return json;
        }

        protected async override Task<string> GetAllJobsJson()
        {
            // AttachParameters gets an empty collection, as in GetAllHcBarcodeNonSecureJson.
            string uri = LocalModel.Utilities.AttachParameters(HcCompleteJobsList, new System.Collections.Specialized.NameValueCollection());
            string json = await HttpGetRequestAsync(uri);
            return json;
        }
        #endregion
    }
}
