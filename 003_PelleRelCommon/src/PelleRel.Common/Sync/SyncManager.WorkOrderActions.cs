/*
 * Downloads every page of work order actions changed since a given date and merges them into the
 * locally stored work orders. Page 0 is fetched first to learn the page count, and the remaining
 * pages are fetched one at a time. After each page the code checks for a cancel request and raises
 * FetchProgress with the shared WorkOrderPageSummary. Only after all pages are collected does one
 * Realm write transaction apply them. FetchComplete is raised whether the fetch succeeds, fails or
 * is cancelled.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PelleRel.Common.Diagnostics;
using Math = System.Math;
using PelleRel.Common.CustomArgs;
using Newtonsoft.Json;
using PelleRel.Common.Rest;
using GalmeVio.UI.Mobile;
using PelleRel.Common.Exceptions;
using PelleRel.Common.LocalModel;
using Realms;
using PelleRel.Common.Settings;
using GalmeVio.Model;
using Microsoft.AppCenter.Analytics;
using static PelleRel.Common.Json.JsonManager;
using PelleRel.Common.Json;
using PelleRel.Common.Storage;
using PelleRel.Common.Helper;
using System.Security.Cryptography;
using MediaFile = Plugin.Media.Abstractions.MediaFile;

namespace PelleRel.Common.Sync
{
	public partial class SyncManager
	{
		private async Task FetchWorkOrderActionsListByPagingAsyncLimitedBySemaphore(int _PageSize, string _OrderByClause, string _LastChangeDate)
        {
			try
			{
                Log.Debug("SyncManager FetchWorkOrderActionsListByPagingAsyncLimitedBySemaphore");
                int perPageProgress = 0;
				Log.Info(String.Format("Fetching Work Orders Actions List By Paging. PageSize = {0} OrderByClause = {1} LastChangeDate = {2}", _PageSize, _OrderByClause, _LastChangeDate));
                DateTime start = DateTime.Now;
                
				// TotalPages is fixed at 100, so CurrentPage accumulates progress units here
				// rather than real page numbers.
				WorkOrderPageSummary.TotalPages = 100;
                List<UiActionsMini> actions = new List<UiActionsMini>();
                McPageData<UiActionsMini> data = await GarveviaApi.Instance.GetWorkOrderActionsListByPaging(0, _PageSize, _OrderByClause, _LastChangeDate);
				if (IsSyncCancelRequested)
                {
                    throw new SyncException("Sync Cancel Requested");
                }
                if (data.Data != null)
                    actions.AddRange(data.Data);
                // A single page adds this operation's whole progress share at once. Otherwise the
                // share is spread over the pages: a share of 30 over 3 pages adds 10 per page.
                if (data.TotalPages <= 1)
				    WorkOrderPageSummary.CurrentPage += (int)WorkOrderSingleOperationProgressTotal;
				else
				{
                    perPageProgress = (int)Math.Ceiling(WorkOrderSingleOperationProgressTotal / data.TotalPages);
				    WorkOrderPageSummary.CurrentPage += perPageProgress;
				}
                FetchProgress?.Invoke(this, new SyncEventArgs("Refreshing Work Orders Actions", SyncEntityTypes.workorderactions, WorkOrderPageSummary));
                
				// Starts at 1 because page 0 was already fetched above to read TotalPages.
				for (int i = 1; i < data.TotalPages; i++)
				{
                    McPageData<UiActionsMini> d = await GarveviaApi.Instance.GetWorkOrderActionsListByPaging(i, _PageSize, _OrderByClause, _LastChangeDate);
                    if (IsSyncCancelRequested)
                    {
                        throw new SyncException("Sync Cancel Requested");
                    }
                    if (d.Data != null)
                        actions.AddRange(d.Data);
					WorkOrderPageSummary.CurrentPage += perPageProgress;
                    FetchProgress?.Invoke(this, new SyncEventArgs("Refreshing Work Orders Actions", SyncEntityTypes.workorderactions, WorkOrderPageSummary));
                }
                var realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
				// All merges happen in one transaction, so a failure before Commit leaves the
				// local work orders unchanged.
				using (var transaction = realm.BeginWrite())
				{
					foreach (var action in actions)
					{
                        WorkOrder workOrder = realm.Find<WorkOrder>(action.EntityCode);
						// Actions whose EntityCode matches no local work order are skipped.
						if (workOrder == null)
							continue;
						// This is a shallow list copy, so a match is the same object the work
						// order holds, and updating it changes the stored action.
						List<WorkOrderActions> actionsCopy = new List<WorkOrderActions>(workOrder.Actions);
						WorkOrderActions actionCopy = actionsCopy.Find(p => p.Code == action.Code);
						if (actionCopy != null)
						{
							actionCopy.UpdateWorkOrderAction(action);
						}
						else
						{
							// An action whose Code is not already on the work order is appended as
							// a new entry.
							WorkOrderActions wa = new WorkOrderActions(action);
							workOrder?.Actions.Add(wa);
						}
					}
					transaction.Commit();
				}
                DateTime end = DateTime.Now;
                Log.Debug($"SYNC = {end - start}");
                actions = null;
                data = null;
			}
			catch (Exception ex)
			{
				Log.Exception(ex);
				// Cancellation also ends up here as a SyncException and is logged before being
				// rethrown.
				throw;
			}
			finally
			{
				// This completion event carries no page summary.
				FetchComplete?.Invoke(this, new SyncEventArgs("Refreshing Work Orders Actions Complete", SyncEntityTypes.workorderactions));
			}
		}
	}
}
