/*
 * SyncSteps holds the phone steps shared by the sync screens' tests: opening the sync status
 * screen as BOB, closing leftover screens, tapping a status button by the start of its caption,
 * and writing a queued EntityUpdate straight into the local Realm. SyncStatusTests run in their
 * own collection without parallel runs and exercise the sync status screen. Going offline
 * downloads every data set, going online uploads queued updates and reports server errors, and
 * cancel stops a download. Export zips pending updates and files, clearing data asks first, and
 * the offline auto-sync interval has a three-minute minimum.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using BRARENEX.MobileBase.Media;
using GalmeVio;
using ICSharpCode.SharpZipLib.Zip;
using Newtonsoft.Json;
using PelleRel.AndroidApp;
using PelleRel.AndroidApp.Activity;
using PelleRel.Common;
using PelleRel.Common.CustomArgs;
using PelleRel.Common.LocalModel;
using PelleRel.Common.Settings;
using PelleRel.Common.Sync;
using PelleRel.Tests.Start;
using Realms;
using Xunit;
using Configuration = PelleRel.Common.LocalModel.Configuration;

namespace PelleRel.Tests.SyncStatus
{
    /// <summary>What the sync screens' tests do on the phone.</summary>
    internal static class SyncSteps
    {
        /// <summary>
        /// Opens an instance on the app's own Realm configuration, so tests read and write the same
        /// database as the screens.
        /// </summary>
        public static Realm Db => Realm.GetInstance(Configuration.GetRealmConfiguration());

        /// <summary>Logs BOB in and opens the sync status from the main menu.</summary>
        public static SyncStatusActivity OpenSyncStatus(string _Url)
        {
            Phone.Start(_Url);
            Phone.LogIn("BOB", "bob123");
            Phone.Menu(Resource.Id.action_sync_status);
            return Assert.IsType<SyncStatusActivity>(Screen.Current);
        }

        /// <summary>Closes the screens left open, so that their presenters stop listening to the sync.</summary>
        public static void CloseScreens()
        {
            // Reversed so the most recently opened screen finishes first.
            foreach (var activity in Screen.Activities.Reverse())
                Phone.Act(activity.Finish);
        }

        /// <summary>The sync status button with this caption (the captions carry counts, so they are matched by their start).</summary>
        public static void TapButton(string _Caption) =>
            Phone.Act(() => Screen.Current.Window.DecorView.Descendants().First(v => v.Id == Resource.Id.menubutton && Screen.TextOf(v).StartsWith(_Caption)).Tap());

        /// <summary>Queues an update of an asset's description, as the edit screen does while the user works offline.</summary>
        public static EntityUpdate QueueAssetUpdate(string _AssetCode, string _Description, RequestStatusEnum _Status = RequestStatusEnum.Pending,
            G.PelleRelAction _Action = G.PelleRelAction.UI, Dictionary<string, string> _Items = null)
        {
            // PhoneCode is the UTC tick count as text and is the key that later Find calls use.
            // Without _Items the payload holds only the description, for example
            // {"Description":"Changed offline"}; with _Items, _Description is ignored.
            var update = new EntityUpdate
            {
                PhoneCode = DateTimeOffset.UtcNow.Ticks.ToString(), User = "BOB", Entity = G.Entities.Asset, EntityCode = _AssetCode,
                PellerelAction = _Action, ActualDateTime = DateTimeOffset.Now, RequestStatus = _Status,
                PayLoad = JsonConvert.SerializeObject(_Items ?? new Dictionary<string, string> { { "Description", _Description } })
            };
            // Added in a write transaction, because Realm only stores objects added inside one.
            using (var trans = Db.BeginWrite())
            {
                Db.Add(update);
                trans.Commit();
            }
            return update;
        }
    }

    /// <summary>
    /// The sync status screen: go offline, go online, cancel, export, clear data and the auto-sync interval.
    /// </summary>
    /// <summary>These tests count and change the server's jobs and assets: they get a server of their own.</summary>
    [CollectionDefinition(Name, DisableParallelization = true)]
    public class SyncStatusCollection : ICollectionFixture<PhoneFixture>
    {
        public const string Name = "SyncStatus";
    }

    /// <summary>
    /// Uses the SyncStatus collection and its fixture, not the shared phone collection.
    /// </summary>
    [Collection(SyncStatusCollection.Name)]
    public class SyncStatusTests : IDisposable
    {
        private readonly PhoneFixture m_Phone;

        public SyncStatusTests(PhoneFixture _Phone)
        {
            m_Phone = _Phone;
        }

        private static Realm Db => SyncSteps.Db;

        public void Dispose() => SyncSteps.CloseScreens();

        [Fact]
        public void GoOffline_DownloadsEveryDataSet_AndTheAppWorksOffline()
        {
            SyncSteps.OpenSyncStatus(m_Phone.Url);

            SyncSteps.TapButton("Go Offline");

            Assert.False(ApplicationState.IsOnline);
            Assert.False(Db.Find<User>("BOB").IsOnline);
            Assert.Contains("Go Online", Phone.MenuButtons());
            // Once the download has finished, the dialog's cancel button reads Done.
            Assert.Equal("Done", Phone.View<Button>(Resource.Id.dialog_cancelbutton).Text);
            // Every one of the four data-set progress bars must have moved past zero.
            Assert.All(new[] { Resource.Id.syncstatus_asset_progress, Resource.Id.syncstatus_problem_progress, Resource.Id.syncstatus_workorder_progress,
                               Resource.Id.syncstatus_stock_progress }, id => Assert.True(Phone.View<ProgressBar>(id).Progress > 0));
            Assert.Equal("Laptop Dell 14", Db.Find<Asset>("A0001").Description);
            Assert.Equal(3, Db.All<Problem>().Count());
            Assert.Equal(2, Db.All<WorkOrder>().Count());
            Assert.NotEmpty(Db.All<Stock>());
            Assert.NotEmpty(Db.All<StockItem>());
            Assert.NotEmpty(Db.All<Tasks>());
            Assert.NotEmpty(Db.All<AssetUnit>());
            Assert.NotEmpty(Db.All<HcBarcodeItem>());
            Assert.NotNull(Phone.View<EditText>(Resource.Id.text_input)); // the auto-sync interval, offline only
        }

        [Theory]
        [InlineData("A0001", false)]
        [InlineData("A0004", true)]
        public void GoOnline_UploadsTheQueuedUpdates_ThenDownloads_AndCountsTheServerErrors(string _AssetCode, bool _Fails)
        {
            SyncSteps.OpenSyncStatus(m_Phone.Url);
            SyncSteps.TapButton("Go Offline");
            // Closes the finished offline dialog through its Done button before the update is
            // queued.
            Phone.Act(() => Phone.View<Button>(Resource.Id.dialog_cancelbutton).Tap());
            var update = SyncSteps.QueueAssetUpdate(_AssetCode, "Changed offline");

            SyncSteps.TapButton("Go Online");

            Assert.True(ApplicationState.IsOnline);
            // A0004 is refused by the server, so its record ends as Error and a snackbar reports
            // the count. A0001 is Processed, and the download that follows brings its new
            // description back.
            Assert.Equal(_Fails ? RequestStatusEnum.Error : RequestStatusEnum.Processed, Db.Find<EntityUpdate>(update.PhoneCode).RequestStatus);
            if (_Fails)
                Assert.Equal("There are 1 Create/Update errors on the server pending further action. Contact Support!", Screen.Snackbars.Last().Text);
            else
                Assert.Equal("Changed offline", Db.Find<Asset>("A0001").Description);
        }

        [Fact]
        public void Cancel_StopsTheRunningSync_AndTheAppStaysOnline()
        {
            var status = SyncSteps.OpenSyncStatus(m_Phone.Url);
            // Taps cancel as soon as the fetch starts. The handler is removed in finally so that
            // syncs in later tests are not cancelled.
            SyncEventHandler cancel = (_Sender, _E) => Phone.View<Button>(Resource.Id.dialog_cancelbutton).Tap();
            SyncManager.Instance.FetchStarted += cancel;
            try
            {
                SyncSteps.TapButton("Go Offline");
            }
            finally
            {
                SyncManager.Instance.FetchStarted -= cancel;
            }

            // After a cancel the app stays online, still offers Go Offline and leaves no dialog
            // open.
            Assert.True(ApplicationState.IsOnline);
            Assert.True(SyncManager.Instance.IsSyncCancelRequested);
            Assert.Contains("Go Offline", Phone.MenuButtons());
            Assert.Null(Screen.CurrentDialog);
        }

        [Fact]
        public void Export_SharesAnArchiveOfThePendingUpdatesAndFiles()
        {
            SyncSteps.OpenSyncStatus(m_Phone.Url);
            // With nothing queued, Export Data is disabled.
            Assert.False(Screen.Current.Window.DecorView.Descendants().First(v => Screen.TextOf(v) == "Export Data").Enabled);
            // A small file in the app data folder, referenced by an UploadFile update so that the
            // export includes it under Files/.
            string photo = Path.Combine(MediaHelper.GetAppDataPath(), "photo.jpg");
            File.WriteAllText(photo, "jpeg");
            var update = SyncSteps.QueueAssetUpdate("A0001", "Changed offline");
            SyncSteps.QueueAssetUpdate("A0001", null, _Action: G.PelleRelAction.UploadFile,
                _Items: new Dictionary<string, string> { { "FileName", "photo.jpg" }, { "FilePath", photo } });
            // Leaving and reopening builds the screen again with the two queued updates, so Export
            // Data is enabled.
            Screen.Back();
            Phone.Menu(Resource.Id.action_sync_status);

            SyncSteps.TapButton("Export Data");

            // The exported archive is the file in the last share request.
            string archive = Xamarin.Essentials.Share.Requests.Last().File.FullPath;
            Assert.EndsWith(".micatx", archive);
            using var zip = new ZipFile(archive) { Password = "EXPORT_ZIP_PASSWORD_PLACEHOLDER" };
            var entries = zip.Cast<ZipEntry>().Where(e => e.IsFile).ToList();
            Assert.Contains(entries, e => e.Name.EndsWith("Files/photo.jpg"));
            // Exactly one entry name contains EntityUpdates_. Its text must hold the queued
            // update's phone code and new description.
            string updates = new StreamReader(zip.GetInputStream(entries.Single(e => e.Name.Contains("EntityUpdates_")))).ReadToEnd();
            Assert.Contains(update.PhoneCode, updates);
            Assert.Contains("Changed offline", updates);
        }

        [Theory]
        [InlineData(true, "Data has been successfully cleared")]
        [InlineData(false, "No Changes Made!")]
        public void ClearData_AsksFirst(bool _Yes, string _Message)
        {
            SyncSteps.OpenSyncStatus(m_Phone.Url);

            SyncSteps.TapButton("Clear Database");
            Assert.Equal("Confirm delete", Screen.CurrentDialog.Title);
            Phone.Answer(_Yes ? DialogButtonType.Positive : DialogButtonType.Negative);

            Assert.Equal(_Message, Screen.Snackbars.Last().Text);
            // Confirming removes every user; declining keeps them.
            Assert.Equal(!_Yes, Db.All<User>().Any());
        }

        /// <summary>
        /// Two minutes is refused with a Requirement dialog and the setting stays 0. Three minutes
        /// is stored and no dialog appears.
        /// </summary>
        [Theory]
        [InlineData("2", 0, "Requirement")]
        [InlineData("3", 3, null)]
        public void AutoSyncInterval_IsAtLeastThreeMinutes(string _Minutes, int _Expected, string _DialogTitle)
        {
            SyncSteps.OpenSyncStatus(m_Phone.Url);
            SyncSteps.TapButton("Go Offline");
            Phone.Act(() => Phone.View<Button>(Resource.Id.dialog_cancelbutton).Tap());

            Phone.Act(() =>
            {
                var minutes = Phone.View<EditText>(Resource.Id.text_input);
                minutes.Type(_Minutes);
                // Losing focus is what makes the screen check and store the typed value.
                minutes.ClearFocus();
            });

            Assert.Equal(_DialogTitle, Screen.CurrentDialog?.Title);
            Assert.Equal(_Expected, AppSettings.Instance.AutoSyncInterval);
            // Stops the timer that a valid interval started, so it does not fire during later
            // tests.
            AutoSyncManager.Instance.StopTimer();
        }
    }
}
