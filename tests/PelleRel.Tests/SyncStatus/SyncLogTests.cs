/*
 * UI tests of the sync log screen, sharing one `PhoneFixture` through the xUnit collection. Each
 * test opens the sync status screen at the fixture's URL, seeds `EntityUpdate` records through
 * `SyncSteps`, opens the log with its button, and acts on it through the `Phone` helpers.
 * `Dispose` closes the screens after every test. `SendAndFail` builds a failed record whose job
 * still sits unprocessed on the server, for the delete and retry tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using GalmeVio;
using PelleRel.AndroidApp;
using PelleRel.AndroidApp.Activity;
using PelleRel.Common.LocalModel;
using PelleRel.Common.Sync;
using PelleRel.Tests.Start;
using Xunit;

namespace PelleRel.Tests.SyncStatus
{
    /// <summary>
    /// The sync log: the list and its counts, clear, open an item, delete or retry a failed record.
    /// </summary>
    [Collection(PhoneCollection.Name)]
    public class SyncLogTests : IDisposable
    {
        /// <summary>
        /// The fixture is used here only for its `Url`.
        /// </summary>
        private readonly PhoneFixture m_Phone;

        public SyncLogTests(PhoneFixture _Phone)
        {
            m_Phone = _Phone;
        }

        /// <summary>
        /// xUnit builds a new instance for each test and disposes it afterwards, so screens are
        /// closed between tests.
        /// </summary>
        public void Dispose() => SyncSteps.CloseScreens();

        /// <summary>
        /// The list view is looked up again on every read, so after a tap it returns the view
        /// currently shown.
        /// </summary>
        private static RecyclerView List => Phone.View<RecyclerView>(Resource.Id.activity_synclog_detailcontainer);

        private static SyncLogActivity OpenSyncLog()
        {
            SyncSteps.TapButton("View Sync Log");
            // `Assert.IsType` both checks the screen type and returns it cast.
            return Assert.IsType<SyncLogActivity>(Screen.Current);
        }

        private static string Label(int _Id) => Labeller.Get(_Id);

        /// <summary>An update sent to the server and left there unprocessed, that failed on the phone with this error.</summary>
        private static EntityUpdate SendAndFail(string _AssetCode)
        {
            var update = SyncSteps.QueueAssetUpdate(_AssetCode, "Changed offline");
            // With `false` the server is asked to process the job later. The `ServerAnswer` theory
            // shows that this leaves it `Unprocessed`. `.Wait()` blocks until the call returns.
            SyncManager.Instance.SyncEntityUpdateAsync(new List<GalmeVio.UI.Mobile.UiEntityUpdate> { update.ToServerEntityUpdate() }, false).Wait();
            using (var trans = SyncSteps.Db.BeginWrite())
            {
                // The record is then marked `Error` locally, so the log shows it as failed while
                // the server still holds its job.
                update.RequestStatus = RequestStatusEnum.Error;
                update.LastError = "Connection timed out";
                trans.Commit();
            }
            return update;
        }

        [Fact]
        public void List_ShowsTheCounts_AndClearKeepsThePendingAndFailedRecords()
        {
            SyncSteps.OpenSyncStatus(m_Phone.Url);
            foreach (var status in new[] { RequestStatusEnum.Pending, RequestStatusEnum.FailedToSubmit, RequestStatusEnum.Processed, RequestStatusEnum.Error })
                SyncSteps.QueueAssetUpdate("A0001", status.ToString(), status);
            OpenSyncLog();
            // All four records are listed, and the two counters each read one.
            Assert.Equal(4, List.Rows.Count);
            Assert.Equal("1", Phone.View<TextView>(Resource.Id.activity_synclog_syncitemstextview).Text);
            Assert.Equal("1", Phone.View<TextView>(Resource.Id.activity_synclog_synclogitemsfailedtextview).Text);

            Phone.Tap(Resource.Id.activity_synclog_deletesynclogbutton);

            // Clearing leaves two records, whose icons read Failed and Pending. `OrderBy` makes
            // the check independent of row order.
            Assert.Equal(new[] { "Failed", "Pending" }, List.Rows.Select(r => r.FindViewById<TextView>(Resource.Id.sync_status_icon_text).Text).OrderBy(t => t));
            Assert.Equal(2, SyncSteps.Db.All<EntityUpdate>().Count());
        }

        [Theory]
        [InlineData(G.PelleRelAction.UI, typeof(EditActivity))]
        [InlineData(G.PelleRelAction.AssetUnit, typeof(AssetUnitActivity))]
        public void TapARecordWithoutError_OpensItsItem(G.PelleRelAction _Action, Type _Screen)
        {
            SyncSteps.OpenSyncStatus(m_Phone.Url);
            SyncSteps.QueueAssetUpdate("A0001", "Sent", RequestStatusEnum.Processed, _Action);
            OpenSyncLog();

            Phone.Act(() => List.TapRow(0));

            Assert.IsType(_Screen, Screen.Current);
            // The opened screen receives the entity code as the intent extra `EntityCode`.
            Assert.Equal("A0001", Screen.Current.Intent.GetStringExtra("EntityCode"));
        }

        [Theory]
        [InlineData(false, MainMenuLabels.SyncLogDeleteSuccessText)]
        [InlineData(true, MainMenuLabels.SyncLogDeleteErrorText)]
        public void FailedRecord_Delete_DeletesTheServerJob_AndReportsAJobAlreadyGone(bool _AlreadyGone, int _Message)
        {
            SyncSteps.OpenSyncStatus(m_Phone.Url);
            var update = SendAndFail("A0001");
            // When `_AlreadyGone` is set, the job is deleted on the server first, so the phone's
            // delete finds it missing and shows the error text.
            if (_AlreadyGone)
                GarveviaApi.Instance.PostDeleteSingleUserJob(update.ServerJobCode).Wait();
            OpenSyncLog();

            Phone.Act(() => List.TapRow(0));
            Assert.Equal(Label(MainMenuLabels.DoRemoveLogRecordPromptDialogTitle), Screen.CurrentDialog.Title);
            Phone.Answer(DialogButtonType.Positive);

            Assert.Equal(Label(_Message), Screen.Snackbars.Last().Text);
            // In both cases the job is no longer among BOB's pending and error jobs.
            Assert.DoesNotContain(GarveviaApi.Instance.PostProcessMyPendingAndErrorJobs("BOB").Result, j => j.Code == update.ServerJobCode);
        }

        [Theory]
        [InlineData("A0001", RequestStatusEnum.Processed, MainMenuLabels.DoRetryLogRecordPromptDialogSuccessText)]
        [InlineData("A0004", RequestStatusEnum.Error, MainMenuLabels.DoRetryLogRecordPromptDialogError1Text)]
        public void FailedRecord_Retry_TheRecordFollowsTheServersAnswer(string _AssetCode, RequestStatusEnum _Status, int _Message)
        {
            SyncSteps.OpenSyncStatus(m_Phone.Url);
            var update = SendAndFail(_AssetCode);
            OpenSyncLog();

            Phone.Act(() => List.TapRow(0));
            // Answering `Negative` to the first dialog leads on to the retry prompt.
            Phone.Answer(DialogButtonType.Negative);
            Assert.Equal(Label(MainMenuLabels.DoRetryLogRecordPromptDialogTitle), Screen.CurrentDialog.Title);
            Phone.Answer(DialogButtonType.Positive);

            // The server's answer decides the outcome: A0001 comes back `Processed` and A0004
            // `Error`.
            Assert.Equal(_Status, SyncSteps.Db.Find<EntityUpdate>(update.PhoneCode).RequestStatus);
            Assert.Equal(Label(_Message), Screen.Snackbars.Last().Text);
        }

        [Theory]
        [InlineData("A0004", true, RequestStatusEnum.Error)]
        [InlineData("A0001", false, RequestStatusEnum.Unprocessed)]
        public void ServerAnswer_SetsTheRecordsStatus(string _AssetCode, bool _DoNow, RequestStatusEnum _Status)
        {
            SyncSteps.OpenSyncStatus(m_Phone.Url);
            var update = SyncSteps.QueueAssetUpdate(_AssetCode, "Changed offline");

            // One update is sent, so `Single` takes its one answer.
            var answer = SyncManager.Instance.SyncEntityUpdateAsync(new List<GalmeVio.UI.Mobile.UiEntityUpdate> { update.ToServerEntityUpdate() }, _DoNow).Result.Single();

            var record = SyncSteps.Db.Find<EntityUpdate>(update.PhoneCode);
            Assert.Equal(_Status, record.RequestStatus);
            Assert.Equal(answer.Code, record.ServerJobCode);
            // `LastError` is filled exactly when the status is `Error`.
            Assert.Equal(_Status == RequestStatusEnum.Error, !string.IsNullOrEmpty(record.LastError));
        }
    }
}
