/*
 * Drives the asset audit screen on the phone against the fixture's server and checks what the
 * server, the local Realm database and the screen show afterwards. Each audit test starts with
 * OpenAudit, which logs BOB in, goes offline when asked, writes the user's AuditProperties record
 * and only then taps the audit menu button, so the screen opens with that location. Enter, List
 * and Views find views in the current activity's view tree, and AuditedTodayAt asks the server
 * through GarveviaApi. Dispose backs out of any open audit screen and resets the scanner listener
 * and unaudited period, so the next test starts from the defaults. The collection definition gives
 * these tests one shared PhoneFixture and turns off parallel runs for it.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using PelleRel.AndroidApp;
using PelleRel.AndroidApp.Activity;
using PelleRel.Common;
using PelleRel.Common.LocalModel;
using PelleRel.Common.Presentation;
using PelleRel.Common.Settings;
using PelleRel.Common.Sync;
using PelleRel.Tests.Start;
using Realms;
using Xunit;

namespace PelleRel.Tests.Audit
{
    /// <summary>
    /// The asset audit by barcode: the server's asset gets the audit properties, barcodes of locations set them,
    /// barcodes outside the user's domain or unknown answer as the app says; offline the audit is queued.
    /// </summary>
    /// <summary>These tests count and change the server's jobs and assets: they get a server of their own.</summary>
    [CollectionDefinition(Name, DisableParallelization = true)]
    public class AuditCollection : ICollectionFixture<PhoneFixture>
    {
        /// <summary>
        /// The string links the CollectionDefinition to the [Collection] attribute on the test
        /// class, so both must keep the same value.
        /// </summary>
        public const string Name = "Audit";
    }

    [Collection(AuditCollection.Name)]
    public class AssetAuditTests : IDisposable
    {
        /// <summary>
        /// Only the fixture's Url is used, passed to Phone.Start in every test.
        /// </summary>
        private readonly PhoneFixture m_Phone;

        public AssetAuditTests(PhoneFixture _Phone)
        {
            m_Phone = _Phone;
        }

        /// <summary>The user leaves the audit screen (it stops listening to the audit properties); the settings a test changes go back to their defaults.</summary>
        public void Dispose()
        {
            // LeaveAudit does nothing when no audit screen is open, so a test that never opens
            // one, such as the audited count test, still disposes cleanly.
            LeaveAudit();
            AppSettings.Instance.ScannerListener = AppSettings.c_ScannerListener_None;
            AppSettings.Instance.UnauditedPeriod = AppSettings.c_DefaultSettingUnauditedPeriod;
        }

        /// <summary>
        /// Each use opens a Realm instance with the app's own configuration, so the tests read and
        /// write the same data the app uses.
        /// </summary>
        private static Realm Db => Realm.GetInstance(Configuration.GetRealmConfiguration());

        /// <summary>BOB logs in (and goes offline when asked), audits at this location (none: the assets keep theirs) and opens the audit screen.</summary>
        internal static AssetAuditActivity OpenAudit(string _Url, string _LocationCode, bool _Offline = false)
        {
            Phone.Start(_Url);
            Phone.LogIn("BOB", "bob123");
            if (_Offline)
            {
                // The bulk fetch runs on a thread-pool task and is waited on, and Idle.Wait
                // follows, all before the app is marked offline, so the local database holds the
                // data the offline tests scan.
                Task.Run(() => SyncManager.Instance.BulkOfflineFetch()).Wait();
                Idle.Wait();
                ApplicationState.IsOnline = false;
            }
            var realm = Db;
            using (var transaction = realm.BeginWrite())
            {
                // The record is keyed by the user id (the tests find it with that id), and Add
                // with update true replaces any earlier one. OpenAudit(url, "L003") stores
                // LocationCode "L003" with ApplyLocation true, while a null location stores
                // ApplyLocation false.
                realm.Add(new AuditProperties(ApplicationState.UserID) { LocationCode = _LocationCode, ApplyLocation = _LocationCode != null }, true);
                transaction.Commit();
            }
            // All main menu buttons share the menubutton id, so the audit button is picked by its
            // caption as the Labeller gives it.
            string audit = Labeller.Get<MainMenuLabels>(MainMenuLabels.MainMenuTitle_AuditRounds);
            Phone.Act(() => Views(Resource.Id.menubutton).First(v => Screen.TextOf(v) == audit).Tap());
            // The test fails here unless the tap made the audit activity the current screen.
            return Assert.IsType<AssetAuditActivity>(Screen.Current);
        }

        internal static void LeaveAudit()
        {
            // Only an audit activity that is not already finishing is backed out of, so a second
            // call after the screen has closed changes nothing.
            if (Screen.Activities.OfType<AssetAuditActivity>().FirstOrDefault(a => !a.IsFinishing) is AssetAuditActivity audit)
                Phone.Act(() => audit.OnBackPressed());
        }

        /// <summary>
        /// Searches the whole view tree of the current activity and returns every view with this
        /// id, for callers that then pick one by its text.
        /// </summary>
        private static View[] Views(int _Id) => Screen.Current.Window.DecorView.Descendants().Where(v => v.Id == _Id).ToArray();

        /// <summary>The user types the barcode and presses Done.</summary>
        internal static void Enter(string _Barcode)
        {
            Phone.Type(Resource.Id.manualBarcodeEditText, _Barcode);
            // Calling OnEditorAction with Done submits the typed barcode as the keyboard's Done
            // key would.
            Phone.Act(() => Phone.View<EditText>(Resource.Id.manualBarcodeEditText).OnEditorAction(ImeAction.Done));
        }

        /// <summary>
        /// The first RecyclerView found in the view tree is taken to be the audit list.
        /// </summary>
        private static RecyclerView List => Screen.Current.Window.DecorView.Descendants().OfType<RecyclerView>().First();

        /// <summary>Whether the server's asset with this barcode was audited today (at this location when given).</summary>
        internal static bool AuditedTodayAt(string _Barcode, string _Location)
        {
            // The asset is read from the server, not the local database; the call is blocked on
            // through Result.
            var asset = Task.Run(() => GarveviaApi.Instance.GetMiniAssetByBarcode(_Barcode)).Result;
            // A null location skips the location check. The server's LastAuditDate is compared as
            // text with today's local date in yyyy-MM-dd form.
            return (_Location == null || asset.LocationCode == _Location) && asset.LastAuditDate == DateTime.Now.ToString("yyyy-MM-dd");
        }

        [Fact]
        public void Barcode_Online_AuditsTheServersAsset_AndTheListAndCountShowIt()
        {
            OpenAudit(m_Phone.Url, "L003");

            // The barcode is fed as a camera detection, and Feed must return true for the test to
            // go on.
            Phone.Act(() => Assert.True(Android.Gms.Vision.CameraSource.Feed("BC0005")));

            Assert.True(AuditedTodayAt("BC0005", "L003"));
            Assert.Contains("BC0005", Screen.TextOf(List.Rows[0]));
            // Only checks that the count text moved off its zero wording, not which number it
            // shows.
            Assert.NotEqual("Number of audited assets - 0", Phone.View<TextView>(Resource.Id.auditedCountTextView).Text);
        }

        [Fact]
        public void Barcode_OfALocationOfTheWorkGroup_ScannedBecomesTheAuditLocation()
        {
            // With this listener selected the scan broadcast below reaches the app; Dispose sets
            // it back to none.
            AppSettings.Instance.ScannerListener = "scannerListener_honeywell";
            OpenAudit(m_Phone.Url, "L003");

            // The scanned location barcode "LOC001" is expected to set location code "L001", and
            // the snackbar names that location.
            Phone.Act(() => Application.Context.SendBroadcast(new Intent("hc.mobile.pellerel.SCAN").PutExtra("data", "LOC001")));

            Assert.Equal("L001", Db.Find<AuditProperties>(ApplicationState.UserID).LocationCode);
            Assert.Equal("'Reception' set as Location property.", Screen.Snackbars.Last().Text);
        }

        [Fact]
        public void Properties_WithoutTheLocationRight_TheStoredLocationIsNotApplied()
        {
            OpenAudit(m_Phone.Url, "L003");

            // The location right is withdrawn after the screen is open, just before the fields are
            // built.
            ApplicationState.UserSecurity.IsAllowedLocations = false;
            try
            {
                // The first field is expected to be the location field, which the next assertion
                // checks by its FieldId.
                var location = (BRARENEX.MobileBase.PresentationFields.BasePresentationField)PropertyPresentationFields.GetFields()[0];

                Assert.Equal("LocationCode", location.FieldId);
                Assert.False(location.Checked);
            }
            finally
            {
                PropertyPresentationFields.ClearFields();   // as a log out does: the next user's fields start again
            }
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void Barcode_OutsideTheUsersDomain_IsRefused(bool _Offline)
        {
            // Both runs scan BC0004: online the server's "outside your work group" wording is
            // expected, offline the local "not in your domain" wording.
            OpenAudit(m_Phone.Url, "L003", _Offline);

            Enter("BC0004");

            var dialog = Assert.IsType<AlertDialog>(Screen.CurrentDialog);
            Assert.Equal("Error", dialog.Title);
            Assert.Contains(_Offline ? "not in your domain" : "outside your work group", dialog.Message);
        }

        [Fact]
        public void Barcode_Unknown_OffersToCreate_AndOpensTheEditScreenWithIt()
        {
            OpenAudit(m_Phone.Url, "L003");

            Enter("NEW-0001");
            // The expected wording is matched exactly as the dialog writes it.
            Assert.Contains("'NEW-0001' does not exists", Screen.TextOf(Screen.CurrentDialog.FindViewById<View>(Resource.Id.dialog_subtitle)));
            // The first option is the one that creates the asset and opens the edit screen with
            // the barcode.
            Phone.Tap(Resource.Id.dialog_option1);

            var edit = Assert.IsType<EditActivity>(Screen.Current);
            Assert.Equal("Asset", edit.Intent.GetStringExtra("EntityType"));
            Assert.Equal("NEW-0001", edit.Intent.GetStringExtra("EntityBarcode"));
        }

        [Fact]
        public void Barcode_Offline_QueuesTheAudit_AndChangesTheLocalAsset()
        {
            // Offline with location L001, so the audit must move BC0006 to L001 in the local
            // database.
            OpenAudit(m_Phone.Url, "L001", _Offline: true);

            Enter("BC0006");

            var asset = Db.All<Asset>().Single(a => a.Barcode == "BC0006");
            Assert.Equal("L001", asset.LocationCode);
            // The local audit date must lie within the last minute, that is, set by this scan.
            Assert.True(asset.LastAuditDate > DateTimeOffset.Now.AddMinutes(-1));
            // Exactly one queued update for the asset must exist, still pending, with LocationCode
            // L001 in its JSON payload.
            var update = Db.All<EntityUpdate>().Single(u => u.EntityCode == asset.Code);
            Assert.Equal(RequestStatusEnum.Pending, update.RequestStatus);
            Assert.Contains("\"LocationCode\":\"L001\"", update.PayLoad);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ListRow_LongPress_AuditsOnlyWhenManualAuditIsAllowed(bool _Allowed)
        {
            // No audit location here, so the long press audits the asset without moving it.
            OpenAudit(m_Phone.Url, null);
            // The manual audit right is set after the screen opens and before the long press, for
            // both values of the theory.
            ApplicationState.UserSecurity.IsManualAuditAllowed = _Allowed;
            // The barcode of the second row is read before the long press so the server can be
            // asked about that asset.
            string barcode = Screen.TextOf(List.Rows[1].FindViewById(Resource.Id.barcode_Text));

            Phone.Act(() => List.LongTapRow(1));

            if (_Allowed) Assert.True(AuditedTodayAt(barcode, null));
            else Assert.Contains(Screen.Snackbars, s => s.Text == "Manual audit not allowed.");
        }

        [Fact]
        public void ListRow_Tap_OpensTheAsset()
        {
            OpenAudit(m_Phone.Url, null);
            // The first row's barcode is used to find the asset's code in the local database.
            string barcode = Screen.TextOf(List.Rows[0].FindViewById(Resource.Id.barcode_Text));

            Phone.Act(() => List.TapRow(0));

            var edit = Assert.IsType<EditActivity>(Screen.Current);
            Assert.Equal(Db.All<Asset>().Single(a => a.Barcode == barcode).Code, edit.Intent.GetStringExtra("EntityCode"));
        }

        [Fact]
        public void FilterPanel_FiltersTheListByTheLocationPicked()
        {
            OpenAudit(m_Phone.Url, null);
            // Opens the filter panel from the action bar menu.
            Phone.Menu(Resource.Id.actionFilter);

            Phone.Act(() => Views(Resource.Id.button_pick).First(v => Screen.TextOf(v) == "Location").Tap());
            // The location tree is walked from root to leaf, one node tapped at a time, before the
            // selection is confirmed and the filter applied.
            foreach (string node in new[] { "Head Office", "Level 1", "Office 101" })
                Phone.Act(() => Views(Resource.Id.node_text_line).First(v => Screen.TextOf(v) == node).Tap());
            Phone.Tap(Resource.Id.button_select);
            Phone.Tap(Resource.Id.ApplyButton);

            // The descriptions are sorted so the assertion does not depend on the list's own
            // order.
            Assert.Equal(new[] { "Desk Phone", "Laptop Dell 14" }, List.Rows.Select(r => Screen.TextOf(r.FindViewById(Resource.Id.description_text))).OrderBy(d => d));
        }

        [Theory]
        [InlineData(60, 2)]      // audited 10 and 50 minutes ago
        [InlineData(30, 1)]
        [InlineData(5, 0)]
        public void AuditedCount_CountsTheAuditsOfTheUnauditedPeriod(int _PeriodMinutes, int _Expected)
        {
            Phone.Start(m_Phone.Url);
            Phone.LogIn("BOB", "bob123");
            // The period is set before the count is asked for; Dispose restores the default.
            AppSettings.Instance.UnauditedPeriod = _PeriodMinutes;
            // The presenter is built with a null view, and only GetAuditedCount is called on it.
            var presenter = new AssetAuditPresenter(null);
            var realm = Db;
            using (var transaction = realm.BeginWrite())
            {
                // Three summaries audited 10, 50 and 1440 minutes ago: a 60 minute period counts
                // 2, 30 counts only the 10 minute one, and 5 counts none.
                foreach (int minutesAgo in new[] { 10, 50, 24 * 60 })
                    realm.Add(new AssetSummary { Code = "A" + minutesAgo, LastAuditDate = DateTimeOffset.Now.AddMinutes(-minutesAgo) });
                transaction.Commit();
            }

            Assert.Equal(_Expected, presenter.GetAuditedCount());
        }
    }
}
