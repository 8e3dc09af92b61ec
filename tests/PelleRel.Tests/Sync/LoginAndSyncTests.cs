/*
 * Tests login and the main sync paths of `SyncManager` against a test server reached through
 * `SyncServerTestBase`. Each test logs in first, then drives the shared `SyncManager.Instance` and
 * checks what ended up in `Db` or on the server. Tests that wait on sync events attach handlers to
 * the singleton's `FetchComplete` or `FetchFailed`, await a condition, and detach the handlers in
 * `finally`. `QueueUpdate` stores a `Pending` `EntityUpdate` the way the edit screen does, and the
 * upload, offline and create tests start from it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GalmeVio.UI.Mobile;
using PelleRel.Common;
using PelleRel.Common.CustomArgs;
using PelleRel.Common.LocalModel;
using PelleRel.Common.Sync;
using Xunit;

namespace PelleRel.Tests.Sync
{
    public class LoginAndSyncTests : SyncServerTestBase
    {
        [Fact]
        public async Task Login_WithRightPassword_StoresUserSecurityAndLabels()
        {
            // The label table is initialised before login, and the check on key 30088 below
            // expects the text that the login stored there.
            MainMenuLabels.InitialiseTable(Db);

            Assert.True(await LoginAsync());

            Assert.True(ApplicationState.IsAuthenticated);
            Assert.Equal("WG1", ApplicationState.WorkGroupCode);
            Assert.False(string.IsNullOrEmpty(ApplicationState.Token));
            // Stored credentials are checked twice: once as the user's flag and once through
            // `UserCredentials.Fetch`.
            Assert.True(Db.Find<User>("BOB").StoredCrentials);
            Assert.Equal("bob123", UserCredentials.Fetch("BOB").Password);
            Assert.Equal("More Text", Db.All<MainMenuLabels>().First(l => l.GarveviaFieldKey == "30088").Label);
            // The login leaves `IsLoginSync` set, and the bulk fetch test below expects
            // `BulkLoginFetch` to clear it.
            Assert.True(SyncManager.Instance.IsLoginSync);
        }

        [Fact]
        public async Task BulkLoginFetch_FillsTreesAndCoreData()
        {
            await LoginAsync();
            SyncEventArgs complete = null;
            // Only the `loginfetch` event is recorded, because other `FetchComplete` events can
            // arrive during the same fetch.
            SyncEventHandler onComplete = (s, e) => { if (e.GetEntity() == SyncEntityTypes.loginfetch) complete = e; };
            SyncManager.Instance.FetchComplete += onComplete;
            try
            {
                await SyncManager.Instance.BulkLoginFetch();
                // The fetch counts as finished only when the `loginfetch` event has been seen and
                // all four tree and core flags are set.
                await WaitUntil(() => complete != null && SyncManager.Instance.IsLocationsComplete && SyncManager.Instance.IsPeopleComplete
                                      && SyncManager.Instance.IsCostCentresComplete && SyncManager.Instance.IsProductsComplete);
            }
            finally
            {
                // Detached in `finally` because `SyncManager.Instance` is shared, so a handler
                // left attached would keep catching events in later tests.
                SyncManager.Instance.FetchComplete -= onComplete;
            }

            Assert.True(SyncManager.Instance.IsCoreDataFetched);
            Assert.False(SyncManager.Instance.IsLoginSync);
            Assert.NotNull(Db.Find<StandardList>("CONDITION"));
            Assert.NotNull(Db.Find<WorkOrderStandardActions>("SL01"));
            var statuses = Db.All<ProblemStatuses>().ToList();
            // `List.Sort` with no comparer uses the type's own ordering. The expected OPEN,
            // INPROG, C is not alphabetical, so the order comes from that comparison and not from
            // the code text.
            statuses.Sort();
            Assert.Equal(new[] { "OPEN", "INPROG", "C" }, statuses.Select(s => s.Code));
            // Folder rows are excluded so the match is the location L002 itself.
            var office = Db.All<Locations>().First(l => l.Code == "L002" && !l.IsFolder);
            Assert.Equal("LF11", office.Parent.Code);
            Assert.Equal("LF1", office.Parent.Parent.Code);
            // The hierarchy key joins the codes from the root down to the item with '-': LROOT,
            // LF1, LF11, then L002.
            Assert.Equal("LROOT-LF1-LF11-L002", office.HierarchyKey);
            Assert.Contains(Db.All<Locations>().First(l => l.Code == "LROOT").SelectableChildren, c => c.Code == "LF1");
            Assert.Contains(Db.Find<WorkGroup>("WG1").WorkGroupLocations.ToList(), w => w.Code == "L001");
            // Year 1 is the default `DateTime`, so any other year means the tree sync date was
            // written.
            Assert.NotEqual(1, SyncManager.Instance.GetLastTreeSyncDate().Year);
        }

        [Fact]
        public async Task BulkLoginFetch_ReportsCompleteOnlyOnceTheTreesAreStored()
        {
            await LoginAsync();
            // The handler reports whether the trees were in `Db` at the moment the event fired.
            // `TrySetResult` lets a repeated `loginfetch` event pass without throwing.
            var stored = new TaskCompletionSource<bool>();
            SyncEventHandler onComplete = (s, e) =>
            {
                if (e.GetEntity() == SyncEntityTypes.loginfetch)
                    stored.TrySetResult(Db.All<Locations>().ToList().Any(l => l.Code == "L002" && l.HierarchyKey == "LROOT-LF1-LF11-L002"));
            };
            SyncManager.Instance.FetchComplete += onComplete;
            try
            {
                await SyncManager.Instance.BulkLoginFetch();

                // `WaitAsync` throws a `TimeoutException` after 30 seconds, so a missing event
                // fails the test rather than hanging it.
                Assert.True(await stored.Task.WaitAsync(TimeSpan.FromSeconds(30)));
            }
            finally
            {
                SyncManager.Instance.FetchComplete -= onComplete;
            }
        }

        [Fact]
        public async Task BulkOfflineFetch_DownloadsEveryPartWithoutAFailedCall()
        {
            await LoginAsync();
            int completed = 0;
            var failures = new List<string>();
            // `Interlocked` and the `lock` guard the counter and the list in case events arrive on
            // different threads.
            SyncEventHandler onComplete = (s, e) => Interlocked.Increment(ref completed);
            SyncEventHandler onFailed = (s, e) => { lock (failures) failures.Add(e.GetMessage() + " " + e.GetException()?.ToString()); };
            SyncManager.Instance.FetchComplete += onComplete;
            SyncManager.Instance.FetchFailed += onFailed;
            try
            {
                await SyncManager.Instance.BulkOfflineFetch();
                // asset, problem, work order and stock operations, the asset units and the fetch itself, as the sync status screen counts them
                int expected = SyncManager.Instance.c_AssetOperations + SyncManager.Instance.c_ProblemOperations
                               + SyncManager.Instance.c_WorkOrderOperations + SyncManager.Instance.c_StockOperations + 2;
                // The wait is for at least the expected count, so extra completion events do not
                // stall it.
                await WaitUntil(() => completed >= expected);
            }
            finally
            {
                SyncManager.Instance.FetchComplete -= onComplete;
                SyncManager.Instance.FetchFailed -= onFailed;
            }

            // The message joins every failure message and exception, one per line, so a failed run
            // shows them all.
            Assert.True(failures.Count == 0, string.Join("\n", failures));
            var problem = Db.Find<Problem>("HE0001");
            Assert.Contains(problem.PresetAnswers, a => a.Code == "PQ1" && a.Data == "Ground");
            Assert.Contains(problem.Actions, a => a.Code == "HA0001");
            Assert.Contains(Db.Find<WorkOrder>("WO0001").Actions, a => a.Code == "WA0001");
            Assert.Equal("Issued for field work.", Db.Find<Asset>("A0001").MoreText);
            Assert.NotNull(Db.Find<HcBarcodeItem>("A0001"));
            // Same year-1 default check as above, here for the date of the offline
            // deleted-entities sync.
            Assert.NotEqual(1, SyncManager.Instance.GetLastDeletedEntitiesOfflineSyncDate().Year);
        }

        [Fact]
        public async Task PagedFetch_StillRuns_AfterAsManyFailedRequestsAsItRunsAtOnce()
        {
            await LoginAsync();
            string token = ApplicationState.Token;
            // With an expired token each paged call throws. The loop throws `ConcurrencyLevel`
            // times, as many calls as run at once. After the real token is restored, the next call
            // must still answer within 30 seconds.
            ApplicationState.Token = "expired";
            for (int i = 0; i < Common.Settings.AppSettings.ConcurrencyLevel; i++)
                await Assert.ThrowsAnyAsync<Exception>(() => GarveviaApi.Instance.GetMiniAssetsListByPaging(0, 10, "Code", ""));
            ApplicationState.Token = token;

            var page = await GarveviaApi.Instance.GetMiniAssetsListByPaging(0, 10, "Code", "").WaitAsync(TimeSpan.FromSeconds(30));

            Assert.NotEmpty(page.Data);
        }

        [Fact]
        public async Task SyncEntityUpdateAsync_SendsTheEditAndStoresItsStatus()
        {
            await LoginAsync();
            var update = QueueUpdate("A0001", new Dictionary<string, string> { { "Description", "Laptop Dell 14 (spare)" } });

            // `true` asks the server to process the job now. With that, the status comes back as
            // "A" and the stored record is `Processed`.
            var status = await SyncManager.Instance.SyncEntityUpdateAsync(update.ToServerEntityUpdate(), true);

            Assert.Equal("A", status.JobStatusCode);
            var stored = Db.Find<EntityUpdate>(update.PhoneCode);
            Assert.Equal(RequestStatusEnum.Processed, stored.RequestStatus);
            Assert.False(string.IsNullOrEmpty(stored.ServerJobCode));
            // Reading the asset back from the server shows that the edit reached it.
            Assert.Equal("Laptop Dell 14 (spare)", (await SyncManager.Instance.FetchMiniAsset("A0001")).Description);
        }

        [Fact]
        public async Task OfflineUpdate_QueuesTheEditUntilGoOnlineUploadsIt()
        {
            await LoginAsync();
            await SyncManager.Instance.FetchMiniAsset("A0001");
            // While offline, `OfflineUpdate` applies the change locally and leaves one record
            // pending.
            ApplicationState.IsOnline = false;

            var update = QueueUpdate("A0001", new Dictionary<string, string> { { "SerialNumber", "SN-OFFLINE" } });
            var asset = SyncManager.Instance.OfflineUpdate<Asset>(update.ToServerEntityUpdate());

            Assert.Equal("SN-OFFLINE", asset.SerialNumber);
            Assert.Equal(1, SyncManager.Instance.GetTotalPendingSyncRecordCount());

            // Going online uploads the pending record, which brings the pending count back to
            // zero.
            await SyncManager.Instance.GoOnlineSyncLimitedBySemaphore();

            Assert.Equal(0, SyncManager.Instance.GetTotalPendingSyncRecordCount());
            Assert.Equal(RequestStatusEnum.Processed, Db.Find<EntityUpdate>(update.PhoneCode).RequestStatus);
            // The app is set back online before reading the asset from the server.
            ApplicationState.IsOnline = true;
            Assert.Equal("SN-OFFLINE", (await SyncManager.Instance.FetchMiniAsset("A0001")).SerialNumber);
        }

        [Fact]
        public async Task OfflineCreate_KeepsTheNewAssetUnderItsPhoneCodeUntilTheServerGivesItsCode()
        {
            await LoginAsync();
            ApplicationState.IsOnline = false;
            // A create has no entity code yet, so the asset is keyed by its phone code until
            // upload.
            var update = QueueUpdate(null, new Dictionary<string, string> { { "Barcode", "BC9001" }, { "SerialNumber", "SN-NEW" } }, GalmeVio.G.PelleRelAction.create);

            SyncManager.Instance.OfflineCreate<Asset, WorkGroupAsset>(update.ToServerEntityUpdate());

            Assert.Equal("BC9001", Db.Find<Asset>(update.PhoneCode).Barcode);
            Assert.Contains(Db.Find<WorkGroup>("WG1").WorkGroupAssets.ToList(), w => w.Code == update.PhoneCode);

            await SyncManager.Instance.GoOnlineSyncLimitedBySemaphore();

            var sent = Db.Find<EntityUpdate>(update.PhoneCode);
            Assert.Equal(RequestStatusEnum.Processed, sent.RequestStatus);
            Assert.False(string.IsNullOrEmpty(sent.EntityCode));
            // After upload, nothing is left under the phone code, and the asset is found under the
            // code the server returned.
            Assert.Null(Db.Find<Asset>(update.PhoneCode));
            Assert.Equal("SN-NEW", Db.Find<Asset>(sent.EntityCode).SerialNumber);
        }

        [Fact]
        public async Task SaveEntity_StoresTheTreeItemTheEditScreenCreatedOnline()
        {
            await LoginAsync();
            // The `ACI` action on a `Location` creates a tree item under folder LF2.
            var update = QueueUpdate(null, new Dictionary<string, string> { { "Description", "Store Room" }, { "FolderCode", "LF2" } },
                GalmeVio.G.PelleRelAction.ACI, GalmeVio.G.Entities.Location);

            var status = await SyncManager.Instance.SyncEntityUpdateAsync(update.ToServerEntityUpdate(), true);
            // `SaveEntity` writes inside a transaction that the caller opens and commits.
            using (var trans = Db.BeginWrite())
            {
                SyncManager.Instance.SaveEntity(status, Db);
                trans.Commit();
            }

            Assert.Contains(Db.Find<WorkGroup>("WG1").WorkGroupLocations.ToList(), w => w.Code == status.EntityCode && w.Locations.Description == "Store Room");
        }

        /// <summary>Queues an update the way the edit screen does (an asset unless told otherwise).</summary>
        private static EntityUpdate QueueUpdate(string _AssetCode, Dictionary<string, string> _Items, GalmeVio.G.PelleRelAction _Action = GalmeVio.G.PelleRelAction.edit,
            GalmeVio.G.Entities _EntityType = GalmeVio.G.Entities.Asset)
        {
            // `PhoneCode` is the tick count of now, and the tests later look the record up by it
            // with `Db.Find`.
            var now = DateTimeOffset.UtcNow;
            var update = new EntityUpdate(new UiEntityUpdate
            {
                EntityType = _EntityType.ToString(),
                EntityCode = _AssetCode,
                PhoneCode = now.Ticks.ToString(),
                User = ApplicationState.UserID,
                ActualDateTime = now.ToString(),
                Items = _Items,
                PellerelAction = _Action.ToString()
            }) { RequestStatus = RequestStatusEnum.Pending };
            // The record is committed in its own transaction before any sync call reads it.
            using (var trans = Db.BeginWrite())
            {
                Db.Add(update);
                trans.Commit();
            }
            return update;
        }
    }
}
