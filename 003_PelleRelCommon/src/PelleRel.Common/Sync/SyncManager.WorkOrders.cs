/*
 * Downloads work order data from the remote API and stores it in the local Realm database. One
 * method reads every page of mini work orders. It reports progress through the shared
 * WorkOrderPageSummary, then in one write transaction it upserts each work order with its related
 * location, priority, status and asset records and links it to the current work group. The other
 * method posts a query for a single page of work order summaries, reports and stores them the same
 * way, and returns the page summary. Errors in the first are reported through events and
 * swallowed, while the second logs and rethrows them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using GalmeVio.UI.Mobile;
using PelleRel.Common.CustomArgs;
using PelleRel.Common.Diagnostics;
using PelleRel.Common.Exceptions;
using PelleRel.Common.LocalModel;
using PelleRel.Common.Utils;
using Realms;

namespace PelleRel.Common.Sync
{
    public partial class SyncManager
    {
        #region WorkOrder

        private async Task FetchMiniWorkOrdersListByPagingAsyncLimitedBySemaphore(int _PageSize, string _OrderByClause,
            string _LastChangeDate)
        {
            Log.Debug("SyncManager FetchMiniWorkOrdersListByPagingAsyncLimitedBySemaphore");
            Log.Info(string.Format(
                "Fetching Mini WorkOrders List By Paging. PageSize = {0} OrderByClause = {1} LastChangeDate = {2}",
                _PageSize, _OrderByClause, _LastChangeDate));
            var start = DateTime.Now;
            var perPageProgress = 0;
            // TotalPages is set to 100 and CurrentPage is then advanced by shares of
            // WorkOrderSingleOperationProgressTotal, so the summary works as a progress scale
            // rather than as real page numbers.
            WorkOrderPageSummary.TotalPages = 100;
            try
            {
                #region Get WorkOrders

                var workOrders =
                    new List<UiWorkOrderMini>();
                // Page 0 is requested first because its TotalPages value decides how many more
                // requests follow and how progress is split.
                var firstLoadedWorkOrders =
                    await GarveviaApi.Instance.GetMiniWorkOrdersListByPaging(0, _PageSize, _OrderByClause,
                        _LastChangeDate);
                if (firstLoadedWorkOrders.Data != null)
                    workOrders.AddRange(firstLoadedWorkOrders.Data);
                // With one page or none, the whole progress share is added at once, and
                // perPageProgress stays 0 because no more pages are read.
                if (firstLoadedWorkOrders.TotalPages <= 1)
                {
                    WorkOrderPageSummary.CurrentPage += (int)WorkOrderSingleOperationProgressTotal;
                }
                else
                {
                    // The share is divided across all pages and rounded up. Page 0 adds one part
                    // here and each later page adds one in the loop.
                    perPageProgress =
                        (int)Math.Ceiling(WorkOrderSingleOperationProgressTotal / firstLoadedWorkOrders.TotalPages);
                    WorkOrderPageSummary.CurrentPage += perPageProgress;
                }

                FetchProgress?.Invoke(this,
                    new SyncEventArgs("Refreshing Work Orders", SyncEntityTypes.workorders,
                        WorkOrderPageSummary));
                // Pages are fetched one after another starting at 1. Every result is collected in
                // memory before anything is written to Realm.
                for (var pageno = 1; pageno < firstLoadedWorkOrders.TotalPages; pageno++)
                {
                    var results = await GarveviaApi.Instance.GetMiniWorkOrdersListByPaging(pageno, _PageSize,
                        _OrderByClause, _LastChangeDate);
                    // The cancel flag is checked after each page request and before its data is
                    // kept. The "cancel" text in this message makes the catch block report "Fetch
                    // Cancelled!".
                    if (IsSyncCancelRequested)
                        throw new SyncException("Sync Cancel Requested");
                    if (results.Data != null)
                        workOrders.AddRange(results.Data);
                    WorkOrderPageSummary.CurrentPage += perPageProgress;
                    FetchProgress?.Invoke(this,
                        new SyncEventArgs("Refreshing Work Orders", SyncEntityTypes.workorders,
                            WorkOrderPageSummary));
                }

                #endregion Get WorkOrders

                #region Save WorkOrder

                // Realm is opened only after all downloads succeed, so a failed or cancelled fetch
                // writes nothing.
                var realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
                // The work group is looked up once and shared by every link created in the loop
                // below.
                var workGroup = realm.Find<WorkGroup>(ApplicationState.WorkGroupCode);
                using (var trans = realm.BeginWrite())
                {
                    foreach (var workOrderMini in workOrders)
                    {
                        // An existing record with the same code is updated in place, and otherwise
                        // a new one is built from the mini data.
                        var workOrder = realm.Find<WorkOrder>(workOrderMini.Code) ??
                                        new WorkOrder(workOrderMini, realm);

                        // Only a non-folder location with a matching code is linked. Location
                        // becomes null when none matches.
                        workOrder.Location = realm.All<Locations>().FirstOrDefault(x =>
                            x.Code == workOrderMini.LocationCode && x.IsFolder == false);

                        workOrder.Priority = realm.Find<Priorities>(workOrderMini.PriorityCode);
                        workOrder.WorkOrderStatuses = realm.Find<WorkOrderStatuses>(workOrderMini.StatusCode);
                        workOrder.AssetSummary = realm.Find<AssetSummary>(workOrderMini.AssetCode);
                        // The asset barcode is copied only as a fallback when no AssetSummary
                        // exists for the asset code.
                        if (workOrder.AssetSummary == null)
                        {
                            var assetForTheWorkOrder = realm.Find<Asset>(workOrderMini.AssetCode);
                            if (assetForTheWorkOrder != null) workOrder.AssetBarcode = assetForTheWorkOrder.Barcode;
                        }

                        // With update set to true, Realm replaces an existing object that has the
                        // same primary key instead of adding a duplicate.
                        realm.Add(workOrder, true);

                        // A work group link is created only when none exists for this code and
                        // group, so running the sync again adds no duplicate links.
                        if (realm.All<WorkGroupWorkOrder>().FirstOrDefault(w => w.Code == workOrder.Code && w.WorkGroup == workGroup) == null)
                            realm.Add(new WorkGroupWorkOrder(workOrder.Code, workOrder, workGroup), true);
                    }

                    // If an exception is thrown before Commit, disposing the transaction discards
                    // every write made in this loop.
                    trans.Commit();
                }

                #endregion Save WorkOrder

                var end = DateTime.Now;
                Log.Debug($"SYNC = {end - start}");
            }
            catch (Exception ex)
            {
                // The exception is not rethrown. Callers learn of it only through FetchFailed,
                // which is labelled as cancelled or failed by searching the message text.
                FetchFailed?.Invoke(this,
                    ex.Message.ToLower().Contains("cancel")
                        ? new SyncEventArgs("Fetch Cancelled!", ex, SyncEntityTypes.workorders)
                        : new SyncEventArgs("Fetch Failed!", ex, SyncEntityTypes.workorders));
                Log.Exception(ex);
            }
            finally
            {
                // FetchComplete is raised after both success and failure, so listeners always get
                // a final event.
                FetchComplete?.Invoke(this,
                    new SyncEventArgs("Refreshing Work Orders Complete", SyncEntityTypes.workorders));
            }
        }

        /// <summary>
        /// Fetches and stores one page chosen by _Query.PageNo, so callers page through results by
        /// calling it again.
        /// </summary>
        public async Task<PageSummary> FetchMiniWorkOrdersSummaryListByQueryAsync(WorkOrderQuery _Query)
        {
            var logMessage = new StringBuilder();
            logMessage.Append(string.Format(
                "Fetching Mini Work Orders Summary List By Paging using Query. Page Number={0}, PageSize={1}",
                _Query.PageNo, _Query.PageSize));
            // Null location or priority lists are left out of the log message and do not cause an
            // error.
            if (_Query.Locations != null)
            {
                logMessage.Append(", LocationCodes=");
                foreach (var locationCode in _Query.Locations)
                    logMessage.Append(" " + locationCode);
            }

            if (_Query.Priority != null)
            {
                logMessage.Append(", PriorityCode=");
                foreach (var priorityCode in _Query.Priority)
                    logMessage.Append(" " + priorityCode);
            }

            logMessage.Append(", OrderByClause=" + _Query.OrderByClause + ", SearchString=" + _Query.SearchString + ".");
            Log.Info(logMessage.ToString());
            var start = DateTime.Now;
            try
            {
                var workOrderSummaries = await GarveviaApi.Instance.PostSearchWorkOrderSummary(_Query);
                var pageSummary = new PageSummary
                {
                    CurrentPage = workOrderSummaries.CurrentPage,
                    TotalPages = workOrderSummaries.TotalPages,
                    TotalRecords = workOrderSummaries.TotalRecords
                };
                // Progress is reported with the server's real page counts before any data is
                // saved.
                FetchProgress?.Invoke(this,
                    new SyncEventArgs("Fetching All Work Order Summaries with Query", SyncEntityTypes.unknown,
                        pageSummary));

                var realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
                using (var trans = realm.BeginWrite())
                {
                    if (workOrderSummaries.Data != null)
                        foreach (var workOrderSummaryMini in workOrderSummaries.Data)
                        {
                            // A new summary object is built for every item and upserted, so a
                            // record with the same key replaces the one already stored.
                            var workOrderSummary = new WorkOrderSummary(workOrderSummaryMini);
                            workOrderSummary.Location = realm.All<Locations>().FirstOrDefault(x =>
                                x.Code == workOrderSummaryMini.LocationCode && x.IsFolder == false);
                            workOrderSummary.Priority = realm.Find<Priorities>(workOrderSummaryMini.PriorityCode);
                            workOrderSummary.WorkOrderStatuses =
                                realm.Find<WorkOrderStatuses>(workOrderSummaryMini.StatusCode);
                            realm.Add(workOrderSummary, true);
                        }

                    trans.Commit();
                }

                var end = DateTime.Now;
                Log.Debug($"SYNC Page {_Query.PageNo} = {end - start}");
                return pageSummary;
            }
            catch (Exception ex)
            {
                // Unlike the paged fetch, errors here raise no events. They are logged and passed
                // on to the caller.
                Log.Exception(ex);
                throw;
            }
        }

        #endregion WorkOrder
    }
}
