/*
 * Pulls stock, stock item and asset summary data from the server in pages and upserts it into the
 * local Realm database. Stock and stock item fetches read every page into memory first, then write
 * them all in one transaction, so a failure or cancel part way leaves the local data unchanged.
 * Both paged stock methods add to the shared StockPageSummary.CurrentPage and report through
 * FetchProgress, FetchFailed and FetchComplete. SaveStockItem holds no transaction of its own and
 * relies on its caller to open and commit one.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using GalmeVio.UI.Mobile;
using Newtonsoft.Json;
using PelleRel.Common.Diagnostics;
using PelleRel.Common.CustomArgs;
using PelleRel.Common.Exceptions;
using PelleRel.Common.Interfaces;
using PelleRel.Common.LocalModel;
using PelleRel.Common.Settings;
using Realms;
using Xamarin.Essentials;
using PelleRel.Common.Utils;


namespace PelleRel.Common.Sync
{
  public partial class SyncManager
    {

        #region Local Variables 

        private PageSummary AssetPageSummary = new PageSummary();
        private PageSummary ProblemPageSummary = new PageSummary();
        private PageSummary WorkOrderPageSummary = new PageSummary();
        /// <summary>
        /// Shared by both paged stock methods, and neither resets CurrentPage, so progress keeps
        /// adding up across calls on the same instance.
        /// </summary>
        private PageSummary StockPageSummary = new PageSummary();
        private PageSummary UploadPageSummary = new PageSummary();
        private PageSummary FileUploadPageSummary = new PageSummary();

        #endregion

        #region Constructors
        public SyncManager()
        {

        }
        #endregion

        public readonly int c_AssetOperations = 5;
        public readonly int c_ProblemOperations = 6;
        public readonly int c_WorkOrderOperations = 6;
        public readonly int c_StockOperations = 2;
        public readonly int c_UploadOperations = 1;

		/// <summary>
		/// Fetches a single page and returns its paging summary, so the caller chooses which page
		/// comes next. Exceptions are logged and rethrown, unlike the paged stock methods.
		/// </summary>
		public async virtual Task<PageSummary> FetchMiniAssetsSummaryListByPagingAsync(AssetQuery _Query) {

      Log.Debug("SyncManager FetchMiniAssetsSummaryListByPagingAsync ");

      var stringBuilder = new StringBuilder();

      stringBuilder.Append($"Fetching Mini Assets Summary List By Paging using Query. Page Number={_Query.PageNo}, PageSize={_Query.PageSize}");

      // Locations and People are optional filters and are logged only when set.
      if (_Query.Locations != null) {
        stringBuilder.Append(", LocationCodes=");
        foreach (var locationCode in _Query.Locations) {
          stringBuilder.Append(" " + locationCode);
        }
      }

      if (_Query.People != null) {
        stringBuilder.Append(", PersonCodes=");
        foreach (var personCode in _Query.People) {
          stringBuilder.Append(" " + personCode);
        }
      }

      stringBuilder.Append($", OrderByClause={_Query.OrderByClause}, SearchString={_Query.SearchString}.");

      Log.Info(stringBuilder.ToString());

      var timeBefore = DateTime.Now;

			try {
				var assets = await GarveviaApi.Instance.PostSearchAssetSummary(_Query);

				Log.Debug($"...CurrentPage {assets.CurrentPage} ");
				Log.Debug($"...TotalPages {assets.TotalPages} ");
				Log.Debug($"...TotalRecords {assets.TotalRecords} ");
				var pageSummary = new PageSummary();
				pageSummary.CurrentPage = assets.CurrentPage;
				pageSummary.TotalPages = assets.TotalPages;
				pageSummary.TotalRecords = assets.TotalRecords;

				// Progress is raised before the page is saved locally, so a listener can see the
				// page counts even if the write below fails.
				FetchProgress?.Invoke(this, new SyncEventArgs("Fetching All Asset Summaries with Query", SyncEntityTypes.unknown, pageSummary));

				var realm = Realm.GetInstance(Configuration.GetRealmConfiguration());

				// The whole page goes into one transaction. When Data is null the transaction
				// commits empty and the summary is still returned.
				using (var trans = realm.BeginWrite()) {
					if (assets.Data != null) {
						foreach (var _UiAssetMini in assets.Data) {

							var assetSummary = new AssetSummary(_UiAssetMini);
							// Status and condition are looked up by primary key. Location, person
							// and cost centre are matched by Code, and folder entries are skipped
							// because a folder can share a code with a real record.
							assetSummary.AssetStatus = realm.Find<AssetStatus>(assetSummary.StatusCode);
							assetSummary.Condition = realm.Find<Conditions>(assetSummary.ConditionCode);
							assetSummary.Location = realm.All<Locations>().FirstOrDefault(x => x.Code == assetSummary.LocationCode && x.IsFolder == false);

							assetSummary.Person = realm.All<People>().FirstOrDefault(x => x.Code == assetSummary.PersonCode && x.IsFolder == false);
							assetSummary.CostCentre = realm.All<CostCentres>().FirstOrDefault(x => x.Code == assetSummary.CostCentreCode && x.IsFolder == false);

							// The update flag upserts by primary key, so fetching the same page
							// again replaces existing summaries and creates no duplicates.
							realm.Add(assetSummary, true);
						}
					}

					trans.Commit();
				}

				var timeAfter = DateTime.Now;
				Log.Debug($"SYNC Page {_Query.PageNo} = {timeAfter - timeBefore}");

				return pageSummary;
			}
			catch (Exception _Exception) {
				Log.Exception(_Exception);
				throw;
			}
		}

        #region FetchMiniStockListByPagingAsyncLimitedBySemaphore
        public async virtual Task FetchMiniStockListByPagingAsyncLimitedBySemaphore(int _PageSize,
																					 string _OrderByClause = null,
			 string _LastChangeDate = null)
		{
			Log.Debug("SyncManager FetchMiniStockListByPagingAsyncLimitedBySemaphore");
			Log.Info($"Fetching Mini Stock List By Paging. PageSize = {_PageSize} OrderByClause = {_OrderByClause} LastChangeDate = {_LastChangeDate}");

			var timeBefore = DateTime.Now;

			var stockListProgress = 0;

			// Fixed progress scale for this single task. CurrentPage is added to below, not reset.
			StockPageSummary.TotalPages = 100; // single operation

			try
			{
				var stockList = new List<UiStockMini>();

                // Page 0 is fetched first because its TotalPages decides how many more requests
                // the loop below makes.
                var stocks = await GarveviaApi.Instance.GetMiniStockListByPaging(0, _PageSize, _OrderByClause, _LastChangeDate);

                if (stocks.Data != null)
                {
                    stockList.AddRange(stocks.Data);
                }

                // With zero or one page the whole progress share is added at once, and the loop
                // below does not run.
                if (stocks.TotalPages <= 1) {
                    // -- if there are no more pages than fetch complete
                    StockPageSummary.CurrentPage += (int)StockSingleOperationProgressTotal; // single operation
                }
                else {
                    // Each page's share of the progress total is rounded up. For example, with 4
                    // pages, page 0 adds one share here and pages 1 to 3 each add the same share
                    // in the loop.
                    stockListProgress = (int)Math.Ceiling(StockSingleOperationProgressTotal / stocks.TotalPages);
                    StockPageSummary.CurrentPage += stockListProgress;
                }

				FetchProgress?.Invoke(this, new SyncEventArgs("Refreshing Stocks", SyncEntityTypes.stock, StockPageSummary));

				for (var i = 1; i < stocks.TotalPages; i++)
                {
                    var stocks2 = await GarveviaApi.Instance.GetMiniStockListByPaging(i, _PageSize, _OrderByClause, _LastChangeDate);

                    // The cancel flag is checked only after a page request finishes, so the page
                    // just fetched is thrown away. The SyncException is caught below and reported
                    // as cancelled.
                    if (IsSyncCancelRequested) {
                        throw new SyncException("Sync Cancel Requested");
                    }

                    if (stocks2.Data != null)
                    {
                        stockList.AddRange(stocks2.Data);
                    }

                    StockPageSummary.CurrentPage += stockListProgress;

                    FetchProgress?.Invoke(this, new SyncEventArgs("Refreshing Stocks", SyncEntityTypes.stock, StockPageSummary));
                }
	
				// The write starts only after every page has arrived, so a cancel or network
				// failure leaves the stored stock untouched.
				var realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
				var workGroup = realm.Find<WorkGroup>(ApplicationState.WorkGroupCode);

				using (var trans = realm.BeginWrite())
				{
					foreach (var stock in stockList)
					{
						SaveStock(stock, realm);
					}

					// The sync timestamp is set in the same transaction as the data, so it is
					// saved only when the stock rows are saved. A missing work group throws here
					// before Commit, and disposing the uncommitted transaction rolls back the
					// whole write.
					workGroup.OfflineSync.LastStockOfflineSync = DateTimeOffset.Now;

					trans.Commit();
				}

				var timeAfter = DateTime.Now;
				Log.Debug($"SYNC = {timeAfter - timeBefore}");
			}
			catch (Exception _Exception)
			{
				// Errors are reported and logged here, not rethrown, so the caller's await
				// finishes normally. Any message that contains "cancel" is reported as a
				// cancellation.
				FetchFailed?.Invoke(this, new SyncEventArgs(
															_Exception.Message.ToLower().Contains("cancel") ? "Fetch Cancelled!" : "Fetch Failed!",
															_Exception,
															SyncEntityTypes.stock));
				Log.Exception(_Exception);
			}
			finally
			{
				// Raised on success, failure and cancel alike, so listeners can always end their
				// progress state.
				FetchComplete?.Invoke(this, new SyncEventArgs("Refreshing Stock Complete", SyncEntityTypes.stock));
			}
		}

		#endregion

		/// <summary>
		/// Stock requires both the user's stock permission and a server build of at least 922. The
		/// debug log is written only when the permission is present but the build is too low.
		/// </summary>
		public bool IsStockAllowed() {

            if (ApplicationState.UserSecurity.IsAllowedStock) {
                if (AppSettings.Instance.ServerBuildNumber >= 922) {
                    return true;
                }
                Log.Debug($"Stock not allowed in {ApplicationState.SoftwareProductVersion}.{AppSettings.Instance.ServerBuildNumber}");
            }
            return false;
        }

        #region SaveStockItem
        /// <summary>
        /// Must run inside a write transaction that the caller opened on _Realm, and the caller
        /// commits it. A null input is skipped so that batch saves keep going.
        /// </summary>
        public virtual void SaveStockItem(UiStockItemMini _UiStockItemMini, Realm _Realm)
        {
            Log.Debug("SyncManager SaveStockItem");

            if (_UiStockItemMini == null) {
                Log.Debug("SyncManager SaveStockItem _UiStockItemMini is NULL");
                return;
            }

            Log.Debug("SyncManager SaveStockItem " + _UiStockItemMini.Code + " - " + _UiStockItemMini.ItemDescription);

            var stockItem = new StockItem(_UiStockItemMini);
            // The parent stock is linked by primary key from the same Realm. If that stock has not
            // been saved yet, the link stays null.
            stockItem.Stock = _Realm.Find<Stock>(stockItem.StockCode);

            // Upserts by primary key, so saving the same item again overwrites it.
            _Realm.Add(stockItem, true);
        }
        #endregion

        #region FetchMiniStockItem
        /// <summary>
        /// Saves the item in its own transaction and returns the server object unchanged. If the
        /// server returns null, nothing is saved and null is returned. Exceptions are logged and
        /// rethrown.
        /// </summary>
        public async virtual Task<UiStockItemMini> FetchMiniStockItem(string _StockCode)
        {
            Log.Info($"Fetching Mini Stock Item for Stock Code = {_StockCode}");

            try
            {
                var uiStockItem = await GarveviaApi.Instance.GetMiniStockItemByStockCode(_StockCode);
                var realm = Realm.GetInstance(Configuration.GetRealmConfiguration());

                using (var trans = realm.BeginWrite())
                {
                    SaveStockItem(uiStockItem, realm);
                    trans.Commit();
                }

                return uiStockItem;
            }
            catch (Exception _Exception)
            {
                Log.Exception(_Exception);
                throw;
            }
        }
        #endregion

        #region FetchMiniStockItemListByPagingAsync
        /// <summary>
        /// Works the same way as the paged stock fetch, using the stock item endpoints and event
        /// types. It adds to the same StockPageSummary, so running both fetches on one instance
        /// sums their progress.
        /// </summary>
        public async virtual Task FetchMiniStockItemListByPagingAsyncLimitedBySemaphore(int _PageSize,
                                                                                        string _OrderByClause = null,
                        string _LastChangeDate = null)
        {
            Log.Debug("SyncManager FetchMiniStockItemListByPagingAsyncLimitedBySemaphore");
            Log.Info($"Fetching Mini Stock Item List By Paging. PageSize = {_PageSize} OrderByClause = {_OrderByClause} LastChangeDate = {_LastChangeDate}");

            var timeBefore = DateTime.Now;

            var stockItemListProgress = 0;

            StockPageSummary.TotalPages = 100;  //Set for single runmning task - can be any number

            try
            {
                var stockItemList = new List<UiStockItemMini>();

                var stockItems = await GarveviaApi.Instance.GetMiniStockItemListByPaging(0, _PageSize, _OrderByClause, _LastChangeDate);

                if (stockItems.Data != null)
                {
                    stockItemList.AddRange(stockItems.Data);
                }

                if (stockItems.TotalPages <= 1) {
                    // -- if there are no more pages than fetch complete
                    StockPageSummary.CurrentPage += (int)StockSingleOperationProgressTotal; // single operation
                }
                else {
                    stockItemListProgress = (int)Math.Ceiling(StockSingleOperationProgressTotal / stockItems.TotalPages);
                    StockPageSummary.CurrentPage += stockItemListProgress;
                }

				FetchProgress?.Invoke(this, new SyncEventArgs("Refreshing Stock Items", SyncEntityTypes.stockitem, StockPageSummary));

                // Starts at 1 because page 0 was already fetched above. With TotalPages of 3, the
                // loop requests pages 1 and 2.
                for (var i = 1; i < stockItems.TotalPages; i++)
                {
                    var stockItems2 = await GarveviaApi.Instance.GetMiniStockItemListByPaging(i, _PageSize, _OrderByClause, _LastChangeDate);

                    // The check comes after the request, so cancelling still waits for the current
                    // page to arrive.
                    if (IsSyncCancelRequested) {
                        throw new SyncException("Sync Cancel Requested");
                    }

                    if (stockItems2.Data != null)
                    {
                        stockItemList.AddRange(stockItems2.Data);
                    }

                    StockPageSummary.CurrentPage += stockItemListProgress;

                    FetchProgress?.Invoke(this, new SyncEventArgs("Refreshing Stock Items", SyncEntityTypes.stockitem, StockPageSummary));
                }
				
                // Items are written only after every page is in memory, and all of them in one
                // transaction.
                var realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
                var workGroup = realm.Find<WorkGroup>(ApplicationState.WorkGroupCode);

                using (var trans = realm.BeginWrite())
                {
                    foreach (var stockItem in stockItemList)
                    {
                        SaveStockItem(stockItem, realm);
                    }

                    // Updates the same LastStockOfflineSync field as the stock fetch, so whichever
                    // of the two commits last sets the value.
                    workGroup.OfflineSync.LastStockOfflineSync = DateTimeOffset.Now;

                    trans.Commit();
                }

                var timeAfter = DateTime.Now;
                Log.Debug($"SYNC = {timeAfter - timeBefore}");
            }
            catch (Exception _Exception)
            {
                // The failure is reported with the stockitem type and swallowed, not rethrown.
                FetchFailed?.Invoke(this, new SyncEventArgs(
                                                            _Exception.Message.ToLower().Contains("cancel") ? "Fetch Cancelled!" : "Fetch Failed!",
                                                            _Exception,
                                                            SyncEntityTypes.stockitem));
                Log.Exception(_Exception);
            }
            finally
            {
                // Uses the same message as the stock fetch. Listeners tell the two apart by the
                // stockitem entity type.
                FetchComplete?.Invoke(this, new SyncEventArgs("Refreshing Stock Complete", SyncEntityTypes.stockitem));
            }
        }

		#endregion
	}
}
