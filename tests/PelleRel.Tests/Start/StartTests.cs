/*
 * Drives the app's first screens through the Phone helpers against the in-process server of
 * PhoneFixture: the server URL and other settings, log in and its field errors, the main menu's
 * buttons and sync bar, log out and the auto sync timer. Each test begins with Phone.Start, which
 * clears the phone's data, stops auto sync, resets the sync busy flag and points the app at the
 * given server, so no test depends on the one before. Some tests start a server of their own, to
 * choose its build number or to stop it midway. Assertions read AppSettings, SyncManager and the
 * Realm database as well as the screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Preferences;
using Android.Widget;
using BRARENEX.MobileBase;
using Garvevia.Server;
using PelleRel.AndroidApp;
using PelleRel.AndroidApp.Activity;
using PelleRel.Common.LocalModel;
using PelleRel.Common.Presentation;
using PelleRel.Common.Settings;
using PelleRel.Common.Sync;
using Realms;
using Xunit;

namespace PelleRel.Tests.Start
{
    /// <summary>
    /// The start of the app on the phone: settings, log in, the main menu and its sync bar, log out, auto sync.
    /// </summary>
    [Collection(PhoneCollection.Name)]
    public class StartTests
    {
        /// <summary>
        /// Shared by every test in the Phone collection; its Url is the address these tests type
        /// into, or start, the phone with.
        /// </summary>
        private readonly PhoneFixture m_Phone;

        public StartTests(PhoneFixture _Phone)
        {
            m_Phone = _Phone;
        }

        /// <summary>
        /// Resolves a MainMenuLabels key to its caption through Labeller, the form in which button
        /// captions, sync bar titles and toasts are compared.
        /// </summary>
        private static string Label(int _Id) => Labeller.Get<MainMenuLabels>(_Id);

        /// <summary>
        /// The settings screen opens from a different menu item before log in (settings_option)
        /// than after it (action_settings); Assert.IsType both checks and returns the activity.
        /// </summary>
        private static SettingsActivity OpenSettings(int _MenuItem)
        {
            Phone.Menu(_MenuItem);
            return Assert.IsType<SettingsActivity>(Screen.Current);
        }

        /// <summary>The user taps the server URL, types the address and presses OK.</summary>
        private static void EnterServerUrl(SettingsActivity _Settings, string _Url)
        {
            // The "host" preference holds the value the tests then read back as
            // AppSettings.Instance.Host; tapping it opens its edit dialog, and the positive button
            // submits what was typed into its EditText.
            var host = (EditTextPreference)_Settings.FindPreference("host");
            Phone.Act(() => host.Tap());
            Phone.Act(() => host.EditText.Type(_Url));
            Phone.Answer(DialogButtonType.Positive);
        }

        /// <summary>The user goes offline on the sync status screen and comes back to the main menu.</summary>
        private static void GoOffline()
        {
            // The "Go Offline" entry is found by its text among the list's rows, so the order of
            // rows on the sync status screen doesn't matter.
            Phone.Menu(Resource.Id.action_sync_status);
            var buttons = Phone.View<AndroidX.RecyclerView.Widget.RecyclerView>(Resource.Id.recycler_view);
            Phone.Act(() => buttons.TapRow(buttons.Rows.ToList().FindIndex(r => Screen.TextOf(r) == "Go Offline")));
            // Tapping Go Offline leaves a dialog open; its cancel button closes it before going
            // back to the main menu.
            Phone.Tap(Resource.Id.dialog_cancelbutton);
            Screen.Back();
            Idle.Wait();
            Assert.IsType<MainActivity>(Screen.Current);
        }

        /// <summary>
        /// Binding to port 0 lets the system pick a free loopback port, and stopping the listener
        /// releases it, so the returned URL names a port nothing listens on and the settings'
        /// connection test can't reach a server.
        /// </summary>
        private static string UrlWithNoServer()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return $"http://127.0.0.1:{port}/";
        }

        [Fact]
        public void Settings_ServerUrl_PassesTheConnectionTest_AndOtherSettingsStay()
        {
            // Passing null keeps the app's default server, so the fixture URL typed below is a
            // change of host. Choice 2 of the scanner listener dialog is expected to store
            // "scannerListener_zebra", and the check at the end shows that saving the URL leaves
            // it as it is.
            Phone.Start(null);
            var settings = OpenSettings(Resource.Id.settings_option);
            Phone.Act(() => settings.FindPreference("scanner_listener").Tap());
            Phone.Act(() => ((AlertDialog)Screen.CurrentDialog).Choose(2));

            // Changing the server asks "Confirm delete" first; the host is stored only after the
            // positive answer.
            EnterServerUrl(settings, m_Phone.Url);
            Assert.Equal("Confirm delete", Screen.CurrentDialog.Title);
            Phone.Answer(DialogButtonType.Positive);

            Assert.Equal(m_Phone.Url, AppSettings.Instance.Host);
            Assert.Equal("Valid server address", settings.FindPreference("host").Summary);
            Assert.Equal("scannerListener_zebra", AppSettings.Instance.ScannerListener);
        }

        [Theory]
        [InlineData("ftp://server/")]
        [InlineData(null)]
        public void Settings_BadServerUrl_IsRefused_AndTheOldOneKept(string _Url)
        {
            Phone.Start(m_Phone.Url);
            var settings = OpenSettings(Resource.Id.settings_option);

            EnterServerUrl(settings, _Url ?? UrlWithNoServer());
            if (_Url == null)
            {
                Assert.Equal(SettingsPresenter.c_CertificationPromptTitle, Screen.CurrentDialog.Title);
                Phone.Answer(DialogButtonType.Negative);
            }

            Assert.Equal(m_Phone.Url, AppSettings.Instance.Host);
            Assert.Equal(Label(MainMenuLabels.Keys.mlurl_progress_302), Screen.Toasts.Last().Text);
            Assert.Null(Screen.CurrentDialog);
        }

        [Fact]
        public void Settings_WhileLoggedIn_HideTheServerUrl_AndClearDataAndLogs()
        {
            // Once logged in, the settings screen has no host preference at all, so FindPreference
            // returns null.
            Phone.Start(m_Phone.Url);
            Phone.LogIn("BOB", "bob123");
            var settings = OpenSettings(Resource.Id.action_settings);
            Assert.Null(settings.FindPreference("host"));

            Phone.Act(() => settings.FindPreference("clear_log_data_button").Tap());
            Phone.Answer(DialogButtonType.Positive);
            Assert.Equal("Logs have been successfully cleared", Screen.Toasts.Last().Text);

            // Clear data, confirmed, empties the Realm User table; going back then lands on
            // LoginActivity rather than the main menu.
            Phone.Act(() => settings.FindPreference("clear_data_button").Tap());
            Phone.Answer(DialogButtonType.Positive);
            Assert.Equal("Data has been successfully cleared", Screen.Toasts.Last().Text);
            Assert.Empty(Realm.GetInstance(Configuration.GetRealmConfiguration()).All<User>());

            Screen.Back();
            Idle.Wait();
            Assert.IsType<LoginActivity>(Screen.Current);
        }

        /// <summary>
        /// Each row leaves one of the two fields empty and names the field that must carry the
        /// error; the phone stays on LoginActivity.
        /// </summary>
        [Theory]
        [InlineData("", "bob123", Resource.Id.username)]
        [InlineData("BOB", "", Resource.Id.password)]
        public void LogIn_EmptyUserIdOrPassword_ShowsTheFieldError(string _User, string _Password, int _Field)
        {
            Phone.Start(m_Phone.Url);
            Phone.LogIn(_User, _Password);

            Assert.IsType<LoginActivity>(Screen.Current);
            Assert.False(string.IsNullOrEmpty(Phone.View<TextView>(_Field).Error));
        }

        [Fact]
        public void LogIn_WrongPassword_ShowsTheServersMessage()
        {
            Phone.Start(m_Phone.Url);
            Phone.LogIn("BOB", "wrong");

            Assert.IsType<LoginActivity>(Screen.Current);
            // The text is compared with Contains, as the message view may hold more than the
            // server's sentence.
            Assert.Contains("Invalid user name or password", Phone.View<TextView>(Resource.Id.message).Text);
        }

        /// <summary>
        /// The TextChanged handler is attached to the first activity's sync bar before logging in,
        /// so every title set during the login download is recorded, not just the last one. The bar
        /// must pass through Syncing and end on LastSyncSuccess, with UpToDate below it.
        /// </summary>
        [Fact]
        public void LogIn_ReturnsToTheMainMenu_WhoseSyncBarRunsThroughTheLoginDownload()
        {
            Phone.Start(m_Phone.Url);
            var titles = new List<string>();
            Phone.Act(() => Screen.Activities[0].FindViewById<TextView>(Resource.Id.sync_bar_title).TextChanged += (_Sender, _E) => titles.Add(((TextView)_Sender).Text));

            Phone.LogIn("BOB", "bob123");

            Assert.IsType<MainActivity>(Screen.Current);
            Assert.Contains(Label(MainMenuLabels.SyncFrame_Syncing), titles);
            Assert.Equal(Label(MainMenuLabels.SyncFrame_LastSyncSuccess), titles.Last());
            Assert.Equal(Label(MainMenuLabels.SyncFrame_UpToDate), Phone.View<TextView>(Resource.Id.sync_bar_subtitle).Text);
        }

        /// <summary>
        /// Buttons follow the user and the server's build: Units shows only for BOB on build 919 or
        /// later, Stock Transfer for anyone on 922 or later. Traced through the rows: BOB on 921
        /// has Units but no Stock Transfer, BOB on 918 has neither, and ANN on 925 has Stock
        /// Transfer but no Units.
        /// </summary>
        [Theory]
        [InlineData("BOB", "bob123", "925", 7)]
        [InlineData("BOB", "bob123", "921", 5)]
        [InlineData("BOB", "bob123", "918", 4)]
        [InlineData("ANN", "ann123", "925", 3)]
        public async Task MainMenu_ShowsTheButtonsTheRightsAndTheServerBuildAllow(string _User, string _Password, string _Build, int _Buttons)
        {
            // A server of its own started with the given build number; await using stops it when
            // the test ends, and the fixture's server is left untouched.
            await using var server = await GarveviaServer.StartAsync("http://127.0.0.1:0", null, "--SoftwareBuildNumber", _Build);
            Phone.Start(server.Urls.First() + "/");
            Phone.LogIn(_User, _Password);

            string[] buttons = Phone.MenuButtons();
            Assert.Equal(_Buttons, buttons.Length);
            Assert.Equal(int.Parse(_Build) >= 919 && _User == "BOB", buttons.Contains(Label(MainMenuLabels.MainMenuTitle_Units)));
            Assert.Equal(int.Parse(_Build) >= 922, buttons.Contains(Label(MainMenuLabels.MainMenuTitle_StockTransfer)));
        }

        [Fact]
        public async Task LogIn_Again_WithTheServerStopped_GoesThroughTheCachedCredentials()
        {
            // A separate server, so stopping it here doesn't affect the other tests. BOB logs in
            // online first, goes offline and logs out; with the server gone, the wrong password is
            // still refused and the right one accepted, so the check runs against credentials
            // stored at the first log in.
            var server = await GarveviaServer.StartAsync("http://127.0.0.1:0");
            Phone.Start(server.Urls.First() + "/");
            Phone.LogIn("BOB", "bob123");
            GoOffline();
            Phone.Menu(Resource.Id.action_logout);
            await server.DisposeAsync();

            Phone.LogIn("BOB", "wrong");
            Assert.IsType<LoginActivity>(Screen.Current);
            Phone.LogIn("BOB", "bob123");
            Assert.IsType<MainActivity>(Screen.Current);
        }

        /// <summary>
        /// Rows: not busy logs out at once; busy and No stays on MainActivity; busy and Yes logs
        /// out. IsSyncBusy is set directly, and the next Phone.Start sets it back to false.
        /// </summary>
        [Theory]
        [InlineData(false, false)]
        [InlineData(true, false)]
        [InlineData(true, true)]
        public void LogOut_AsksFirstWhenASyncRuns(bool _SyncBusy, bool _Yes)
        {
            Phone.Start(m_Phone.Url);
            Phone.LogIn("BOB", "bob123");
            SyncManager.Instance.IsSyncBusy = _SyncBusy;

            Phone.Menu(Resource.Id.action_logout);
            if (_SyncBusy)
            {
                Assert.Contains("Sync in Progress", ((AlertDialog)Screen.CurrentDialog).Message);
                Phone.Answer(_Yes ? DialogButtonType.Positive : DialogButtonType.Negative);
            }

            Assert.Equal(_SyncBusy && !_Yes ? typeof(MainActivity) : typeof(LoginActivity), Screen.Current.GetType());
        }

        /// <summary>
        /// The interval is set to 5 and the user goes offline; the last offline sync date is taken
        /// as the baseline, and IsTimeToSync must still be false right away.
        /// </summary>
        [Fact]
        public void AutoSync_RunsOnItsInterval_WhileTheUserWorksOffline()
        {
            Phone.Start(m_Phone.Url);
            Phone.LogIn("BOB", "bob123");
            AppSettings.Instance.AutoSyncInterval = 5;
            GoOffline();
            DateTimeOffset before = SyncManager.Instance.GetLastDeletedEntitiesOfflineSyncDate();
            Assert.False(AutoSyncManager.Instance.IsTimeToSync);

            // Shortening the "AutoSync" session's period to one second makes the timer fire
            // quickly. The loop runs the phone until the date passes the baseline, giving up after
            // 60 seconds, so the assertion below, not the loop, decides the result. The timer is
            // stopped before asserting.
            new Scheduler().FindSession("AutoSync").Period = TimeSpan.FromSeconds(1);
            DateTime deadline = DateTime.UtcNow.AddSeconds(60);
            while (SyncManager.Instance.GetLastDeletedEntitiesOfflineSyncDate() <= before && DateTime.UtcNow < deadline)
                Idle.Wait();
            AutoSyncManager.Instance.StopTimer();

            Assert.True(SyncManager.Instance.GetLastDeletedEntitiesOfflineSyncDate() > before);
        }
    }
}
