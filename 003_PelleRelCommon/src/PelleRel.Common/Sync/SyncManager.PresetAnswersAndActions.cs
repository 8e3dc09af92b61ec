/*
 * Pulls preset answers and problem and work-order actions from the remote API page by page, then
 * writes them into the local Realm database. Each method fetches page 0 first, uses that
 * response's TotalPages to request the remaining pages, and checks IsSyncCancelRequested after
 * every request. It advances a shared page summary and raises FetchProgress after each page so
 * listeners can drive a progress bar. All records are collected in memory before any write, so a
 * cancellation or failed request during fetching leaves the database unchanged. FetchComplete is
 * raised from finally in every case; the preset method reports errors through FetchFailed and
 * swallows them, while the two action methods log and rethrow.
 */
using PelleRel.Common.Diagnostics;
using Realms;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using GalmeVio;
using GalmeVio.UI.Mobile;
using PelleRel.Common.CustomArgs;
using PelleRel.Common.Exceptions;
using PelleRel.Common.Interfaces;
using PelleRel.Common.LocalModel;
using PelleRel.Common.Utils;

namespace PelleRel.Common.Sync
{
    public partial class SyncManager
    {
        #region Fetch New Methods

        /// <summary>
        /// The type argument T picks which page summary, progress budget and entity type the fetch
        /// reports against, and which parent entity the answers are attached to.
        /// </summary>
        public async Task FetchPresetAnswersAsyncLimitedBySemaphore<T>(int _PageSize, string _LastChangeDate, bool _IsUseSQL, bool _IsGlobal) where T : RealmObject, IListPresetAnswers
        {
            Log.Debug($"SyncManager FetchPresetAnswersAsyncLimitedBySemaphore {typeof(T).Name} {(_IsGlobal ? "Global Presets" : "Presets")}");
            // Stays 0 when the server reports a single page, but the paging loop does not run in
            // that case anyway.
            int progressBarDivision = 0;
            // If T's name matches none of the three branches, entity_type stays unknown and the
            // budget stays 0, so progress never moves; the fetch and write still run.
            var entity_type = SyncEntityTypes.unknown;
            var progressSummary = new PageSummary();
            double singleOperationProgressTotal = 0;
            // The match compares the CLR type name with the enum member's name, so the local model
            // class must be named exactly like the enum member.
            if (typeof(T).Name.Equals(G.Entities.AssetInventory.ToString()))
            {
                progressSummary = AssetPageSummary;
                entity_type = SyncEntityTypes.assetpresets;
                singleOperationProgressTotal = AssetSingleOperationProgressTotal;
                // The global flag only changes the reported entity type; global and non-global
                // fetches share the same summary and budget.
                if (_IsGlobal)
                {
                    entity_type = SyncEntityTypes.assetglobalpresets;
                }
            }
            else if (typeof(T).Name.Equals(G.Entities.Problem.ToString()))
            {
                progressSummary = ProblemPageSummary;
                entity_type = SyncEntityTypes.problempresets;
                singleOperationProgressTotal = ProblemSingleOperationProgressTotal;
                if (_IsGlobal)
                {
                    entity_type = SyncEntityTypes.problemglobalpresets;
                }
            }
            else if (typeof(T).Name.Equals(G.Entities.WorkOrder.ToString()))
            {
                progressSummary = WorkOrderPageSummary;
                entity_type = SyncEntityTypes.workorderpresets;
                singleOperationProgressTotal = WorkOrderSingleOperationProgressTotal;
                if (_IsGlobal)
                {
                    entity_type = SyncEntityTypes.workorderglobalpresets;
                }
            }

            Log.Info($"Fetching {typeof(T).Name} Preset Answers. PageSize = {_PageSize} LastChangeDate = {_LastChangeDate} IsUseSQL = {_IsUseSQL} IsGlobal = {_IsGlobal}");
            var stopwatch_total = DateTime.Now;

            // TotalPages is fixed at 100, so CurrentPage acts as a position on a 100-unit bar that
            // several fetches add their budgets to.
            progressSummary.TotalPages = 100;

            try
            {
                var presetAnswersList = new List<UiPresetAnswerMiniData>();
                // Page 0 is requested first because its TotalPages decides how many further
                // requests follow.
                var mcPresetAnswerPageData = await GarveviaApi.Instance.GetPresetAnswers<T>(0, _PageSize, _LastChangeDate, _IsUseSQL, _IsGlobal).ConfigureAwait(false);
                if (IsSyncCancelRequested)
                    throw new SyncException("Sync Cancel Requested");
                // A page whose Data is null adds no records but still counts toward progress.
                if (mcPresetAnswerPageData?.Data != null)
                    presetAnswersList.AddRange(mcPresetAnswerPageData.Data);


                // If Total Pages Is 1, Assume Progress Completed
                if (mcPresetAnswerPageData.TotalPages <= 1)
                {
                    // With a single page, the whole budget for this fetch is added in one step.
                    progressSummary.CurrentPage += (int)singleOperationProgressTotal;
                }
                else
                {
                    // Progress Bar Progress Division
                    progressBarDivision = (int)Math.Ceiling(singleOperationProgressTotal / mcPresetAnswerPageData.TotalPages);
                    // Example: a budget of 25 over 4 pages gives Ceiling(6.25) = 7 per page, so
                    // the four pages add 28 in total. Rounding up can therefore move the bar
                    // slightly past this fetch's budget.
                    progressSummary.CurrentPage += progressBarDivision;
                }


                FetchProgress?.Invoke(this, new SyncEventArgs($"Refreshing {typeof(T).Name} Presets", entity_type, progressSummary));


                // Starts at 1 because page 0 has already been fetched and counted.
                for (int CurrentPageIteration = 1; CurrentPageIteration < mcPresetAnswerPageData.TotalPages; CurrentPageIteration++)
                {
                    var mcPresetAnswerPageDataBuilder = await GarveviaApi.Instance.GetPresetAnswers<T>(CurrentPageIteration, _PageSize, _LastChangeDate, _IsUseSQL, _IsGlobal).ConfigureAwait(false);
                    // Cancellation is checked only after a request returns, so an in-flight
                    // request still completes. The SyncException lands in the catch below, where
                    // its message selects the "Fetch Cancelled!" event.
                    if (IsSyncCancelRequested)
                        throw new SyncException("Sync Cancel Requested");
                    if (mcPresetAnswerPageDataBuilder?.Data != null)
                        presetAnswersList.AddRange(mcPresetAnswerPageDataBuilder.Data);

                    progressSummary.CurrentPage += progressBarDivision;
                    FetchProgress?.Invoke(this, new SyncEventArgs($"Refreshing {typeof(T).Name} Presets", entity_type, progressSummary));
                }

                // The Realm instance is opened only after all network work is done. The whole list
                // is written in one transaction, so either every record commits or none do.
                var realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
                using (var trans = realm.BeginWrite())
                {
                    foreach (var presetAnswer in presetAnswersList)
                    {
                        // A preset answer is identified by Code plus EntityCode plus IsGlobal, all
                        // compared ordinally. This lets the same code exist once as global and
                        // once as non-global for the same entity.
                        var existObject = realm.All<PresetAnswer>().FirstOrDefault(p =>
                            p.Code.Equals(presetAnswer.Code, StringComparison.Ordinal)
                                && p.EntityCode.Equals(presetAnswer.EntityCode, StringComparison.Ordinal)
                                && p.IsGlobal == _IsGlobal);
                        if (existObject != null)
                        {
                            // The compare ignores case, so incoming data that differs only in
                            // letter case does not overwrite the stored value.
                            if (!string.Equals(existObject.Data, presetAnswer.Data, StringComparison.OrdinalIgnoreCase))
                                existObject.Data = presetAnswer.Data;
                        }
                        else
                        {
                            // The parent is looked up by EntityCode as its primary key. When no
                            // parent is found, the answer is still stored but is not linked into
                            // any entity's list.
                            var parent = realm.Find<T>(presetAnswer.EntityCode);
                            var newPresetAnswer = new PresetAnswer(presetAnswer, _IsGlobal);
                            if (parent != null)
                            {
                                if (_IsGlobal)
                                    parent.GlobalPresetAnswers.Add(newPresetAnswer);
                                else
                                    parent.PresetAnswers.Add(newPresetAnswer);
                            }
                            // With update set to true, this upserts by the primary key of
                            // PresetAnswer instead of failing on an existing key.
                            realm.Add(newPresetAnswer, true);
                        }
                    }

                    trans.Commit();
                }

                var stopwatch_total2 = DateTime.Now;
                Log.Debug($"SYNC Page  = {stopwatch_total2 - stopwatch_total}");
                presetAnswersList = null;
                mcPresetAnswerPageData = null;
            }
            catch (Exception e)
            {
                // Cancelled and failed are told apart by searching the lower-cased message for
                // "cancel". The exception is not rethrown, so the returned task completes normally
                // either way.
                FetchFailed?.Invoke(this, e.Message.ToLower().Contains("cancel") ? new SyncEventArgs("Fetch Cancelled!", e, entity_type) : new SyncEventArgs("Fetch Failed!", e, entity_type));
                Log.Exception(e);
            }
            finally
            {
                // Raised on success and on failure alike, so after a failure listeners receive
                // FetchFailed first and then FetchComplete.
                FetchComplete?.Invoke(this, new SyncEventArgs($"Refreshing {typeof(T).Name} Presets Complete", entity_type));
            }
        }

        /// <summary>
        /// Follows the same fetch-all-pages-then-write pattern for problem actions, passing the
        /// ordering clause through to the API.
        /// </summary>
        public async Task FetchProblemActionsListByPagingAsyncLimitedBySemaphore(int _PageSize, string _OrderByClause, string _LastChangeDate)
        {
            Log.Debug($"SyncManager FetchProblemActionsListByPagingAsyncLimitedBySemaphore");

            int progress = 0;
            Log.Info($"Fetching Problem Actions List By Paging. PageSize = {_PageSize} OrderByClause = {_OrderByClause} LastChangeDate = {_LastChangeDate}");
            var stopwatch_total = DateTime.Now;
            // This writes to the same ProblemPageSummary that the problem preset fetch advances,
            // so both fetches move one shared bar.
            ProblemPageSummary.TotalPages = 100;

            try
            {
                var problemActionsList = new List<UiActionsMini>();
                var problemActionsPageData = await GarveviaApi.Instance.GetProblemActionsListByPaging(0, _PageSize, _OrderByClause, _LastChangeDate).ConfigureAwait(false);
                if (IsSyncCancelRequested)
                    throw new SyncException("Sync Cancel Requested");
                if (problemActionsPageData?.Data != null)
                    problemActionsList.AddRange(problemActionsPageData.Data);


                // If Total Pages Is 1, Assume Progress Completed
                if (problemActionsPageData.TotalPages <= 1)
                {
                    // Adds the full problem budget when the server reports at most one page.
                    ProblemPageSummary.CurrentPage += (int)ProblemSingleOperationProgressTotal;
                }
                else
                {
                    // Progress Bar Progress Division
                    progress = (int)Math.Ceiling(ProblemSingleOperationProgressTotal / problemActionsPageData.TotalPages);
                    ProblemPageSummary.CurrentPage += progress;
                }

                FetchProgress?.Invoke(this, new SyncEventArgs("Refreshing Problem Actions", SyncEntityTypes.problemactions, ProblemPageSummary));

                // Reuses the per-page step computed from page 0 for every remaining page.
                for (int CurrentPageIteration = 1; CurrentPageIteration < problemActionsPageData.TotalPages; CurrentPageIteration++)
                {
                    var problemActionsPageDataBuilder = await GarveviaApi.Instance.GetProblemActionsListByPaging(CurrentPageIteration, _PageSize, _OrderByClause, _LastChangeDate).ConfigureAwait(false);
                    if (IsSyncCancelRequested)
                        throw new SyncException("Sync Cancel Requested");
                    if(problemActionsPageDataBuilder?.Data != null)
                        problemActionsList.AddRange(problemActionsPageDataBuilder.Data);

                    ProblemPageSummary.CurrentPage += progress;
                    FetchProgress?.Invoke(this, new SyncEventArgs("Refreshing Problem Actions", SyncEntityTypes.problemactions, ProblemPageSummary));
                }

                var realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
                using (var trans = realm.BeginWrite())
                {
                    foreach (var action in problemActionsList)
                    {
                        // Actions are matched only within their owning problem, found by
                        // EntityCode. The existing actions are copied into a List so they can be
                        // searched by Code.
                        var problem = realm.Find<Problem>(action.EntityCode);
                        var existingActions = new List<ProblemActions>(problem?.Actions ?? Enumerable.Empty<ProblemActions>());
                        var existingProblemAction = existingActions.Find(p => p.Code == action.Code);
                        if (existingProblemAction != null)
                        {
                            // An action with a matching Code is updated in place through its own
                            // update method.
                            existingProblemAction.UpdateProblemAction(action);
                        }
                        else
                        {
                            var newProblemAction = new ProblemActions(action);
                            // A new action is persisted only by being added to its problem's list.
                            // When no problem matches, the action is not added to the realm at
                            // all.
                            problem?.Actions.Add(newProblemAction);
                        }
                    }

                    trans.Commit();
                }

                var stopwatch_total2 = DateTime.Now;
                Log.Debug($"SYNC = {stopwatch_total2 - stopwatch_total}");
                problemActionsList = null;
                problemActionsPageData = null;
            }
            catch (Exception e)
            {
                Log.Exception(e);
                // Unlike the preset fetch, the exception is rethrown so the caller sees the
                // failure; the finally block still raises FetchComplete first.
                throw;
            }
            finally
            {
                FetchComplete?.Invoke(this, new SyncEventArgs("Refreshing Problem Actions Complete", SyncEntityTypes.problemactions));
            }
        }

        /// <summary>
        /// Mirrors the problem-action fetch for work orders, advancing WorkOrderPageSummary and
        /// reporting the workorderactions entity type.
        /// </summary>
        public async Task FetchWorkOrderActionsListByPagingAsyncLimitedBySemaphore(int _PageSize, string _OrderByClause, string _LastChangeDate)
        {
            Log.Debug($"SyncManager FetchWorkOrderActionsListByPagingAsyncLimitedBySemaphore");

            int progress = 0;
            // This shares WorkOrderPageSummary with the work-order preset fetch, so both move one
            // bar.
            WorkOrderPageSummary.TotalPages = 100;

            try
            {
                // Here the log line and the start time sit inside the try, unlike the
                // problem-action method.
                Log.Info($"Fetching Work Order Actions List By Paging. PageSize = {_PageSize} OrderByClause = {_OrderByClause} LastChangeDate = {_LastChangeDate}");
                var stopwatch_total = DateTime.Now;
                var workOrderActionsList = new List<UiActionsMini>();
                var workOrderActionsPageData = await GarveviaApi.Instance.GetWorkOrderActionsListByPaging(0, _PageSize, _OrderByClause, _LastChangeDate).ConfigureAwait(false);
                if (IsSyncCancelRequested)
                    throw new SyncException("Sync Cancel Requested");
                if (workOrderActionsPageData?.Data != null)
                    workOrderActionsList.AddRange(workOrderActionsPageData.Data);


                // If Total Pages Is 1, Assume Progress Completed
                if (workOrderActionsPageData.TotalPages <= 1)
                {
                    WorkOrderPageSummary.CurrentPage += (int)WorkOrderSingleOperationProgressTotal;
                }
                else
                {
                    // Progress Bar Progress Division
                    progress = (int)Math.Ceiling(WorkOrderSingleOperationProgressTotal / workOrderActionsPageData.TotalPages);
                    WorkOrderPageSummary.CurrentPage += progress;
                }

                FetchProgress?.Invoke(this, new SyncEventArgs("Refreshing Work Order Actions", SyncEntityTypes.workorderactions, WorkOrderPageSummary));

                for (int CurrentPageIteration = 1; CurrentPageIteration < workOrderActionsPageData.TotalPages; CurrentPageIteration++)
                {
                    var workOrderActionsPageDataBuilder = await GarveviaApi.Instance.GetWorkOrderActionsListByPaging(CurrentPageIteration, _PageSize, _OrderByClause, _LastChangeDate).ConfigureAwait(false);
                    if (IsSyncCancelRequested)
                        throw new SyncException("Sync Cancel Requested");
                    if(workOrderActionsPageDataBuilder?.Data != null)
                        workOrderActionsList.AddRange(workOrderActionsPageDataBuilder?.Data);
                    WorkOrderPageSummary.CurrentPage += progress;
                    FetchProgress?.Invoke(this, new SyncEventArgs("Refreshing Work Order Actions", SyncEntityTypes.workorderactions, WorkOrderPageSummary));
                }

                var realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
                using (var trans = realm.BeginWrite())
                {
                    foreach (var action in workOrderActionsList)
                    {
                        // The work order is found by the action's EntityCode, and existing actions
                        // are matched by Code within that work order only.
                        var workOrder = realm.Find<WorkOrder>(action.EntityCode);
                        var existingActions = new List<WorkOrderActions>(workOrder?.Actions ?? Enumerable.Empty<WorkOrderActions>());
                        var existingWorkOrderAction = existingActions.Find(p => p.Code == action.Code);
                        if (existingWorkOrderAction != null)
                        {
                            existingWorkOrderAction.UpdateWorkOrderAction(action);
                        }
                        else
                        {
                            var newWorkOrderAction = new WorkOrderActions(action);
                            // When the work order is missing, the new action is not stored,
                            // because it is persisted only through the parent's list.
                            workOrder?.Actions.Add(newWorkOrderAction);
                        }
                    }

                    trans.Commit();
                }

                var stopwatch_total2 = DateTime.Now;
                Log.Debug($"SYNC = {stopwatch_total2 - stopwatch_total}");
                workOrderActionsList = null;
                workOrderActionsPageData = null;
            }
            catch (Exception e)
            {
                Log.Exception(e);
                // Logged and rethrown to the caller; the finally block below still runs first.
                throw;
            }
            finally
            {
                // Signals completion whether the fetch and write succeeded, were cancelled or
                // failed.
                FetchComplete?.Invoke(this, new SyncEventArgs("Refreshing Work Order Actions Complete", SyncEntityTypes.workorderactions));
            }
        }
        #endregion
    }
}
