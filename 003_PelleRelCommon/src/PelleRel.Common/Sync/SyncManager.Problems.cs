/*
 * Downloads problem data from the REST API and stores it in the local Realm database, as part of
 * SyncManager. The first method reads every page of mini problems, gathers them in memory and
 * reports progress through ProblemPageSummary and FetchProgress. It then writes them in one
 * transaction and links each problem to the current work group. Errors there become FetchFailed
 * events instead of exceptions, and FetchComplete fires at the end. The second method stores one
 * queried page of problem summaries and returns its paging counts, rethrowing any error.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using System.Threading.Tasks;
using GalmeVio.UI.Mobile;
using Realms;
using PelleRel.Common;
using PelleRel.Common.LocalModel;
using PelleRel.Common.Exceptions;
using PelleRel.Common.Utils;
using PelleRel.Common.CustomArgs;
using PelleRel.Common.Diagnostics;

namespace PelleRel.Common.Sync
{
    public partial class SyncManager
    {
        // Mini Problems with progressive filling of Realm database
        public async Task FetchMiniProblemsListByPagingAsyncLimitedBySemaphore(int _PageSize, string _OrderByClause, string _LastChangeDate)
        {
            Log.Debug("SyncManager FetchMiniProblemsListByPagingAsyncLimitedBySemaphore");

            Log.Info($"Fetching Mini Problems List By Paging. " +
                $"PageSize = {_PageSize} " +
                $"OrderByClause = {_OrderByClause} " +
                $"LastChangeDate = {_LastChangeDate}");
            var startTime = DateTime.Now;

            int pageProgress = 0;

            // Progress is measured on a fixed scale of 100, not the real page count. CurrentPage
            // grows by shares of ProblemSingleOperationProgressTotal as each page arrives.
            ProblemPageSummary.TotalPages = 100;

            try
            {
                // Gather a list of results for commiting the transaction in one bite so that we don't
                // incur the added cost of transaction opener/closing for each page as we read them from GarveVia REST API
                List<UiProblemMini> problemList = new List<UiProblemMini>();

                // Page 0 is fetched on its own because its TotalPages decides how many more
                // requests the loop below makes.
                McPageData<UiProblemMini> resultPage = await GarveviaApi.Instance.GetMiniProblemsListByPaging(
                    0, _PageSize, _OrderByClause, _LastChangeDate);

                // Cancellation is checked after each network call. The thrown message contains
                // "cancel", which the catch block uses to report "Fetch Cancelled!" instead of
                // "Fetch Failed!".
                if (IsSyncCancelRequested)
                    throw new SyncException("Sync Cancel Requested");

                if (resultPage.Data != null)
                    problemList.AddRange(resultPage.Data);

                // Update progress state
                if (resultPage.TotalPages <= 1)
                    ProblemPageSummary.CurrentPage += (int)ProblemSingleOperationProgressTotal;
                else
                {
                    // Each page adds a rounded-up share. With a total of 50 and 3 pages, 50/3 =
                    // 16.67 becomes 17, so the three pages add 51. With 0 or 1 pages, the branch
                    // above adds the whole total at once and the loop never runs.
                    pageProgress = (int)Math.Ceiling(ProblemSingleOperationProgressTotal / resultPage.TotalPages);
                    ProblemPageSummary.CurrentPage += pageProgress;
                }
                FetchProgress?.Invoke(this, new SyncEventArgs("Refreshing Problems", SyncEntityTypes.problems, ProblemPageSummary));

                // Requests pages 1 to TotalPages-1 in order, each with the same size, ordering and
                // change-date filter as page 0.
                for (int i = 1; i < resultPage.TotalPages; i++) // skip zero because it was already called to get total pages from results
                {
                    McPageData<UiProblemMini> resultPageMini = await GarveviaApi.Instance.GetMiniProblemsListByPaging(
                        i, _PageSize, _OrderByClause, _LastChangeDate);

                    if (IsSyncCancelRequested)
                        throw new SyncException("Sync Cancel Requested");

                    // This code makes a standard list out of loaded Mini Problems
                    if (resultPageMini.Data != null)
                        problemList.AddRange(resultPageMini.Data);

                    // Update progress state
                    ProblemPageSummary.CurrentPage += pageProgress;
                    FetchProgress?.Invoke(this, new SyncEventArgs("Refreshing Problems", SyncEntityTypes.problems, ProblemPageSummary));
                }

                // Save the loaded Mini Problems into the Realm database.
                var realm = Realm.GetInstance(Configuration.GetRealmConfiguration());

                // This may be null if the work group is not stored locally. It is then used as-is
                // when links are matched and created below.
                WorkGroup workGroup = realm.Find<WorkGroup>(ApplicationState.WorkGroupCode);

                // A single write transaction covers every downloaded page. If an exception is
                // thrown before Commit, disposing the transaction rolls back all the writes.
                using (var transaction = realm.BeginWrite())
                {
                    foreach (var problem in problemList)
                    {
                        // An existing problem with the same code is reused, so its references are
                        // refreshed. Otherwise a new one is built from the downloaded fields.
                        Problem p = realm.Find<Problem>(problem.Code) ?? new Problem(problem, realm);
                        // Folder locations are skipped. Any reference with no matching local
                        // record ends up null.
                        p.Location = realm.All<Locations>().FirstOrDefault(x => x.Code == problem.LocationCode && x.IsFolder == false);
                        p.Priority = realm.Find<Priorities>(problem.PriorityCode);
                        p.ProblemStatuses = realm.Find<ProblemStatuses>(problem.StatusCode);
                        if (!String.IsNullOrEmpty(problem.AssetCode))
                        {
                            Log.Info($"Fetching Mini Problems List By Paging. " +
                                $"PageSize = {_PageSize} " +
                                $"OrderByClause = {_OrderByClause} " +
                                $"LastChangeDate = {_LastChangeDate} ... nlookup asset for {problem.AssetCode}");
                            // When no asset summary exists, the barcode is taken from the full
                            // Asset record if there is one. If neither exists, AssetBarcode is
                            // left as it was.
                            p.AssetSummary = realm.Find<AssetSummary>(problem.AssetCode);
                            if (p.AssetSummary == null)
                            {
                                Asset asset = realm.Find<Asset>(problem.AssetCode);
                                if (asset != null)
                                    p.AssetBarcode = asset.Barcode;
                            }
                        }
                        else
                            Log.Info($"Fetching Mini Problems List By Paging. " +
                                $"PageSize = {_PageSize} " +
                                $"OrderByClause = {_OrderByClause} " +
                                $"LastChangeDate = {_LastChangeDate} ... no asset for record");
                        // update: true makes this an upsert on the primary key, so a re-synced
                        // problem replaces the stored one.
                        realm.Add(p, update: true);

                        // A work-group link is added only if none exists for this code and work
                        // group, so running the sync again does not create duplicates.
                        WorkGroupProblem workGroupProblem = realm.All<WorkGroupProblem>()
                            .FirstOrDefault(w => w.Code == p.Code && w.WorkGroup == workGroup);
                        if (workGroupProblem == null)
                            realm.Add(new WorkGroupProblem(p.Code, p, workGroup), update: true);
                    }
                    transaction.Commit();
                }

                var endTime = DateTime.Now;
                Log.Debug($"SYNC = {endTime - startTime}");

                problemList = null;
                resultPage = null;
            }
            catch (Exception exc)
            {
                // The exception is swallowed after logging. The awaited task still completes
                // normally, and callers learn of failure only through this event.
                FetchFailed?.Invoke(this, exc.Message.ToLower().Contains("cancel") ?
                (new SyncEventArgs($"Fetch Cancelled!", exc, SyncEntityTypes.problems)) :
                (new SyncEventArgs($"Fetch Failed!", exc, SyncEntityTypes.problems)));
                Log.Exception(exc);
            }
            finally
            {
                // Runs after success, failure and cancellation alike, so listeners can always
                // close out the problems sync.
                FetchComplete?.Invoke(this,
                    new SyncEventArgs($"Refreshing Problems Complete", SyncEntityTypes.problems));
            }
        }

        // Problem Summaries with paging data fetched on-demand and stored
        // in the Realm database
        public async Task<PageSummary> FetchProblemSummaryListByQueryPagingAsync(ProblemQuery _Query)
        {
            // Builds one log line. Location, priority and escalation codes are listed only when
            // that filter is non-null.
            StringBuilder sb = new StringBuilder();
            sb.Append($"Fetching Mini Problem Summary List By Paging using Query. " +
                $"Page Number={_Query.PageNo}, " +
                $"PageSize={_Query.PageSize}");
            if (_Query.Locations != null)
            {
                sb.Append($", LocationCodes=");
                foreach (string lc in _Query.Locations)
                    sb.Append($" {lc}");
            }
            if (_Query.Priority != null)
            {
                sb.Append($", PriorityCodes=");
                foreach (string pc in _Query.Priority)
                    sb.Append($" {pc}");
            }
            if (_Query.Escalation != null)
            {
                sb.Append($", EscalationCodes=");
                foreach (string ec in _Query.Escalation)
                    sb.Append($" {ec}");
            }
            sb.Append($", OrderByClause={_Query.OrderByClause}" +
                $", SearchString={_Query.SearchString}" +
                $".");
            Log.Info(sb.ToString());

            var startTime = DateTime.Now;

            try
            {
                // Only the single page named in _Query.PageNo is requested. Paging through results
                // is left to repeated calls.
                McPageData<UiProblemSummaryMini> resultPage = await GarveviaApi.Instance.PostSearchProblemSummary(_Query);

                // Paging counts are copied from the response and reported with
                // SyncEntityTypes.unknown rather than problems.
                PageSummary ps = new PageSummary();
                ps.CurrentPage = resultPage.CurrentPage;
                ps.TotalPages = resultPage.TotalPages;
                ps.TotalRecords = resultPage.TotalRecords;
                FetchProgress?.Invoke(this,
                    new SyncEventArgs("Fetching All Problem Summaries with Query", SyncEntityTypes.unknown, ps));

                var realm = Realm.GetInstance(Configuration.GetRealmConfiguration());

                using (var transaction = realm.BeginWrite())
                {
                    // With no data the transaction still commits, and the page counts are still
                    // returned.
                    if (resultPage.Data != null)
                    {
                        foreach (var problemSummaryMini in resultPage.Data)
                        {
                            // A fresh ProblemSummary is always built. The upsert then overwrites
                            // any stored summary with the same key, and location, priority and
                            // status are re-resolved from local records.
                            ProblemSummary p = new ProblemSummary(problemSummaryMini);
                            p.Location = realm.All<Locations>().FirstOrDefault
                                (x => x.Code == problemSummaryMini.LocationCode && x.IsFolder == false);
                            p.Priority = realm.Find<Priorities>(problemSummaryMini.PriorityCode);
                            p.ProblemStatuses = realm.Find<ProblemStatuses>(problemSummaryMini.StatusCode);
                            realm.Add(p, update: true);
                        }
                    }

                    transaction.Commit();
                }

                var endTime = DateTime.Now;
                Log.Debug($"SYNC Page {_Query.PageNo} = {endTime - startTime}");

                // The caller uses these counts to decide whether to fetch further pages.
                return (ps);

            }
            catch (Exception exc)
            {
                Log.Exception(exc);
                // The exception is rethrown with its stack intact. Unlike the mini-problem fetch,
                // no FetchFailed or FetchComplete event is raised here.
                throw;
            }
        }
    }
}
