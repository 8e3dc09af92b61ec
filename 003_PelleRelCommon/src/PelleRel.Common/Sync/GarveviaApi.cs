#region Usings

using GalmeVio.Model;
using UserSecurity = GalmeVio.Model.UserSecurity;
using GalmeVio.UI.Mobile;
using PelleRel.Common.Diagnostics;
using PelleRel.Common.Exceptions;
using PelleRel.Common.LocalModel;
using PelleRel.Common.Settings;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Security;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;

#endregion

namespace PelleRel.Common.Sync
{
    /// <summary>
    /// Singleton that handles the web api communications with the server. This class is
    /// the abstract try and Instance is the concrete that will be used for this particular platform
    /// </summary>
    public abstract class GarveviaApi
    {
        /// <summary>
        /// This is the backing field for Instance. It is null until the first access, or after the
        /// setter assigns null.
        /// </summary>
        private static GarveviaApi instance;

        /// <summary>
        /// Handles the calling the test connection web api therefore ensuring a valid url
        /// If any errors are encountered they are either logged and/or returned in a json string
        /// </summary>
        /// <returns>json string of IEnumerable of ApiVersion and Server Serial Number</returns>
        protected abstract Task<string> GetTestConnectionJsonAsync();

        /// <summary> Attempts a login to the service over http using the supplied username and password

        /// </summary>
        /// <param name="_Username">Username of the user to login</param>
        /// <param name="_Password">Password of the user to login</param>
        /// <returns></returns>
        protected abstract Task<string> GetLoginAuthenticationJsonAsync(string _Username, string _Password);

        /// <summary>
        /// Gets the users UserSecurity record
        /// </summary>
        /// <returns>json string of UserSecurity, which includes lots of flags that describes what a
        /// user is permitted to do, plus a list of permitted groups and the license key</returns>
        protected abstract Task<string> GetLoginSecurityJsonAsync();

        /// <summary>
        /// Gets a list of labels from the server
        /// </summary>
        /// <param name="_EntityType">The type of entity to get the labels for</param>
        /// <returns>Json string Dictionary<string><string></returns>
        protected abstract Task<string> GetLabelsJsonAsync(string _EntityType);

        /// <summary>
        /// Gets the barcode references from the web api non secure, which means there is
        /// now login to the api and data is only returned for the application
        /// </summary>
        /// <param name="_LastChangeDate">The cutoff date for returning barcodes</param>
        /// <returns>json string of a class containing limited properties for assets, persons,
        /// products, suppliers, cost centres, locations and stock</returns>
        protected abstract Task<string> GetAllHcBarcodeNonSecureJson(string _LastChangeDate);

        /// <summary>
        /// Gets an asset using either the asset Code and/or Barcode. This is a non-secure call
        /// therefore the GarveVia API path does not require credentials
        /// </summary>
        /// <param name="_Code">The code of the asset to return - can be null or empty
        /// if the Barcode is provided</param>
        /// <param name="_Barcode">The barcode of the asset to return</param>
        /// <returns>json string of UiMiniAsset</returns>
        protected abstract Task<string> GetMiniAssetUnsecureJson(string _Code, string _Barcode);

        /// <summary>
        /// Gets a cost centre using either the cost centre Code or Barcode. This is a non-secure call
        /// therefore the GarveVia API path does not require credentials
        /// </summary>
        /// <param name="_Code">The code of the cost centre to return - can be empty if barcode is provided</param>
        /// <param name="_Barcode">The barcode of the cost centre to return - can be empty if code is provided</param>
        /// <returns>json string of McResponse</returns>
        protected abstract Task<string> GetMiniCostCentreUnsecureJson(string _Code, string _Barcode);

        /// <summary>
        /// Gets a location using either the location Code or Barcode. This is a non-secure call
        /// therefore the GarveVia API path does not require credentials and the call
        /// does not check unless it returns a location, so users with permission restrictions
        /// can still get details of the location as if they have permission
        /// </summary>
        /// <param name="_Code">The code of the location to return - can be empty if barcode is provided</param>
        /// <param name="_Barcode">The barcode of the location to return - can be empty if code is provided</param>
        /// <returns>json string of McResponse</returns>
        protected abstract Task<string> GetMiniLocationUnsecureJson(string _Code, string _Barcode);

        /// <summary>
        /// Gets a person using the person Code or Barcode. This is a non-secure call
        /// therefore the GarveVia API path does not require credentials and will not throw
        /// the exception if the user does not have permissions to the persons group.
        /// </summary>
        /// <param name="_Code">The code of the person to return - can be empty if barcode is provided</param>
        /// <param name="_Barcode">The barcode of the person to return - can be empty if code is provided</param>
        /// <returns>json string of McResponse</returns>
        protected abstract Task<string> GetMiniPersonUnsecureJson(string _Code, string _Barcode);

        /// <summary>
        /// Gets a product using either the product Code or Barcode. This is a non-secure call
        /// therefore the GarveVia API path does not require credentials
        /// </summary>
        /// <param name="_Code">The code of the product to return - can be null or empty
        /// if the Barcode is provided</param>
        /// <param name="_Barcode">The barcode of the product to return</param>
        /// <returns>json string of McResponse</returns>
        protected abstract Task<string> GetMiniProductUnsecureJson(string _Code, string _Barcode);

        /// <summary>
        /// Gets a supplier using either the supplier Code or Barcode. This is a non-secure call
        /// therefore the GarveVia API path does not require credentials
        /// </summary>
        /// <param name="_Code">The code of the supplier to return - can be empty if barcode is provided</param>
        /// <param name="_Barcode">The barcode of the supplier to return - can be empty if the code is provided</param>
        /// <returns>json string of McResponse</returns>
        protected abstract Task<string> GetMiniSupplierUnsecureJson(string _Code, string _Barcode);

        /// <summary>
        /// Gets a stock record using either the stock Code or Barcode. This is a non-secure call
        /// therefore the GarveVia API path does not require credentials
        /// </summary>
        /// <param name="_Code">The code of the stock to return - can be empty if barcode is provided</param>
        /// <param name="_Barcode">The barcode of the stock to return - can be empty if code is provided</param>
        /// <returns>json string of McResponse</returns>
        protected abstract Task<string> GetMiniStockUnsecureJson(string _Code, string _Barcode);

        /// <summary>
        /// Handles the web api call to get a minimal version of the asset
        /// </summary>
        /// <param name="_Code">The code of the asset, can be empty</param>
        /// <returns>json string of a McPageData object failure</returns>
        protected abstract Task<string> GetMiniAssetJson(string _Code);

        /// <summary>
        /// Handles the web api call to get a minimal version of the asset by barcode
        /// </summary>
        /// <param name="_Barcode">The barcode of the asset</param>
        /// <returns>json string of a UiAssetMini object</returns>
        protected abstract Task<string> GetMiniAssetByBarcodeJson(string _Barcode);

        /// <summary>
        /// Handles the web api call to get a paginated list of asset mini
        /// </summary>
        /// <param name="_PageNumber">The number of the page to get</param>
        /// <param name="_PageSize">The size of the page to return</param>
        /// <param name="_OrderByClause">The sql order by clause to order the asset list by - defaults to Code</param>
        /// <param name="_LastChangeDate">Only returns records after the last change date</param>
        /// <returns>json string of a list of McPageData<UiAssetMini></returns>
        protected abstract Task<string> GetMiniAssetsListByPagingJson(int _PageNumber, int _PageSize, string _OrderByClause, string _LastChangeDate);

        /// <summary>
        /// Takes a location and optional person or cost centre and gets a total count of rfid codes
        /// from the server ready for rfid auditing on the client
        /// </summary>
        /// <param name="_LocationCode"></param>
        /// <param name="_PersonCode"></param>
        /// <param name="_CostCentreCode"></param>
        /// <returns></returns>
        protected abstract Task<string> GetAssetRfidCountJson(string _LocationCode, string _PersonCode, string _CostCentreCode);


        /// <summary>
        /// Handles the web api call to get a list of asset units, basically the first 10 asset barcodes
        /// </summary>
        /// <returns>json string of a list of UiAssetUnitsMini objects</returns>
        protected abstract Task<string> GetAssetUnitsJsonAsync();

        /// <summary>
        /// Handles a web api call to get a list of asset Units, including the UiAssetMini object
        /// </summary>
        /// <param name="_Barcode">The barcode of interest to return</param>
        /// <returns>json string of a UiAssetSummary object</returns>
        protected abstract Task<string> GetAssetUnitByBarcodeJsonAsync(string _Barcode);

        /// <summary>
        /// Handles a web api call to update an asset using the
        /// supplied Asset Code
        /// </summary>
        /// <param name="_AssetMiniAudit">A minimal version of the asset to update</param>
        /// <returns>json string of AssetAuditResponse</returns>
        protected abstract Task<string> UpdateAssetJson(UIAssetMiniAudit _AssetMiniAudit);

        /// <summary>
        /// Takes the properties and list of barcodes which were scanned in rfid mode, the
        /// list of barcodes can be empty and the server returns the assets for the purpose
        /// of add or remove the scanned barcodes into the asset list
        /// </summary>
        /// <param name="_AuditRfidProperties"></param>
        /// <returns></returns>
        protected abstract Task<string> PostAssetRfidAuditJson(AuditRfidProperties _AuditRfidProperties);

        /// <summary>
        /// Handles a web api call to get a list of presets that have questions in them
        /// to display to the user when they perform audits on an asset, then can select
        /// questions
        /// </summary>
        /// <returns>json string of a list of UiPresetClass with Questions. The user can
        /// select these for asset updates when audits are performed</returns>
        protected abstract Task<string> GetAllAssetPresetClassesWithQuestionsJson();

        /// <summary>
        /// Handles a web api call to get a list of presets that have questions in them
        /// to display to the user when they create a new problem (or edit a problem),
        /// then can select questions
        /// </summary>
        /// <returns>json string of a list of UiPresetClass with Questions. The user can
        /// select these for problem updates/creates</returns>
        protected abstract Task<string> GetAllProblemPresetClassesWithQuestionsJson();

        /// <summary>
        /// Handles a web api call to get a list of presets that have questions in them
        /// to display to the user when they create a new work order (or edit a work order),
        /// then can select questions
        /// </summary>
        /// <returns>json string of a list of UiPresetClass with Questions. The user can
        /// select these for work order updates/creates</returns>
        protected abstract Task<string> GetAllWorkOrderPresetClassesWithQuestionsJson();

        /// <summary>
        /// Handles a web api call to get a paginated list of preset answers
        /// This is selectable by the entity type object and can also be used for
        /// an SQL Query by the consumer
        /// </summary>
        /// <param name="_PageNumber">The number of the page to get</param>
        /// <param name="_PageSize">The size of the page to return</param>
        /// <param name="_LastChangeDate">What the cutoff for last change date should be</param>
        /// <param name="_IsUsingSQL">If the query should use SQL as a where clause - ensures you do NOT use joins</param>
        /// <param name="_IsGlobal">Only applicable to Problem and Work Order, will ignore class if global is true</param>
        /// <typeparam name="T">The type of data to return preset answers for</typeparam>
        /// <returns>Json string of a McPageData of UiPresetAnswerMiniData</returns>
        protected abstract Task<string> GetPresetAnswersJson<T>(int _PageNumber, int _PageSize, string _LastChangeDate, bool _IsUseSQL, bool _IsGlobal);

        /// <summary>
        /// Handles a web api call to get a list of standard lists. This will be a dictionary of standardlist
        /// codes that the client will need to use
        /// </summary>
        /// <returns>json string of List<StdListType></returns>
        protected abstract Task<string> GetStandardListsJson();

        /// <summary>
        /// Handles the posting of a custom search for assets to return a paginated list
        /// of asset mini summary objects
        /// </summary>
        /// <param name="_Query">The query object to post to the server</param>
        /// <returns>json string of a paginated McPageData object</returns>
        protected abstract Task<string> PostSearchAssetSummaryJson(AssetQuery _Query);


        /// <summary>
        /// Handles the posting of a custom search for problems to return a paginated list
        /// of problem mini summary objects
        /// </summary>
        /// <param name="_Query">The query object to post to the server</param>
        /// <returns>json string of a paginated McPageData object</returns>
        protected abstract Task<string> PostSearchProblemSummaryJson(ProblemQuery _Query);

        /// <summary>
        /// Handles the posting of a custom search for work orders to return a paginated list
        /// of work order mini summary objects
        /// </summary>
        /// <param name="_Query">The query object to post to the server</param>
        /// <returns>json string of a paginated McPageData object</returns>
        protected abstract Task<string> PostSearchWorkOrderSummaryJson(WorkOrderQuery _Query);

        /// <summary>
        /// Handles the calling of a web api to get a problem Mini
        /// </summary>
        /// <param name="_Code">The problem code to get</param>
        /// <returns>Json string UiProblemMini</returns>
        protected abstract Task<string> GetMiniProblemJson(string _Code);

        /// <summary>

        /// Handles the calling of a web api to get a paginated list of problem mini
        /// </summary>
        /// <param name="_PageNumber">The number of the page to get</param>
        /// <param name="_PageSize">The size of the page to return</param>
        /// <param name="_OrderByClause">The sql order by clause to order the problem list by - defaults to Code</param>
        /// <param name="_LastChangeDate">Only returns records after the last change date</param>
        /// <returns>Json string of McPageData<UiProblemMini></returns>
        protected abstract Task<string> GetMiniProblemsListByPagingJson(int _PageNumber, int _PageSize, string _OrderByClause, string _LastChangeDate);

        /// <summary>
        /// Handles the calling of a web api to get a work order Mini
        /// </summary>
        /// <param name="_Code">The work order code to get</param>
        /// <returns>Json string UiWorkOrderMini</returns>
        protected abstract Task<string> GetMiniWorkOrderJson(string _Code);

        /// <summary>
        /// Handles the calling of a web api to get a paginated list of work order mini
        /// </summary>
        /// <param name="_PageNumber">The number of the page to get</param>
        /// <param name="_PageSize">The size of the page to return</param>
        /// <param name="_OrderByClause">The sql order by clause to order the work order list by - defaults to Code</param>
        /// <param name="_LastChangeDate">Only returns records after the last change date</param>
        /// <returns>Json string of McPageData<UiWorkOrderMini></returns>
        protected abstract Task<string> GetMiniWorkOrdersListByPagingJson(int _PageNumber, int _PageSize, string _OrderByClause, string _LastChangeDate);

        /// <summary>
        /// Handles the calling of a web api to get an aggregated count of all the entities
        /// in the database. This may take a while for really large datasets
        /// </summary>
        /// <param name="_LastChangeDate">Only returns records after the last change date</param>
        /// <param name="_IsUnsecure">Hence its secure - ignores the user authentication</param>
        /// <returns>Json string dictionary string int</returns>
        protected abstract Task<string> GetAggregateJson(string _LastChangeDate, bool _IsUnsecure);

        /// <summary>
        /// Handles the calling of a web api to get UIMiniFolder (in UI named Classifications) only for
        /// the purposes of showing counts of assets in classifications
        /// </summary>
        /// <param name="_LastChangeDate">Only returns records after the last change date</param>
        /// <returns>Json string of List<UIFolder></returns>
        protected abstract Task<string> GetMiniFoldersJson(string _LastChangeDate);


        /// <summary>
        /// Handles the calling of a web api to get UIMiniFolderLeaf (in UI named Classification Details) only for
        /// the purposes of showing assets against their classifications
        /// </summary>
        /// <param name="_LastChangeDate">Only returns records after the last change date</param>
        /// <returns>Json string of List<UIFolderLeaf></returns>
        protected abstract Task<string> GetMiniFolderLeafsJson(string _LastChangeDate);

        /// <summary>
        /// Handles the call to the paginated version of the FolderSearch which means Classifications Folders
        /// </summary>
        /// <param name="_Entity">The specified entity type to folder - asset, person, cost centre, location, etc</param>
        /// <param name="_PageNumber">The page number in this paginated call</param>
        /// <param name="_PageSize">The page size which is the number of items in the page</param>
        /// <param name="_LastChangeDate">Only returns records after the last change date</param>
        /// <returns>Json string of McPageData pageing individual folders</returns>
        protected abstract Task<string> GetFoldersByPagingJson(string _Entity, int _PageNumber, int _PageSize, string _LastChangeDate);

        /// <summary>
        /// Handles the call to the paginated version of the FolderSearch which means Classifications Details
        /// </summary>
        /// <param name="_Entity">The specified entity type to folder - asset, person, cost centre, location, etc</param>
        /// <param name="_PageNumber">The page number in this paginated call</param>
        /// <param name="_PageSize">The page size which is the number of items in the page</param>
        /// <param name="_LastChangeDate">Only returns records after the last change date</param>
        /// <returns>Json string of McPageData pageing individual folder leaf (folder items)</returns>
        protected abstract Task<string> GetLeavesByPagingJson(string _Entity, int _PageNumber, int _PageSize, string _LastChangeDate);

        /// <summary>
        /// Handles the call to the web api to retrieve a single location folder and all its related leafs
        /// predominantly used to render the treeview component on load
        /// </summary>
        /// <param name="_FolderID">The location folder id to get the contents of</param>
        /// <returns>Json string of UIFolder</returns>
        protected abstract Task<string> GetLocationFolderContentJson(long _FolderID);

        /// <summary>
        /// Handles the call to the web api to retrieve a single location folders items/assets
        /// </summary>
        /// <param name="_FolderID">The location folder id to get the items/assets of</param>
        /// <returns>Json string of UIFolder</returns>
        protected abstract Task<string> GetLocationFolderItemsJson(long _FolderID);

        /// <summary>
        /// Handles the get of queries being processed on the server  or on hold. These are the queries
        /// which the user has requested changes or a series of changes to be made to the database, but have
        /// been stored on the server for future query. This allows them to only apply to the ones they want
        /// </summary>
        /// <param name="_UserCode">The userCode to get the jobs pending and errors for</param>
        /// <param name="_LastChangeDate">Only returns records after the last change date</param>
        /// <returns>Json string of List<UiEntityUpdateStatus></returns>
        protected abstract Task<string> GetQueryJobsOnServerJson(string _UserCode, string _LastChangeDate);


        /// <summary>
        /// This handles the upload of asset/problem/work order records to the server to be saved into the
        /// underlying database. Allows for multiple fields to be uploaded on an asynchronous task
        /// </summary>
        /// <param name="_UiEntityUpdate">The actual data object of type UiIPellerel to upload</param>
        /// <param name="_DoNow">Forces a check for pending updates and applies all as dictated by the job they have been queued up</param>
        /// <returns>Json string UiEntityUpdateStatus</returns>
        protected abstract Task<string> PostEntityUpdateJson(UiEntityUpdate _UiEntityUpdate, bool _DoNow);

        /// <summary>
        /// Applies the pending and error entity update jobs as requested, resulting in
        /// applying the job or deleting it
        /// </summary>
        /// <param name="_UserId">The userId to get pending and error updates for</param>
        /// <returns>Json string of a list of UiEntityUpdateStatus</returns>
        protected abstract Task<string> PostProcessMyPendingAndErrorJobsJson(string _UserId);

        /// <summary>
        /// Applies a single entity update job
        /// </summary>
        /// <param name="_JobCode">The job code key to look for and apply</param>
        /// <returns>Json string of UiEntityUpdateStatus</returns>
        protected abstract Task<string> PostProcessSingleUserJobJson(string _JobCode);

        /// <summary>
        /// Deletes a single entity update job
        /// </summary>
        /// <param name="_JobCode">The job code key to look for and delete</param>
        /// <returns>Json string of UiEntityUpdateStatus</returns>
        protected abstract Task<string> PostDeleteSingleUserJobJson(string _JobCode);

        /// <summary>
        /// Gets all job updates for a specified user
        /// </summary>
        /// <param name="_UserId">The userId to get their jobs</param>
        /// <returns>Json string of a list of UiEntityUpdate</returns>
        protected abstract Task<string> GetAllMyJobsJson(string _UserId);

        /// <summary>
        /// Gets all job updates - handy for phones with admin role to cleanup leftover jobs
        /// </summary>
        /// <returns>Json string of a list of UiEntityUpdate</returns>
        protected abstract Task<string> GetAllJobsJson();

        /// <summary>
        /// This handles the upload multiple records to the server.
        /// Allows for multiple fields to be uploaded on an asynchronous task
        /// </summary>
        /// <param name="_UiEntityUpdateList">The list of UiEntityUpdate to process</param>
        /// <param name="_DoNow">Forces a check for pending updates and applies all as dictated by the job they have been queued up</param>
        /// <returns>Json string UiEntityUpdateStatus</returns>
        protected abstract Task<string> PostEntityUpdateJson(List<UiEntityUpdate> _UiEntityUpdateList, bool _DoNow);

        /// <summary>
        /// This handles checking the server for counts of more text for a specific entity updated
        /// on the client
        /// </summary>
        /// <param name="_Entity">The entity to get the count for records and updated since last timestamp - asset, problem, workorder</param>
        /// <returns>Json string of JsonResponse</returns>
        protected abstract Task<string> GetCountOfMoreTextsJson(string _Entity);

        /// <summary>
        /// This handles retrieving the changes from the client entity to either update the database or perform
        /// some other task. The changes can be for find and replace text, or movements in location
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="_PageNumber">The number of the page to get</param>
        /// <param name="_PageSize">The size of the page to return</param>
        /// <param name="_LastChangeDate">Only returns records after the last change date</param>
        /// <param name="_IsUsingSQL">If the query should use SQL as a where clause - ensures you do NOT
        /// use joins</param>
        /// <returns>Json string of McPageData - UiMoreText</returns>
        protected abstract Task<string> GetLatestMoreTextDataJson<T>(int _PageNumber, int _PageSize, string _LastChangeDate, bool _IsUsingSQL);

        /// <summary>
        /// Gets the list of problem actions by paging - ie, problems that plan actions
        /// </summary>
        /// <param name="_PageNumber">The page of data to return</param>
        /// <param name="_PageSize">The size of the page to return</param>
        /// <param name="_OrderByClause">How to order the data in the page</param>
        /// <param name="_LastChangeDate">Only return data after this date</param>
        /// <returns>A json string of McPageData(UiActionsMini)</returns>
        protected abstract Task<string> GetProblemActionsListByPagingJson(int _PageNumber, int _PageSize, string _OrderByClause, string _LastChangeDate);

        /// <summary>
        /// Gets the list of work order actions by paging - ie, work orders that plan actions
        /// </summary>
        /// <param name="_PageNumber">The page of data to return</param>
        /// <param name="_PageSize">The size of the page to return</param>
        /// <param name="_OrderByClause">How to order the data in the page</param>
        /// <param name="_LastChangeDate">Only return data after this date</param>
        /// <returns>A json string of McPageData(UiActionsMini)</returns>
        protected abstract Task<string> GetWorkOrderActionsListByPagingJson(int _PageNumber, int _PageSize, string _OrderByClause, string _LastChangeDate);

        /// <summary>
        /// Gets the preset answer defined as 'Tasks' in GarveVia - not a seperate entity, but its a
        /// preset answer grouped under a 'Task' preset class
        /// </summary>
        /// <returns>A json string of List UITask</returns>
        protected abstract Task<string> GetAllTasksJson();

        /// <summary>
        /// Gets all deleted entities (by code) from the server - Data returned could be problems,
        /// assets, local (physical) files - everything that has been delete which is still in 
        /// the deleted entities table
        /// </summary>
        /// <returns>A json string of a list of ModelData (IPellerel derived)</returns>
        protected abstract Task<string> GetAllDeletedEntitiesJson(string _LastChangeDate, string _OrderByClause);
        
        /// <summary>
        /// Calls the web api to get all files (uifiles - UIMiniFile for each entity) based on their modified
        /// date so that a comparison to the local client version can be made.
        /// </summary>
        /// <typeparam name="T">The entity type of data to return for caller not the web api call</typeparam>
        /// <param name="_PageNumber">Which page to get</param>
        /// <param name="_PageSize">How many per page</param>
        /// <param name="_IsUseSQL">Ask for records using an SQL to find items instead of List.Skip.Take</param>
        /// <returns>a json string of McPageData<UiFileList></returns>
        protected abstract Task<string> GetAllFilesJson<T>(int _PageNumber, int _PageSize, bool _IsUseSQL);

        /// <summary>
        /// Handles the call to the web api to login using the user credentials and the file url to
        /// upload and save the file to the server
        /// </summary>
        /// <param name="_EntityType">The entity type to upload the file for</param>
        /// <param name="_EntityCode">The barcode for the specific entity</param>
        /// <param name="_FilePath"></param>
        /// <param name="_FileName"></param>
        /// <returns>Json string of a list of UIFileDetails</returns>
        protected abstract Task<string> UploadFileAsyncJson(string _EntityType, string _EntityCode, string _FilePath, string _FileName);

        /// <summary>
        /// Handles the call to the web api to login using the user credentials and the file url to download
        /// from the server using the Stream object
        /// </summary>
        /// <param name="_EntityType">The entity type to upload the file for</param>
        /// <param name="_EntityCode">The barcode for the specific entity</param>
        /// <param name="_FileCode">The UIFile code to download</param>
        /// <returns>Stream</returns>
        protected abstract Task<System.IO.Stream> DownloadFileAsyncStream(string _EntityType, string _EntityCode, int _FileCode);

        /// <summary>
        /// Handles a web api call to get a collection of all the tables and their columns of data for
        /// assets, problems, workorders and more
        /// </summary>
        /// <returns>json string of a Hashtable containing tablenames and lists of ColumnData</returns>
        protected abstract Task<string> GetCoreDataJson();

        /// <summary>
        /// Handles the web api call to get a paginated stock list mini
        /// </summary>
        /// <param name="_PageNumber">The page number to return</param>
        /// <param name="_PageSize">The page size to return</param>
        /// <param name="_OrderByClause">The result to return any variation of a sql where clause</param>
        /// <param name="_LastChangeDate">The last change date cut off by date</param>
        /// <returns>json string of McPageData<UiStockMini></returns>
        protected abstract Task<string> GetMiniStockListByPagingJson(int _PageNumber, int _PageSize, string _OrderByClause, string _LastChangeDate);

        /// <summary>
        /// Handles the call to the web api to get a stock mini object by stock code
        /// </summary>
        /// <param name="_Code">The stock code to find</param>
        /// <returns>json string of UiStockMini</returns>
        protected abstract Task<string> GetMiniStockJson(string _Code);

        /// <summary>
        /// Handles the web api call to get a stock mini object by barcode
        /// </summary>
        /// <param name="_Barcode">The barcode to find</param>
        /// <returns>json string of a UiStockMini</returns>
        protected abstract Task<string> GetMiniStockByBarcodeJson(string _Barcode);

        /// <summary>
        /// Handles the web api call to get a paginated list of stock item mini
        /// </summary>
        /// <param name="_PageNumber">The page number to return</param>
        /// <param name="_PageSize">The page size to return</param>
        /// <param name="_OrderByClause">The result to return any variation of a sql where clause</param>
        /// <param name="_LastChangeDate">The last change date cut off by date</param>
        /// <returns>json string of McPageData<UiStockItemMini></returns>
        protected abstract Task<string> GetMiniStockItemListByPagingJson(int _PageNumber, int _PageSize, string _OrderByClause, string _LastChangeDate);

        /// <summary>
        /// Handles the call to the web api to get a stock item mini object by stock code
        /// </summary>
        /// <param name="_StockCode">The stock code to find</param>
        /// <returns>json string of UiStockItemMini</returns>
        protected abstract Task<string> GetMiniStockItemByStockCodeJson(string _StockCode);

        /// <summary>
        /// Singleton implementation of the base class which in iOS and all Xamarin apps is the GarveviaWebApi
        /// object being set. If the application is set to work offline then the Exceptions are the file api
        /// object being set.
        /// </summary>
        public static GarveviaApi Instance
        {
            get
            {
                // The instance is created once, on first access, and reused after that.
                // IsDisconnectedState, AppSettings.Instance.Host and the handler settings are read
                // only at that moment. Later changes take effect only after the setter replaces
                // the instance, for example by assigning null so the next get builds a new one.
                if (instance == null)
                {
                    // In the disconnected state the file-backed GarveviaFileApi serves every call
                    // in place of HTTP.
                    if (ApplicationState.IsDisconnectedState)
                    {
                        GarveviaFileApi? fileApi = new GarveviaFileApi();
                        instance = fileApi;
                        return fileApi;
                    }

                    // The handler offers TLS 1.2 only, so a server that does not accept TLS 1.2
                    // fails the handshake.
                    HttpClientHandler? httpClientHandler = new HttpClientHandler {
                        SslProtocols = SslProtocols.Tls12
                    };
                    // Certificate problems go through the callback below, so the acceptance state
                    // kept in SecureSettings decides the outcome.
                    httpClientHandler.ServerCertificateCustomValidationCallback += ServerCertificateCustomValidationCallback;

                    // One HttpClient is shared by every call for as long as this instance is kept.
                    instance = new GarveviaWebApi(new HttpClient(httpClientHandler), new Uri(AppSettings.Instance.Host));
                }

                return instance;
            }
            set => instance = value;
        }

        /// <summary>
        /// Implements an event handler to validate the certificate is ok
        /// </summary>
        /// <param name="_HttpRequestMessage"></param>
        /// <param name="_X509Certificate2"></param>
        /// <param name="_X509Chain"></param>
        /// <param name="_SslPolicyErrors"></param>
        /// <returns></returns>
        private static bool ServerCertificateCustomValidationCallback(HttpRequestMessage _HttpRequestMessage, X509Certificate2 _X509Certificate2, X509Chain _X509Chain, SslPolicyErrors _SslPolicyErrors)
        {
            // This runs on every TLS handshake of the shared HttpClient. Returning true lets the
            // request go ahead. Returning false makes HttpClient fail the request, and
            // ServerCertificateError then holds the text a dialog can show.
            Log.Debug("GarveviaApi ServerCertificateCustomValidationCallback");

            // A certificate that passes platform validation is marked "Trusted". This overwrites
            // an earlier "UserAccepted" state, so after one clean handshake a later failing
            // certificate is prompted for again.
            if (_SslPolicyErrors == SslPolicyErrors.None)
            {
                //Good certificate
                SecureSettings.Instance.ServerCertificateState = "Trusted";
                return true;
            }

            // The stored public key ties an acceptance to one certificate key. A server presenting
            // a different key does not match, even while the state is "UserAccepted".
            bool isSamePublicKey = _X509Certificate2.GetPublicKeyString() == SecureSettings.Instance.ServerCertificatePublicKey;

            // With & both sides are evaluated, but neither has side effects, so the result is the
            // same as with &&. Errors are ignored only when the state is "UserAccepted" and the
            // key matches.
            if (SecureSettings.Instance.ServerCertificateState == "UserAccepted" & isSamePublicKey)
            {
                //User accepted the certificate - ignore future errors
                return true;
            }

            //Log the error
            SecureSettings.Instance.ServerCertificateState = "Prompt";
            // The presented key is stored together with the "Prompt" state. Once the user accepts,
            // the next handshake with this same key passes the check above.
            SecureSettings.Instance.ServerCertificatePublicKey = _X509Certificate2.GetPublicKeyString();

            // SslPolicyErrors is a flags enum and these are equality tests. A combination such as
            // RemoteCertificateChainErrors with RemoteCertificateNameMismatch matches none of
            // them, and ServerCertificateError keeps whatever text it held before.
            if (_SslPolicyErrors == SslPolicyErrors.RemoteCertificateChainErrors)
            {
                ServerCertificateError = "The server certificate is untrusted";
            }

            if (_SslPolicyErrors == SslPolicyErrors.RemoteCertificateNameMismatch)
            {
                ServerCertificateError = "The server certificate does not match the hostname";
            }

            if (_SslPolicyErrors == SslPolicyErrors.RemoteCertificateNotAvailable)
            {
                ServerCertificateError = "The server certificate is not available";
            }

            // Any error not covered by a matching user acceptance rejects the connection.
            return false;
        }

        /// <summary>
        /// Logger for security event where the server certificate has found a problem and will cause
        /// an exception in c# to occur, so we use this object to store the error so the dialog can display
        /// the error if the exception is caught and a prompt is specified
        /// </summary>
        public static string ServerCertificateError = string.Empty;

        /// <summary>
        /// Handles the actual API call to test the connection by returning the 
        /// version number and serial number for the server
        /// </summary>
        /// <returns></returns>
        public async Task<IEnumerable<string>> GetTestConnection()
        {
            // Unlike the other wrappers, failures here go to the console rather than to Log. The
            // body is passed straight to the deserializer, with no empty-response default.
            try
            {
                Log.Debug("GarveviaApi GetTestConnection");
                string json = await GetTestConnectionJsonAsync();
                return JsonConvert.DeserializeObject<IEnumerable<string>>(json);
            }
            catch (Exception? ex)
            {
                Console.WriteLine(ex);
                throw;
            }
        }

        /// <summary>
        /// Handles using the GarveviaApi object to a login authentication. Will result in
        /// an exception if the password is not the same as the server returns so the client can
        /// show an appropriate message
        /// </summary>
        /// <param name="_Username"></param>
        /// <param name="_Password"></param>
        /// <returns>Credential object or exception out of here</returns>
        public async Task<Credential> LoginAuthenticationAsync(string _Username, string _Password)
        {
            // Only the username is logged. The password is not written to the log here.
            Log.Info("GarveviaApi LoginAuthenticationAsync. Username = " + _Username);

            // An empty response gives a blank Credential, not null, so a null check alone does not
            // detect an empty reply.
            var result = new Credential();

            try
            {
                string? json = await GetLoginAuthenticationJsonAsync(_Username, _Password);
                if (!string.IsNullOrEmpty(json))
                {
                    result = JsonConvert.DeserializeObject<Credential>(json);
                }

                return result;
            }
            catch (Exception? ex)
            {
                Log.Exception(ex);
                // As in every wrapper in this class, the exception is logged and then rethrown
                // with throw;, which keeps the original stack trace for the caller.
                throw;
            }
        }

        /// <summary>
        /// Handles the web api call to get the login security for the user who has logged in
        /// The return is a UserSecurity object containing what the user permits, which groups
        /// they are allowed to view (include LocationFolder group as well) and more details like
        /// the download URL path for files
        /// </summary>
        /// <returns>A Security object for the user describing the permissions they have, 
        /// profile, groups permitted and other information like the license key</returns>
        public async Task<UserSecurity> GetLoginSecurity()
        {
            Log.Debug("GarveviaApi GetLoginSecurity");

            // An empty response gives a default-constructed UserSecurity, not null.
            var result = new UserSecurity();

            try
            {
                string? json = await GetLoginSecurityJsonAsync();
                if (!string.IsNullOrEmpty(json))
                {
                    result = JsonConvert.DeserializeObject<UserSecurity>(json);
                }

                return result;
            }
            catch (Exception? ex)
            {
                Log.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// Handles making the web api call to get the server side labels
        /// </summary>
        /// <param name="_EntityType">The type of entity to return labels on (Asset, Cost Centre, Location, Problem,
        /// Product, Stock, Work Order)</param>
        /// <returns>Dictionary<string,string/> of MemberName and Label</returns>
        public async Task<Dictionary<string, string>> GetLabels(string _EntityType)
        {
            Log.Debug("GarveviaApi GetLabels _EntityType = " + _EntityType);

            // An empty response gives an empty dictionary, not null.
            var result = new Dictionary<string, string>();

            try
            {
                string? json = await GetLabelsJsonAsync(_EntityType);
                if (!string.IsNullOrEmpty(json))
                {
                    result = JsonConvert.DeserializeObject<Dictionary<string, string>>(json);
                }

                return result;
            }
            catch (Exception? ex)
            {
                Log.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// Handles the web api call to get a list of barcode objects, which contain limited information about
        /// the barcodes which exist in the database
        /// This data is used when a rfid reader is paired with the application so the device can use its
        /// internal reader to search the database and display results based on the barcode scanned
        /// </summary>
        /// <param name="_LastChangeDate">The cutoff date for returning barcodes</param>
        /// <returns>An IEnumerable of UiBarcodeList</returns>
        public async Task<IEnumerable<UIBarcodeList>> GetAllHcBarcodeNonSecure(string _LastChangeDate)
        {
            Log.Debug("GarveviaApi GetAllHcBarcodeNonSecure _LastChangeDate = " + _LastChangeDate);

            // Unlike most wrappers the default here is null, so an empty response returns null
            // rather than an empty sequence.
            IEnumerable<UIBarcodeList>? result = null;

            try
            {
                string? json = await GetAllHcBarcodeNonSecureJson(_LastChangeDate);
                if (!string.IsNullOrEmpty(json))
                {
                    result = JsonConvert.DeserializeObject<IEnumerable<UIBarcodeList>>(json);
                }

                return result;
            }
            catch (Exception? ex)
            {
                Log.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// Gets an asset using either the asset Code and/or Barcode. This is a non-secure call
        /// therefore the GarveVia API path does not require credentials
        /// </summary>
        /// <param name="_Code">The code of the asset to return - can be null or empty
        /// if the Barcode is provided</param>
        /// <param name="_Barcode">The barcode of the asset to return</param>
        /// <returns>McResponse object or an error</returns>
        public async Task<McResponse> GetMiniAssetUnsecure(string _Code, string _Barcode)
        {
            Log.Debug("GarveviaApi GetMiniAssetUnsecure Code = " + _Code + " or Barcode = " + _Barcode);

            // An empty response gives a blank McResponse. The other *Unsecure wrappers below
            // follow the same rule.
            var result = new McResponse();

            try
            {
                string? json = await GetMiniAssetUnsecureJson(_Code, _Barcode);
                if (!string.IsNullOrEmpty(json))
                {
                    result = JsonConvert.DeserializeObject<McResponse>(json);
                }

                return result;
            }
            catch (Exception? ex)
            {
                Log.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// Gets a cost centre using either the cost centre Code or Barcode. This is a non-secure call
        /// therefore the GarveVia API path does not require credentials
        /// </summary>
        /// <param name="_Code">The code of the cost centre to return - can be empty if barcode is provided</param>
        /// <param name="_Barcode">The barcode of the cost centre to return - can be empty if code is provided</param>
        /// <returns>McResponse object or an error</returns>
        public async Task<McResponse> GetMiniCostCentreUnsecure(string _Code, string _Barcode)
        {
            Log.Debug("GarveviaApi GetMiniCostCentreUnsecure Code = " + _Code + " or Barcode = " + _Barcode);

            var result = new McResponse();

            try
            {
                string? json = await GetMiniCostCentreUnsecureJson(_Code, _Barcode);
                if (!string.IsNullOrEmpty(json))
                {
                    result = JsonConvert.DeserializeObject<McResponse>(json);
                }

                return result;
            }
            catch (Exception? ex)
            {
                Log.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// Gets a location using either the location Code or Barcode. This is a non-secure call
        /// therefore the GarveVia API path does not require credentials and the call
        /// does not check unless it returns a location, so users with permission restrictions
        /// can still get details of the location as if they have permission
        /// </summary>
        /// <param name="_Code">The code of the location to return - can be empty if barcode is provided</param>
        /// <param name="_Barcode">The barcode of the location to return - can be empty if code is provided</param>
        /// <returns>McResponse object or an error</returns>
        public async Task<McResponse> GetMiniLocationUnsecure(string _Code, string _Barcode)
        {
            Log.Debug("GarveviaApi GetMiniLocationUnsecure Code = " + _Code + " or Barcode = " + _Barcode);

            var result = new McResponse();

            try
            {
                string? json = await GetMiniLocationUnsecureJson(_Code, _Barcode);
                if (!string.IsNullOrEmpty(json))
                {
                    result = JsonConvert.DeserializeObject<McResponse>(json);
                }

                return result;
            }
            catch (Exception? ex)
            {
                Log.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// Gets a person using the person Code or Barcode. This is a non-secure call
        /// therefore the GarveVia API path does not require credentials and will not throw
        /// the exception if the user does not have permissions to the persons group.
        /// </summary>
        /// <param name="_Code">The code of the person to return - can be empty if barcode is provided</param>
        /// <param name="_Barcode">The barcode of the person to return - can be empty if code is provided</param>
        /// <returns>McResponse object or an error</returns>
        public async Task<McResponse> GetMiniPersonUnsecure(string _Code, string _Barcode)
        {
            Log.Debug("GarveviaApi GetMiniPersonUnsecure Code = " + _Code + " or Barcode = " + _Barcode);

            var result = new McResponse();

            try
            {
                string? json = await GetMiniPersonUnsecureJson(_Code, _Barcode);
                if (!string.IsNullOrEmpty(json))
                {
                    result = JsonConvert.DeserializeObject<McResponse>(json);
                }

                return result;
            }
            catch (Exception? ex)
            {
                Log.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// Gets a product using either the product Code or Barcode. This is a non-secure call
        /// therefore the GarveVia API path does not require credentials
        /// </summary>
        /// <param name="_Code">The code of the product to return - can be null or empty
        /// if the Barcode is provided</param>
        /// <param name="_Barcode">The barcode of the product to return</param>
        /// <returns>McResponse object or an error</returns>
        public async Task<McResponse> GetMiniProductUnsecure(string _Code, string _Barcode)
        {
            Log.Debug("GarveviaApi GetMiniProductUnsecure Code = " + _Code + " or Barcode = " + _Barcode);

            var result = new McResponse();

            try
            {
                string? json = await GetMiniProductUnsecureJson(_Code, _Barcode);
                if (!string.IsNullOrEmpty(json))
                {
                    result = JsonConvert.DeserializeObject<McResponse>(json);
                }

                return result;
            }
            catch (Exception? ex)
            {
                Log.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// Gets a supplier using either the supplier Code or Barcode. This is a non-secure call
        /// therefore the GarveVia API path does not require credentials
        /// </summary>
        /// <param name="_Code">The code of the supplier to return - can be empty if barcode is provided</param>
        /// <param name="_Barcode">The barcode of the supplier to return - can be empty if the code is provided</param>
        /// <returns>McResponse object or an error</returns>
        public async Task<McResponse> GetMiniSupplierUnsecure(string _Code, string _Barcode)
        {
            Log.Debug("GarveviaApi GetMiniSupplierUnsecure Code = " + _Code + " or Barcode = " + _Barcode);

            var result = new McResponse();

            try
            {
                string? json = await GetMiniSupplierUnsecureJson(_Code, _Barcode);
                if (!string.IsNullOrEmpty(json))
                {
                    result = JsonConvert.DeserializeObject<McResponse>(json);
                }

                return result;
            }
            catch (Exception? ex)
            {
                Log.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// Gets a stock record using either the stock Code or Barcode. This is a non-secure call
        /// therefore the GarveVia API path does not require credentials
        /// </summary>
        /// <param name="_Code">The code of the stock to return - can be empty if barcode is provided</param>
        /// <param name="_Barcode">The barcode of the stock to return - can be empty if code is provided</param>
        /// <returns>McResponse object or an error</returns>
        public async Task<McResponse> GetMiniStockUnsecure(string _Code, string _Barcode)
        {
            Log.Debug("GarveviaApi GetMiniStockUnsecure Code = " + _Code + " or Barcode = " + _Barcode);

            var result = new McResponse();

            try
            {
                string? json = await GetMiniStockUnsecureJson(_Code, _Barcode);
                if (!string.IsNullOrEmpty(json))
                {
                    result = JsonConvert.DeserializeObject<McResponse>(json);
                }

                return result;
            }
            catch (Exception? ex)
            {
                Log.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// Handles the call to the web api to get a minimal version of the asset
        /// </summary>
        /// <param name="_Code">The code of the asset to get</param>
        /// <returns>UiAssetMini or Exception</returns>
        public async Task<UiAssetMini> GetMiniAsset(string _Code)
        {
            Log.Debug("GarveviaApi GetMiniAsset Code = " + _Code);

            // An empty response gives a blank UiAssetMini rather than null. GetMiniAssetByBarcode
            // below does the same.
            var result = new UiAssetMini();

            try
            {
                string? json = await GetMiniAssetJson(_Code);
                if (!string.IsNullOrEmpty(json))
                {
                    result = JsonConvert.DeserializeObject<UiAssetMini>(json);
                }

                return result;
            }
            catch (Exception? ex)
            {
                Log.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// Handles the call to the web api to get a minimal version of the asset by barcode
        /// </summary>
        /// <param name="_Barcode">The barcode of the asset to get</param>
        /// <returns>UiAssetMini or Exception</returns>
        public async Task<UiAssetMini> GetMiniAssetByBarcode(string _Barcode)
        {
            Log.Debug("GarveviaApi GetMiniAssetByBarcode _Barcode = " + _Barcode);

            var result = new UiAssetMini();

            try
            {
                string? json = await GetMiniAssetByBarcodeJson(_Barcode);
                if (!string.IsNullOrEmpty(json))
                {
                    result = JsonConvert.DeserializeObject<UiAssetMini>(json);
                }

                return result;
            }
            catch (Exception? ex)
            {
                Log.Exception(ex);
                throw;
            }
        }
        
        /// <summary>
        /// Gets a paginated list of assets mini
        /// </summary>
        /// <param name="_PageNumber">The number of the page to get</param>
        /// <param name="_PageSize">The size of the page to return</param>
        /// <param name="_OrderByClause">The sql order by clause to order the asset list by - defaults to Code</param>
        /// <param name="_LastChangeDate">Only returns records after the last change date</param>
        /// <returns>McPageData UiAssetMini</returns>
        public async Task<McPageData<UiAssetMini>> GetMiniAssetsListByPaging(int _PageNumber, int _PageSize, string _OrderByClause, string _LastChangeDate)
        {
            Log.Debug($"{nameof(GarveviaApi)} {nameof(GetMiniAssetsListByPaging)} Page Number = {_PageNumber} PageSize = {_PageSize} OrderByClause = {_OrderByClause} LastChangeDate = {_LastChangeDate}");

            // An empty response gives a default McPageData. The other paging wrappers follow the
            // same rule.
            var result = new McPageData<UiAssetMini>();
            try
            {
                // The measured time covers the request and the deserialization together. For
                // example, 1.2 s of network plus 0.3 s of parsing logs as 00:00:01.5.
                var timeBefore = DateTime.Now;
                string? json = await GetMiniAssetsListByPagingJson(_PageNumber, _PageSize, _OrderByClause, _LastChangeDate);
                if (!string.IsNullOrEmpty(json))
                {
                    result = JsonConvert.DeserializeObject<McPageData<UiAssetMini>>(json);
                }
                var timeAfter = DateTime.Now;
                Log.Debug($"GET Asset Mini Page {_PageNumber} = {(timeAfter - timeBefore)}");
                return result;
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// Gets a total count of rfid enabled assets based on the supplied location, and optional person
        /// and cost centre. The return is an integer count in a json string. This is used for the
        /// rfid audit use case where the rfid reader scans as per normal, but the asset list is
        /// downloaded from the server and cached to sqlite based on the optional location code.
        /// If person or cost centre is specified then the call to sqlocal takes advantage of the 'and'
        /// clause to pull down based on optional assets held by the person only or cost centre only
        /// </summary>
        /// <param name="_LocationCode"></param>
        /// <param name="_PersonCode"></param>
        /// <param name="_CostCentreCode"></param>
        /// <returns>A int object in a json string</returns>
        public async Task<int> GetAssetRfidCount(string _LocationCode, string _PersonCode, string _CostCentreCode)
        {
            Log.Debug($"GarveviaApi GetAssetRfidCount _LocationCode = {_LocationCode} _PersonCode = {_PersonCode} _CostCentreCode={_CostCentreCode}");

            try
            {
                string? json = await GetAssetRfidCountJson(_LocationCode, _PersonCode, _CostCentreCode);
                // The body is parsed as a bare integer and the result of TryParse is ignored. An
                // empty, quoted or non-numeric body yields 0. For example, "42" gives 42, while
                // "\"42\"" or "" gives 0, so a zero count and an unreadable reply look the same.
                int.TryParse(json, out int result);
                return result;
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// Handles the call to the web api to get a list of UiAssetUnitsMini objects
        /// </summary>
        /// <returns>A list of UiAssetUnitsMini objects</returns>
        public async Task<List<UIAssetUnitsMini>> GetAssetUnits()
        {
            Log.Debug("GarveviaApi GetAssetUnits");

            // An empty response gives an empty list, not null.
            var result = new List<UIAssetUnitsMini>();

            try
            {
                string? json = await GetAssetUnitsJsonAsync();
                if (!string.IsNullOrEmpty(json))
                {
                    result = JsonConvert.DeserializeObject<List<UIAssetUnitsMini>>(json);
                }
                return result;
            }
            catch (Exception? ex)
            {
                Log.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// Handles the call to the web api to get a specified asset unit, including the asset mini object
        /// </summary>
        /// <param name="_Barcode">The barcode of the asset to return</param>
        /// <returns>UiAssetSummary object</returns>
        public async Task<UIAssetSummary> GetAssetUnitByBarcode(string _Barcode)
        {
            Log.Debug("GarveviaApi GetAssetUnitByBarcode _Barcode=" + _Barcode);

            // An empty response gives a blank UIAssetSummary.
            var result = new UIAssetSummary();

            try
            {
                string? json = await GetAssetUnitByBarcodeJsonAsync(_Barcode);
                if (!string.IsNullOrEmpty(json))
                {
                    result = JsonConvert.DeserializeObject<UIAssetSummary>(json);
                }

                return result;
            }
            catch (Exception? ex)
            {
                Log.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// This handles the upload of minimal asset record to the server to be saved into the
        /// underlying database. Allows for multiple fields to be uploaded on an asynchronous task
        /// </summary>
        /// <param name="_AssetMiniAudit">A minimal version of the asset to update</param>
        /// <returns>AssetAuditResponse</returns>
        public async Task<AssetAuditResponse?> UpdateAssetAsync(UIAssetMiniAudit _AssetMiniAudit)
        {
            // _AssetMiniAudit is read here, before the try, so a null argument throws without
            // being logged by the catch below.
            Log.Debug("GarveviaApi UpdateAssetAsync Barcode=" + _AssetMiniAudit.Barcode + ", AssetCode="+_AssetMiniAudit.EntityCode + ", LocationCode=" + _AssetMiniAudit.LocationCode + ", PersonCode=" + _AssetMiniAudit.PersonCode + ", CostCentreCode=" + _AssetMiniAudit.CostCentreCode);

            // The return type allows null, but an empty body still gives a default response. Null
            // comes back only when the body is "null".
            var result = new AssetAuditResponse();

            try
            {
                string? json = await UpdateAssetJson(_AssetMiniAudit);
                if (!string.IsNullOrEmpty(json))
                {
                    result = JsonConvert.DeserializeObject<AssetAuditResponse>(json);
                }

                return result;
            }
            catch (Exception? ex)
            {
                Log.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// Handles the post of rfid scanned data to be saved in the back end, or if the list of scanned barcodes
        /// is empty can be used to retrieve all the assets based on the supplied location, and optional person
        /// and cost centre. If person or cost centre is specified then the call to sqlocal takes advantage of the 'and'
        /// clause to pull down based on optional assets held by the person only or cost centre only
        /// </summary>
        /// <param name="_AuditRfidProperties"></param>
        /// <returns>A list of AssetAuditResponse</returns>
        public async Task<List<AssetAuditResponse>?> PostAssetRfidAudit(AuditRfidProperties _AuditRfidProperties)
        {
            // _AuditRfidProperties is read before the try, so a null argument throws without being
            // logged below.
            Log.Debug("GarveviaApi PostAssetRfidAudit Location=" + _AuditRfidProperties.Location + " Person=" + _AuditRfidProperties.Person + " Cost Centre=" + _AuditRfidProperties.CostCentre);

            // An empty response gives an empty list. A body of "null" gives null.
            var result = new List<AssetAuditResponse>();

            try
            {
                string? json = await PostAssetRfidAuditJson(_AuditRfidProperties);
                if (!string.IsNullOrEmpty(json))
                {
                    result = JsonConvert.DeserializeObject<List<AssetAuditResponse>>(json);
                }

                return result;
            }
            catch (Exception? ex)
            {
                Log.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// Handles the web api call to get a list of presets with their answers, which are used for auditing the
        /// asset on the client side
        /// </summary>
        /// <returns>a list of UiPresetClass</returns>
        public async Task<List<UiPresetClass>?> GetAllAssetPresetClassesWithQuestions()
        {
            Log.Debug("GarveviaApi GetAllAssetPresetClassesWithQuestions");

            // An empty response gives an empty list. The problem and work order variants below
            // behave the same way.
            var result = new List<UiPresetClass>();

            try
            {
                string? json = await GetAllAssetPresetClassesWithQuestionsJson();
                if (!string.IsNullOrEmpty(json))
                {
                    result = JsonConvert.DeserializeObject<List<UiPresetClass>>(json);
                }

                return result;
            }
            catch (Exception? ex)
            {
                Log.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// Handles the web api call to get a list of presets with their answers, which are used for auditing the
        /// problem on the client side - presets with questions
        /// </summary>
        /// <returns>a list of UiPresetClass</returns>
        public async Task<List<UiPresetClass>?> GetAllProblemPresetClassesWithQuestions()
        {
            Log.Debug("GarveviaApi GetAllProblemPresetClassesWithQuestions");

            var result = new List<UiPresetClass>();

            try
            {
                string? json = await GetAllProblemPresetClassesWithQuestionsJson();
                if (!string.IsNullOrEmpty(json))
                {
                    result = JsonConvert.DeserializeObject<List<UiPresetClass>>(json);
                }

                return result;
            }
            catch (Exception? ex)
            {
                Log.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// Handles the web api call to get a list of presets with their answers, which are used for auditing the
        /// work order on the client side - presets with questions
        /// </summary>
        /// <returns>a list of UiPresetClass</returns>
        public async Task<List<UiPresetClass>?> GetAllWorkOrderPresetClassesWithQuestions()
        {
            Log.Debug("GarveviaApi GetAllWorkOrderPresetClassesWithQuestions");

            var result = new List<UiPresetClass>();

            try
            {
                string? json = await GetAllWorkOrderPresetClassesWithQuestionsJson();
                if (!string.IsNullOrEmpty(json))
                {
                    result = JsonConvert.DeserializeObject<List<UiPresetClass>>(json);
                }

                return result;
            }
            catch (Exception? ex)
            {
                Log.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// Handles the web api call to get a paginated list of PresetAnswerMiniData, there are variants of this
        /// method for each answer type for calling convenience, but this is the main method which is generic
        /// and also takes an SQL parameter for more details or specific records
        /// </summary>
        /// <param name="_PageNumber">The page number to return from</param>
        /// <param name="_PageSize">The page size total records that should be returned</param>
        /// <param name="_LastChangeDate">The last change date the system is to return from (cutoff)</param>
        /// <param name="_IsUseSQL">Whether to use the default calls, or to 'and' SQL to the where clause</param>
        /// <param name="_IsGlobal">Only applicable to Problem and Work Order, will ignore class if global is true</param>
        /// <typeparam name="T">The entity type to get preset answers for</typeparam>
        /// <returns>A McPageData PresetAnswersMiniData object</returns>
        public async Task<McPageData<UiPresetAnswerMiniData>> GetPresetAnswers<T>(int _PageNumber, int _PageSize, string _LastChangeDate, bool _IsUseSQL, bool _IsGlobal)
        {
            // T is used only for the log text and is forwarded to GetPresetAnswersJson, which
            // decides which entity's answers are fetched.
            Log.Debug($"{nameof(GarveviaApi)} {nameof(GetPresetAnswers)} {typeof(T).Name} _PageNumber={_PageNumber} _PageSize={_PageSize} " +
                      $"_LastChangeDate={_LastChangeDate} _IsUseSQL={_IsUseSQL} _IsGlobal={_IsGlobal}");

            var result = new McPageData<UiPresetAnswerMiniData>();

            try
            {
                string? json = await GetPresetAnswersJson<T>(_PageNumber, _PageSize, _LastChangeDate, _IsUseSQL, _IsGlobal);
                if (!string.IsNullOrEmpty(json))
                {
                    result = JsonConvert.DeserializeObject<McPageData<UiPresetAnswerMiniData>>(json);
                }
                return result;
            }
            catch (Exception? ex)
            {
                Log.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// Handles the web api call to get standard lists, which are used to define what the content
        /// of a dropdown is for answer types, tags and so on. 
        /// </summary>
        /// <returns>A list of standard list objects</returns>
        public async Task<List<StdListType>> GetStandardLists()
        {
            Log.Debug($"{nameof(GarveviaApi)} {nameof(GetStandardLists)}");

            try
            {
                // There is no empty-response check here, so the body goes straight to the
                // deserializer and no empty-list default applies.
                var result = JsonConvert.DeserializeObject<List<StdListType>>(await GetStandardListsJson());
                return result;
            }
            catch (Exception? ex)
            {
                Log.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// Handles the posting of a custom search for assets to return a paginated list
        /// of asset mini summary objects
        /// </summary>
        /// <param name="_Query">The query object to post to the server</param>
        /// <returns>a McPageData object</returns>
        public async Task<McPageData<UiAssetSummaryMini>?> PostSearchAssetSummary(AssetQuery _Query)
        {
            Log.Debug("GarveviaApi PostSearchAssetSummary");

            // An empty response gives a default page. The problem and work order search wrappers
            // below do the same.
            var result = new McPageData<UiAssetSummaryMini>();

            try
            {
                string? json = await PostSearchAssetSummaryJson(_Query);
                if (!string.IsNullOrEmpty(json))
                {
                    result = JsonConvert.DeserializeObject<McPageData<UiAssetSummaryMini>>(json);
                }
                return result;
            }
            catch (Exception? ex)
            {
                Log.Exception(ex);
                throw;
            }
        }
        /// <summary>
        /// Handles the posting of a custom search for problems to return a paginated list
        /// of problem mini summary objects
        /// </summary>
        /// <param name="_Query">The query object to post to the server</param>
        /// <returns>a McPageData object</returns>
        public async Task<McPageData<UiProblemSummaryMini>?> PostSearchProblemSummary(ProblemQuery _Query)
        {
            Log.Debug("GarveviaApi PostSearchProblemSummary");

            var result = new McPageData<UiProblemSummaryMini>();

            try
            {
                string? json = await PostSearchProblemSummaryJson(_Query);
                if (!string.IsNullOrEmpty(json))
                {
                    result = JsonConvert.DeserializeObject<McPageData<UiProblemSummaryMini>>(json);
                }
                return result;
            }
            catch (Exception? ex)
            {
                Log.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// Handles the posting of a custom search for work orders to return a paginated list
        /// of asset mini summary objects
        /// </summary>
        /// <param name="_Query">The query object to post to the server</param>
        /// <returns>a McPageData object</returns>
        public async Task<McPageData<UiWorkOrderSummaryMini>?> PostSearchWorkOrderSummary(WorkOrderQuery _Query)
        {
            Log.Debug("GarveviaApi PostSearchWorkOrderSummary");

            var result = new McPageData<UiWorkOrderSummaryMini>();

            try
            {
                string? json = await PostSearchWorkOrderSummaryJson(_Query);
                if (!string.IsNullOrEmpty(json))
                {
                    result = JsonConvert.DeserializeObject<McPageData<UiWorkOrderSummaryMini>>(json);
                }
                return result;
            }
            catch (Exception? ex)
            {
                Log.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// Handles calling the web api for a problem mini
        /// </summary>
        /// <param name="_Code">The code of the problem to return</param>
        /// <returns>UiProblemMini or an exception</returns>
        public async Task<UiProblemMini> GetMiniProblem(string _Code)
        {
            Log.Debug("GarveviaApi GetMiniProblem Code = " + _Code);

            // An empty response gives a blank UiProblemMini. GetMiniWorkOrder below does the same.
            var result = new UiProblemMini();

            try
            {
                string? json = await GetMiniProblemJson(_Code);
                if (!string.IsNullOrEmpty(json))
                {
                    result = JsonConvert.DeserializeObject<UiProblemMini>(json);
                }
                return result;
            }
            catch (Exception? ex)
            {
                Log.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// Gets a paginated list of problems mini
        /// </summary>
        /// <param name="_PageNumber">The number of the page to get</param>
        /// <param name="_PageSize">The size of the page to return</param>
        /// <param name="_OrderByClause">The sql order by clause to order the problem list by - defaults to Code</param>
        /// <param name="_LastChangeDate">Only returns records after the last change date</param>
        /// <returns>McPageData UiProblemMini</returns>
        public async Task<McPageData<UiProblemMini>> GetMiniProblemsListByPaging(int _PageNumber, int _PageSize, string _OrderByClause, string _LastChangeDate)
        {
            Log.Debug($"{nameof(GarveviaApi)} {nameof(GetMiniProblemsListByPaging)} Page Number = {_PageNumber} PageSize = {_PageSize} " +
                      $"OrderByClause = {_OrderByClause} LastChangeDate = {_LastChangeDate}");

            var result = new McPageData<UiProblemMini>();
            try
            {
                var timeBefore = DateTime.Now;
                string? json = await GetMiniProblemsListByPagingJson(_PageNumber, _PageSize, _OrderByClause, _LastChangeDate);
                if (!string.IsNullOrEmpty(json))
                {
                    result = JsonConvert.DeserializeObject<McPageData<UiProblemMini>>(json);
                }
                var timeAfter = DateTime.Now;
                Log.Debug($"GET Problem Mini Page {_PageNumber} = {(timeAfter - timeBefore)}");
                return result;
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// Handles calling the web api for a workorder mini
        /// </summary>
        /// <param name="_Code">The code of the work order to return</param>
        /// <returns>UiWorkOrderMini or an exception</returns>
        public async Task<UiWorkOrderMini> GetMiniWorkOrder(string _Code)
        {
            Log.Debug("GarveviaApi GetMiniWorkOrder Code = " + _Code);

            var result = new UiWorkOrderMini();

            try
            {
                string? json = await GetMiniWorkOrderJson(_Code);
                if (!string.IsNullOrEmpty(json))
                {
                    result = JsonConvert.DeserializeObject<UiWorkOrderMini>(json);
                }
                return result;
            }
            catch (Exception? ex)
            {
                Log.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// Gets a paginated list of work orders mini
        /// </summary>
        /// <param name="_PageNumber">The number of the page to get</param>
        /// <param name="_PageSize">The size of the page to return</param>
        /// <param name="_OrderByClause">The sql order by clause to order the work order list by - defaults to Code</param>
        /// <param name="_LastChangeDate">Only returns records after the last change date</param>
        /// <returns>McPageData UiWorkOrderMini</returns>
        public async Task<McPageData<UiWorkOrderMini>> GetMiniWorkOrdersListByPaging(int _PageNumber, int _PageSize, string _OrderByClause, string _LastChangeDate)
        {
            Log.Debug($"{nameof(GarveviaApi)} {nameof(GetMiniWorkOrdersListByPaging)} Page Number = {_PageNumber} PageSize = {_PageSize} " +
                      $"OrderByClause = {_OrderByClause} LastChangeDate = {_LastChangeDate}");

            var result = new McPageData<UiWorkOrderMini>();
            try
            {
                var timeBefore = DateTime.Now;
                string json = await GetMiniWorkOrdersListByPagingJson(_PageNumber, _PageSize, _OrderByClause, _LastChangeDate);
                if (!string.IsNullOrEmpty(json))
                {
                    result = JsonConvert.DeserializeObject<McPageData<UiWorkOrderMini>>(json);
                }
                var timeAfter = DateTime.Now;
                Log.Debug($"GET WorkOrder Mini Page {_PageNumber} = {(timeAfter - timeBefore)}");
                return result;
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// Gets a dictionary of entities and counts which is an aggregate count of assets, cost centres,
        /// locations, people, persons, problems, products, stock, suppliers and workorders
        /// </summary>
        /// <param name="_LastChangeDate">Only returns records after the last change date</param>
        /// <param name="_IsUnsecure">Hence its secure - ignores the user authentication</param>
        /// <returns>Dictionary string int</returns>
        public async Task<Dictionary<string, int>> GetAggregate(string _LastChangeDate, bool _IsUnsecure)
        {
            Log.Debug($"{nameof(GarveviaApi)} {nameof(GetAggregate)} _LastChangeDate={_LastChangeDate} IsUnsecure={_IsUnsecure}");

            // An empty response gives an empty dictionary, so a caller reading an entity key must
            // allow for that key being absent.
            var result = new Dictionary<string, int>();

            try
            {
                string? json = await GetAggregateJson(_LastChangeDate, _IsUnsecure);
                if (!string.IsNullOrEmpty(json))
                {
                    result = JsonConvert.DeserializeObject<Dictionary<string, int>>(json);
                }
                return result;
            }
            catch (Exception? ex)
            {
                Log.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// Handles the api call to get a list of UIFolder (in UI speak they are Classifications), which
        /// allows for a mini list to be acquired, including counts of how many assets exist to be show in the
        /// counts
        /// </summary>
        /// <param name="_LastChangeDate">The cutoff date to return folders</param>
        /// <returns>A list of UIFolder</returns>
        public async Task<List<UIFolder>?> GetMiniFolders(string _LastChangeDate)
        {
            Log.Debug("GarveviaApi GetMiniFolders _LastChangeDate=" + _LastChangeDate);

            // An empty response gives an empty list. A body of "null" gives null.
            var result = new List<UIFolder>();

            try
            {
                string? json = await GetMiniFoldersJson(_LastChangeDate);

                if (!string.IsNullOrEmpty(json))
                {
                    result = JsonConvert.DeserializeObject<List<UIFolder>>(json);
                }
                return result;
            }
            catch (Exception? ex)
            {
                Log.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// Handles the api call to get a list of UIFolder Leafs/Items (in UI speak they are folder items), which
        /// allows the call of a folder item too. This is the big join.
        /// </summary>
        /// <param name="_LastChangeDate">The cutoff date to return folders and items</param>
        /// <returns>A list of UIFolderLeaf (items)</returns>
        public async Task<List<UIFolderLeaf>?> GetMiniFolderLeafs(string _LastChangeDate)
        {
            Log.Debug("GarveviaApi GetMiniFolderLeafs _LastChangeDate=" + _LastChangeDate);

            var result = new List<UIFolderLeaf>();

            try
            {
                string? json = await GetMiniFolderLeafsJson(_LastChangeDate);
                if (!string.IsNullOrEmpty(json))
                {
                    result = JsonConvert.DeserializeObject<List<UIFolderLeaf>>(json);
                }

                return result;
            }
            catch (Exception? ex)
            {
                Log.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// Handles the api call to get a paginated list of UIFolder (in UI speak they are Classifications), which
        /// allows for a mini list to be acquired, including counts of how many assets exist to be show in the
        /// counts
        /// </summary>
        /// <param name="_Entity">The view/table to query from - asset, cost centre, location, person, problem, product,
        /// stock, supplier, work order</param>
        /// <param name="_PageNumber">The page number to get. Use in a looped call until the number of records in the page are zero</param>
        /// <param name="_PageSize">The size of the page to get. Should be the same for each page turned</param>
        /// <param name="_LastChangeDate">The cutoff date to return folders</param>
        /// <returns>An McPageData type of UIFolder</returns>
        public async Task<McPageData<UIFolder>?> GetFoldersByPaging(string _Entity, int _PageNumber, int _PageSize, string _LastChangeDate)
        {
            Log.Debug($"{nameof(GarveviaApi)} {nameof(GetFoldersByPaging)} Entity = {_Entity} Page Number = {_PageNumber} PageSize = {_PageSize} LastChangeDate={_LastChangeDate}");

            // An empty response also gives a default page, so a caller looping until a page is
            // empty should be able to stop on it.
            var result = new McPageData<UIFolder>();

            try
            {
                string? json = await GetFoldersByPagingJson(_Entity, _PageNumber, _PageSize, _LastChangeDate);

                if (!string.IsNullOrEmpty(json))
                {
                    result = JsonConvert.DeserializeObject<McPageData<UIFolder>>(json);
                }

                return result;
            }
            catch (Exception? ex)
            {
                Log.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// Handles the api call to get a paginated list of UIFolder Leafs/Items (in UI speak they are folder items), which
        /// allows the call of a folder item too. This is the big join.
        /// </summary>
        /// <param name="_Entity">The view/table to query from - asset, cost centre, location, person, problem, product,
        /// stock, supplier, work order</param>
        /// <param name="_PageNumber">The page number to get. Use in a looped call until the number of records in the page are zero</param>
        /// <param name="_PageSize">The size of the page to get. Should be the same for each page turned</param>
        /// <param name="_LastChangeDate">The cutoff date to return folders and items</param>
        /// <returns>A list of UIFolderLeaf (items)</returns>
        public async Task<McPageData<UIFolderLeaf>?> GetLeavesByPaging(string _Entity, int _PageNumber, int _PageSize, string _LastChangeDate)
        {
            Log.Debug($"{nameof(GarveviaApi)} {nameof(GetLeavesByPaging)} Entity = {_Entity} Page Number = {_PageNumber} PageSize = {_PageSize} LastChangeDate={_LastChangeDate}");

            var result = new McPageData<UIFolderLeaf>();

            try
            {
                string? json = await GetLeavesByPagingJson(_Entity, _PageNumber, _PageSize, _LastChangeDate);

                if (!string.IsNullOrEmpty(json))
                {
                    result = JsonConvert.DeserializeObject<McPageData<UIFolderLeaf>>(json);
                }

                return result;
            }
            catch (Exception? ex)
            {
                Log.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// Handles the api call to get a location folder with its immediate sub-folders
        /// </summary>
        /// <param name="_FolderID">The location folder ID to get</param>
        /// <returns>A UIFolder object</returns>
        public async Task<UIFolder> GetLocationFolderContent(long _FolderID)
        {
            Log.Debug($"{nameof(GarveviaApi)} {nameof(GetLocationFolderContent)} FolderID = {_FolderID}");

            // An empty response gives a blank UIFolder, not null.
            var result = new UIFolder();

            try
            {
                string? json = await GetLocationFolderContentJson(_FolderID);
                if (!string.IsNullOrEmpty(json))
                {
                    result = JsonConvert.DeserializeObject<UIFolder>(json);
                }
                return result;
            }
            catch (Exception? ex)
            {
                Log.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// Handles the api call to get a location folders items from a location folder with its immediate sub-folders
        /// </summary>
        /// <param name="_FolderID">The location folder ID to get</param>
        /// <returns>A UIFolderLeafs object</returns>
        public async Task<List<UIFolderLeaf>> GetLocationFolderItems(long _FolderID)
        {
            Log.Debug($"{nameof(GarveviaApi)} {nameof(GetLocationFolderItems)} FolderID = {_FolderID}");

            var result = new List<UIFolderLeaf>();

            try
            {
                string? json = await GetLocationFolderItemsJson(_FolderID);

                if (!string.IsNullOrEmpty(json))
                {
                    result = JsonConvert.DeserializeObject<List<UIFolderLeaf>>(json);
                }
                return result;
            }
            catch (Exception? ex)
            {
                Log.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// Handles the api call to get a list of Query Jobs on the server
        /// </summary>
        /// <param name="_UserCode">The userCode to get the jobs pending and errors for</param>
        /// <param name="_LastChangeDate">the last change date of data to return</param>
        /// <returns>An list of UiEntityUpdateStatus</returns>
        public async Task<List<UiEntityUpdateStatus>?> GetQueryJobsOnServer(string _UserCode, string _LastChangeDate)
        {
            Log.Debug("GarveviaApi GetQueryJobsOnServer UserCode = " + _UserCode + " LastChangeDate = " + _LastChangeDate);

            // An empty response gives an empty list. A body of "null" gives null.
            var result = new List<UiEntityUpdateStatus>();

            try
            {
                string? json = await GetQueryJobsOnServerJson(_UserCode, _LastChangeDate);
                if (!string.IsNullOrEmpty(json))
                {
                    result = JsonConvert.DeserializeObject<List<UiEntityUpdateStatus>>(json);
                }

                return result;
            }
            catch (Exception? ex)
            {
                Log.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// This handles the upload of UIAsset/Problem/WorkOrder record to the server to be saved into the
        /// underlying database. Allows for multiple fields to be uploaded on an asynchronous task
        /// </summary>
        /// <param name="_UiEntityUpdate">The actual data object of type UiPellerel to upload</param>
        /// <param name="_DoNow">Forces a check for pending updates and applies all as dictated by the job they have been queued up</param>
        /// <returns>An UiEntityUpdateStatus to confirm upload was successful or if it requires further updating</returns>
        public async Task<UiEntityUpdateStatus?> PostEntityUpdate(UiEntityUpdate _UiEntityUpdate, bool _DoNow)
        {
            // _UiEntityUpdate is read before the try, so a null argument throws without being
            // logged below.
            Log.Debug("GarveviaApi PostEntityUpdate Code=" + _UiEntityUpdate.Code + " " +
                 $"PellerelAction={_UiEntityUpdate.PellerelAction} EntityType={_UiEntityUpdate.EntityType} _DoNow={_DoNow} ");

            var result = new UiEntityUpdateStatus();

            try
            {
                var json = await PostEntityUpdateJson(_UiEntityUpdate, _DoNow);
                if (!string.IsNullOrEmpty(json))
                {
                    result = JsonConvert.DeserializeObject<UiEntityUpdateStatus>(json);
                }

                return result;
            }
            catch (Exception? ex)
            {
                Log.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// Handles the web api call to POST to the server to process a users pending and error jobs
        /// </summary>
        ///  <param name="_UserId">The userId to get the pending and error jobs for</param>
        /// <returns>A list of the UiEntityUpdateStatus processed on the server/returned back to the phone</returns>
        public async Task<List<UiEntityUpdateStatus>> PostProcessMyPendingAndErrorJobs(string _UserId)
        {
            Log.Debug("GarveviaApi PostProcessMyPendingAndErrorJobs _UserId=" + _UserId);

            // An empty response gives an empty list, so no processed jobs and an empty reply look
            // the same.
            var result = new List<UiEntityUpdateStatus>();

            try
            {
                string? json = await PostProcessMyPendingAndErrorJobsJson(_UserId);
                if (!string.IsNullOrEmpty(json))
                {
                    result = JsonConvert.DeserializeObject<List<UiEntityUpdateStatus>>(json);
                }

                return result;
            }
            catch (Exception? ex)
            {
                Log.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// Handles the web api call to POST to the server to process a single job
        /// </summary>
        ///  <param name="_JobCode">The job code to lookup and process</param>
        /// <returns>A list of the UiEntityUpdateStatus processed on the server/returned back to the phone</returns>
        public async Task<UiEntityUpdateStatus> PostProcessSingleUserJob(string _JobCode)
        {
            Log.Debug("GarveviaApi PostProcessMyPendingAndErrorJobs _JobCode=" + _JobCode);

            // An empty response gives a blank status object, not null. PostDeleteSingleUserJob
            // below does the same.
            var result = new UiEntityUpdateStatus();

            try
            {
                string? json = await PostProcessSingleUserJobJson(_JobCode);
                if (!string.IsNullOrEmpty(json))
                {
                    result = JsonConvert.DeserializeObject<UiEntityUpdateStatus>(json);
                }

                return result;
            }
            catch (Exception? ex)
            {
                Log.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// Handles the web api call to POST to the server to delete a single job
        /// </summary>
        ///  <param name="_JobCode">The job code to lookup and process</param>
        /// <returns>A list of the UiEntityUpdateStatus processed on the server/returned back to the phone</returns>
        public async Task<UiEntityUpdateStatus> PostDeleteSingleUserJob(string _JobCode)
        {
            Log.Debug("GarveviaApi PostDeleteSingleUserJob _JobCode=" + _JobCode);

            var result = new UiEntityUpdateStatus();

            try
            {
                string? json = await PostDeleteSingleUserJobJson(_JobCode);
                if (!string.IsNullOrEmpty(json))
                {
                    result = JsonConvert.DeserializeObject<UiEntityUpdateStatus>(json);
                }

                return result;
            }
            catch (Exception? ex)
            {
                Log.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// Handles the web api call to get all jobs for a specified user
        /// </summary>
        ///  <param name="_UserId">The userId to get their jobs</param>
        /// <returns>A list of UiEntityUpdate</returns>
        public async Task<IEnumerable<UiEntityUpdate>> GetAllMyJobs(string _UserId)
        {
            Log.Debug("GarveviaApi GetAllMyJobs _UserId=" + _UserId);
            Log.Info("Ask the server for a full list of jobs for selected user - includes processed, errors and pending");

            // The default is null, so an empty response returns null rather than an empty
            // sequence. GetAllJobs below does the same.
            IEnumerable<UiEntityUpdate>? result = null;

            try
            {
                string? json = await GetAllMyJobsJson(_UserId);
                if (!string.IsNullOrEmpty(json))
                {
                    result = JsonConvert.DeserializeObject<List<UiEntityUpdate>>(json);
                }

                return result;
            }
            catch (Exception? ex)
            {
                Log.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// Handles the web api call to get all jobs - handy for phones with admin role to cleanup leftover jobs
        /// </summary>
        /// <returns>A list of UiEntityUpdate</returns>
        public async Task<IEnumerable<UiEntityUpdate>> GetAllJobs()
        {
            Log.Debug("GarveviaApi GetAllMyJobs");
            Log.Info("Ask the server for a full list of jobs. This will allow a phone to function as an admin. Note: includes processed, errors and pending");

            IEnumerable<UiEntityUpdate>? result = null;

            try
            {
                string? json = await GetAllJobsJson();
                if (!string.IsNullOrEmpty(json))
                {
                    result = JsonConvert.DeserializeObject<List<UiEntityUpdate>>(json);
                }

                return result;
            }
            catch (Exception? ex)
            {
                Log.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// This handles the upload multiple records to the server.
        /// Allows for multiple fields to be uploaded on an asynchronous task
        /// </summary>
        /// <param name="_UiEntityUpdateList">The list of UiEntityUpdate to process</param>
        /// <param name="_DoNow">Forces a check for pending updates and applies all as dictated by the job they have been queued up</param>
        /// <returns>An UiEntityUpdateStatus to confirm upload was successful or if it requires further updating</returns>
        public async Task<List<UiEntityUpdateStatus>> PostEntityUpdate(List<UiEntityUpdate> _UiEntityUpdateList, bool _DoNow)
        {
            Log.Debug("GarveviaApi PostEntityUpdate");
            // _UiEntityUpdateList must not be null. Its Count is read before the try, so a null
            // list throws without being logged below.
            Log.Info($"Posting Entity Updates to the server with {_UiEntityUpdateList.Count} Adds/Edits.");

            var result = new List<UiEntityUpdateStatus>();

            try
            {
                string? json = await PostEntityUpdateJson(_UiEntityUpdateList, _DoNow);
                if (!string.IsNullOrEmpty(json))
                {
                    result = JsonConvert.DeserializeObject<List<UiEntityUpdateStatus>>(json);
                }

                return result;
            }
            catch (Exception? ex)
            {
                //Log error and return upwards
                Log.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// This handles checking the server for counts of more text for a specific entity updated
        /// on the client
        /// </summary>
        /// <param name="_Entity">The entity to get the count for records and updated since last timestamp - asset, problem, workorder</param>
        /// <returns>An JsonResponse of a count of records on the server matching the asked for entity,
        /// we can then use this to determine how many records we can get</returns>
        public async Task<JsonResponse?> GetCountOfMoreTexts(string _Entity)
        {
            Log.Debug("GarveviaApi GetCountOfMoreTexts");
            Log.Info("Getting count of more text for " + _Entity);

            // An empty response gives a blank JsonResponse. The return type allows null only for a
            // body of "null".
            var result = new JsonResponse();

            try
            {
                var timeBefore = DateTime.Now;
                string? json = await GetCountOfMoreTextsJson(_Entity);
                if (!string.IsNullOrEmpty(json))
                {
                    result = JsonConvert.DeserializeObject<JsonResponse>(json);
                }
                var timeAfter = DateTime.Now;
                Log.Debug($"GET Count of More Text Page = {(timeAfter - timeBefore)}");
                return result;
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// This handles retrieving the changes from the client entity to either update the database or perform
        /// some other task. The changes can be for find and replace text, or movements in location
        /// </summary>
        /// <typeparam name="T">The entity type to get more texts for</typeparam>
        /// <param name="_PageNumber">The number of the page to get</param>
        /// <param name="_PageSize">The size of the page to return</param>
        /// <param name="_LastChangeDate">Only returns records after the last change date</param>
        /// <param name="_IsUsingSQL">If the query should use SQL as a where clause - ensures you do NOT
        /// use joins</param>
        /// <returns>An McPageData<UiMoreText> </UiMoreText></returns>
        public async Task<McPageData<UiMoreText>> GetLatestMoreTextData<T>(int _PageNumber, int _PageSize, string _LastChangeDate, bool _IsUsingSQL)
        {
            Log.Debug("GarveviaApi GetLatestMoreTextData");
            Log.Info($"Getting data of more text for {typeof(T).Name}. PageNumber={_PageNumber} PageSize={_PageSize} " +
                     $"_LastChangeDate={_LastChangeDate} _IsUsingSQL={_IsUsingSQL}");

            var result = new McPageData<UiMoreText>();

            try
            {
                var timeBefore = DateTime.Now;
                // T is used only for logging and is forwarded to GetLatestMoreTextDataJson, which
                // picks the entity.
                string? json = await GetLatestMoreTextDataJson<T>(_PageNumber, _PageSize, _LastChangeDate, _IsUsingSQL);
                if (!string.IsNullOrEmpty(json))
                {
                    result = JsonConvert.DeserializeObject<McPageData<UiMoreText>>(json);
                }
                var timeAfter = DateTime.Now;
                Log.Debug($"GET More Text for {typeof(T).Name}. Page = {(timeAfter - timeBefore)}");
                return result;
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// Gets the list of problem actions by paging - ie, problems that plan actions
        /// </summary>
        /// <param name="_PageNumber">The page of data to return</param>
        /// <param name="_PageSize">The size of the page to return</param>
        /// <param name="_OrderByClause">How to order the data in the page</param>
        /// <param name="_LastChangeDate">Only return data after this date</param>
        /// <returns>A json string of McPageData(UiActionsMini)</returns>
        public async Task<McPageData<UiActionsMini>> GetProblemActionsListByPaging(int _PageNumber, int _PageSize, string _OrderByClause, string _LastChangeDate)
        {
            Log.Debug("GarveviaApi GetProblemActionsListByPaging");
            Log.Info($"Getting Problem Actions List By Paging. Page Number = {_PageNumber} PageSize = {_PageSize} OrderByClause = {_OrderByClause} LastChangeDate = {_LastChangeDate} ");

            var result = new McPageData<UiActionsMini>();

            try
            {
                var timeBefore = DateTime.Now;
                string? json = await GetProblemActionsListByPagingJson(_PageNumber, _PageSize, _OrderByClause, _LastChangeDate);
                if (!string.IsNullOrEmpty(json))
                {
                    result = JsonConvert.DeserializeObject<McPageData<UiActionsMini>>(json);
                }
                var timeAfter = DateTime.Now;
                Log.Debug($"GET Problem Action Page {_PageNumber} = {(timeAfter - timeBefore)}");
                return result;
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// Gets the list of work order actions by paging - ie, work orders that plan actions
        /// </summary>
        /// <param name="_PageNumber">The page of data to return</param>
        /// <param name="_PageSize">The size of the page to return</param>
        /// <param name="_OrderByClause">How to order the data in the page</param>
        /// <param name="_LastChangeDate">Only return data after this date</param>
        /// <returns>A json string of McPageData(UiActionsMini)</returns>
        public async Task<McPageData<UiActionsMini>> GetWorkOrderActionsListByPaging(int _PageNumber, int _PageSize, string _OrderByClause, string _LastChangeDate)
        {
            Log.Debug("GarveviaApi GetWorkOrderActionsListByPaging");
            Log.Info($"Getting Work Order Actions List By Paging. Page Number = {_PageNumber} PageSize = {_PageSize} OrderByClause = {_OrderByClause} LastChangeDate = {_LastChangeDate} ");

            var result = new McPageData<UiActionsMini>();

            try
            {
                var timeBefore = DateTime.Now;
                string? json = await GetWorkOrderActionsListByPagingJson(_PageNumber, _PageSize, _OrderByClause, _LastChangeDate);
                if (!string.IsNullOrEmpty(json))
                {
                    result = JsonConvert.DeserializeObject<McPageData<UiActionsMini>>(json);
                }
                var timeAfter = DateTime.Now;
                Log.Debug($"GET Work Order Action Page {_PageNumber} = {(timeAfter - timeBefore)}");
                return result;
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// Gets the preset answer defined as 'Tasks' in GarveVia - not a seperate entity, but its a
        /// preset answer grouped under a 'Task' preset class
        /// </summary>
        /// <returns>A json string of List UITask</returns>
        public async Task<IList<UITask>> GetAllTasks()
        {
            Log.Debug("GarveviaApi GetAllTasks");

            // An empty response gives an empty list.
            var result = new List<UITask>();

            try
            {
                var timeBefore = DateTime.Now;
                string? json = await GetAllTasksJson();
                if (!string.IsNullOrEmpty(json))
                {
                    result = JsonConvert.DeserializeObject<List<UITask>>(json);
                }
                var timeAfter = DateTime.Now;
                Log.Debug($"GET All Tasks time taken = {(timeAfter - timeBefore)}");
                return result;
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// Gets all deleted entities (by code) from the server - Data returned could be problems,
        /// assets, local (physical) files - everything that has been delete which is still in 
        /// the deleted entities table
        /// </summary>
        /// <returns>A json string of a list of ModelData (IPellerel derived)</returns>
        public async Task<List<ModelData>> GetAllDeletedEntities(string _LastChangeDate, string _OrderByClause)
        {
            Log.Debug("GarveviaApi GetAllDeletedEntities");
            Log.Info("Getting a list of all deleted entities. LastChangeDate = " + _LastChangeDate + " OrderByClause = " + _OrderByClause);

            // An empty response gives an empty list, so nothing is treated as deleted.
            var result = new List<ModelData>();

            try
            {
                var timeBefore = DateTime.Now;
                string? json = await GetAllDeletedEntitiesJson(_LastChangeDate, _OrderByClause);
                if (!string.IsNullOrEmpty(json))
                {
                    result = JsonConvert.DeserializeObject<List<ModelData>>(json);
                }
                var timeAfter = DateTime.Now;
                Log.Debug($"GET All deleted entities list = {(timeAfter - timeBefore)}");
                return result;
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// Gets all the annotations/files/media (depending on the entity type asked for) in a paginated form
        /// </summary>
        /// <typeparam name="T">The object type we want to/should get from the server</typeparam>
        /// <param name="_PageNumber">Which page we should get</param>
        /// <param name="_PageSize">The size of the page to get</param>
        /// <param name="_IsUseSQL">Ask for records using an SQL to find items instead of List.Skip.Take</param>
        /// <returns>A paginated list of... files</returns>
        public async Task<McPageData<UiFileList>> GetAllFiles<T>(int _PageNumber, int _PageSize, bool _IsUseSQL)
        {
            Log.Debug("GarveviaApi GetAllFiles");
            Log.Info($"Getting all files for {typeof(T).Name} _PageNumber={_PageNumber} _PageSize={_PageSize} _IsUseSQL={_IsUseSQL}");

            var result = new McPageData<UiFileList>();

            try
            {
                var timeBefore = DateTime.Now;
                string? json = await GetAllFilesJson<T>(_PageNumber, _PageSize, _IsUseSQL);
                if (!string.IsNullOrEmpty(json))
                {
                    result = JsonConvert.DeserializeObject<McPageData<UiFileList>>(json);
                }
                var timeAfter = DateTime.Now;
                Log.Debug($"GET All Files for {typeof(T).Name} time taken = {(timeAfter - timeBefore)}");
                // The ! only silences the nullable warning. The value can still be null when the
                // body is "null".
                return result!;
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// Handles calling the web api to post a file and return a UiFileList serialized
        /// </summary>
        /// <param name="_EntityType">The entity type the file is for</param>
        /// <param name="_EntityCode">The barcode of the entity</param>
        /// <param name="_FilePath">The path to the file to post to the server</param>
        /// <param name="_FileName">The file name of the file to post to the server</param>
        /// <returns></returns>
        public async Task<IList<UIFile>?> UploadFileAsync(string _EntityType, string _EntityCode, string _FilePath,
            string _FileName)
        {
            Log.Debug("GarveviaApi UploadFileAsync");
            Log.Info("Uploading file for " + _EntityType + " : " + _EntityCode + ". FileDetails Path : " + _FilePath +
                     ". FileDetails Name : " + _FileName);

            // An empty response gives an empty list, even though the upload request itself
            // completed.
            var result = new List<UIFile>();

            try
            {
                var timeBefore = DateTime.Now;
                string? json = await UploadFileAsyncJson(_EntityType, _EntityCode, _FilePath, _FileName);
                if (!string.IsNullOrEmpty(json))
                {
                    result = JsonConvert.DeserializeObject<List<UIFile>>(json);
                }
                var timeAfter = DateTime.Now;
                Log.Debug($"POST file upload = {(timeAfter - timeBefore)}");
                return result;
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// Handles calling the web api to download the requested file from the server
        /// </summary>
        /// <param name="_EntityType">The entity type the file is for</param>
        /// <param name="_EntityCode">The barcode of the entity</param>
        /// <param name="_FileCode">The file code to find the file</param>
        /// <returns>A Stream object of the binary file</returns>
        public async Task<System.IO.Stream> DownloadFileAsync(string _EntityType, string _EntityCode, int _FileCode)
        {
            Log.Debug("GarveviaApi DownloadFileAsync");
            Log.Info($"Downloading file for {_EntityType} : {_EntityCode}. FileDetails Code : {_FileCode}");

            try
            {
                var timeBefore = DateTime.Now;
                // The stream is returned as is and is neither read nor disposed here, so the
                // caller owns it.
                System.IO.Stream response =
                    await DownloadFileAsyncStream(_EntityType, _EntityCode, _FileCode);
                // The measured time ends when the stream is returned. It does not include reading
                // the file content.
                var timeAfter = DateTime.Now;
                Log.Debug($"POST file upload = {(timeAfter - timeBefore)}");
                return response;
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// Handles a web api call to get a collection of all the tables and their columns of data for
        /// assets, problems, workorders and more
        /// </summary>
        /// <returns>A Hashtable containing tablenames and lists of ColumnData</returns>
        public async Task<Hashtable?> GetCoreData()
        {
            Log.Debug("GarveviaApi GetCoreData");

            // An empty response gives an empty Hashtable.
            var result = new Hashtable();

            try
            {
                string? json = await GetCoreDataJson();
                if (!string.IsNullOrEmpty(json))
                {
                    result = JsonConvert.DeserializeObject<Hashtable>(json);
                }
                return result;
            }
            catch (Exception? ex)
            {
                Log.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// Handles the web api call to get a paginated stock list mini
        /// </summary>
        /// <param name="_PageNumber">The page number to return</param>
        /// <param name="_PageSize">The page size to return</param>
        /// <param name="_OrderByClause">The result to return any variation of a sql where clause</param>
        /// <param name="_LastChangeDate">The last change date cut off by date</param>
        /// <returns>McPageData<UiStockMini></returns>
        public async Task<McPageData<UiStockMini>> GetMiniStockListByPaging(int _PageNumber, int _PageSize, string _OrderByClause, string _LastChangeDate)
        {
            Log.Debug($"{nameof(GarveviaApi)} {nameof(GetMiniStockListByPaging)} PageNumber={_PageNumber} PageSize={_PageSize} " +
                      "OrderByClause=" + _OrderByClause + " LastChangeDate=" + _LastChangeDate);

            var result = new McPageData<UiStockMini>();

            try
            {
                var timeBefore = DateTime.Now;
                string? json = await GetMiniStockListByPagingJson(_PageNumber, _PageSize, _OrderByClause, _LastChangeDate);
                if (!string.IsNullOrEmpty(json))
                {
                    result = JsonConvert.DeserializeObject<McPageData<UiStockMini>>(json);
                }
                var timeAfter = DateTime.Now;
                Log.Debug($"GET Stock Mini Page {_PageNumber} = {(timeAfter - timeBefore)}");
                return result;
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// Handles the call to the web api to get a stock mini object by stock code
        /// </summary>
        /// <param name="_Code">The stock code to find</param>
        /// <returns>McPageData UiStockMini</returns>
        public async Task<UiStockMini?> GetMiniStock(string _Code)
        {
            Log.Debug("GarveviaApi GetMiniStock _Code=" + _Code);

            // An empty response gives a blank UiStockMini. A body of "null" gives null.
            var result = new UiStockMini();

            try
            {
                string? json = await GetMiniStockJson(_Code);
                if (!string.IsNullOrEmpty(json))
                {
                    result = JsonConvert.DeserializeObject<UiStockMini>(json);
                }
                return result;
            }
            catch (Exception? ex)
            {
                Log.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// Handles the web api call to get a stock mini object by barcode
        /// </summary>
        /// <param name="_Barcode">The barcode to find</param>
        /// <returns>UiStockMini</returns>
        public async Task<UiStockMini?> GetMiniStockByBarcode(string _Barcode)
        {
            Log.Debug("GarveviaApi GetMiniStockByBarcode _Barcode=" + _Barcode);

            var result = new UiStockMini();

            try
            {
                string? json = await GetMiniStockByBarcodeJson(_Barcode);
                if (!string.IsNullOrEmpty(json))
                {
                    result = JsonConvert.DeserializeObject<UiStockMini>(json);
                }
                return result;
            }
            //Hide from view as this is an expected BarcodeNotFound Exception
            catch (GarveviaWebApiException ex)
            {
                // Every GarveviaWebApiException returns null here. Only NotFound is kept out of
                // the log, since a barcode with no stock record is an expected outcome. So null
                // means not found or some other web api error, while other exception types are
                // rethrown.
                if (ex.HttpStatusCode != System.Net.HttpStatusCode.NotFound)
                {
                    Log.Exception(ex);
                }

                return null;
            }
            catch (Exception? ex)
            {
                Log.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// Handles the web api call to get a paginated stock Item list mini
        /// </summary>
        /// <param name="_PageNumber">The page number to return</param>
        /// <param name="_PageSize">The page size to return</param>
        /// <param name="_OrderByClause">The result to return any variation of a sql where clause</param>
        /// <param name="_LastChangeDate">The last change date cut off by date</param>
        /// <returns>McPageData<UiStockItemMini></returns>
        public async Task<McPageData<UiStockItemMini>> GetMiniStockItemListByPaging(int _PageNumber, int _PageSize, string _OrderByClause, string _LastChangeDate)
        {
            Log.Debug($"{nameof(GarveviaApi)} {nameof(GetMiniStockByBarcode)} PageNumber={_PageNumber} PageSize={_PageSize} " +
                      "OrderByClause=" + _OrderByClause + " LastChangeDate=" + _LastChangeDate);

            var result = new McPageData<UiStockItemMini>();

            try
            {
                var timeBefore = DateTime.Now;
                string? json = await GetMiniStockItemListByPagingJson(_PageNumber, _PageSize, _OrderByClause, _LastChangeDate);
                if (!string.IsNullOrEmpty(json))
                {
                    result = JsonConvert.DeserializeObject<McPageData<UiStockItemMini>>(json);
                }
                var timeAfter = DateTime.Now;
                Log.Debug($"GET Stock Item Mini Page {_PageNumber} = {(timeAfter - timeBefore)}");
                return result;
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// Handles the call to the web api to get a stock item mini object by stock code
        /// </summary>
        /// <param name="_StockCode">The stock code to find</param>
        /// <returns>McPageData UiStockItemMini</returns>
        public async Task<UiStockItemMini?> GetMiniStockItemByStockCode(string _StockCode)
        {
            Log.Debug("GarveviaApi GetMiniStockItemByStockCode Stock Code = " + _StockCode);

            // An empty response gives a blank UiStockItemMini.
            var result = new UiStockItemMini();

            try
            {
                string? json = await GetMiniStockItemByStockCodeJson(_StockCode);
                if (!string.IsNullOrEmpty(json))
                {
                    result = JsonConvert.DeserializeObject<UiStockItemMini>(json);
                }
                return result;
            }
            catch (Exception? ex)
            {
                Log.Exception(ex);
                throw;
            }
        }
    }
}
