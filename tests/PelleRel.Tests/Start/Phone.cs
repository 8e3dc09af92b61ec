using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Garvevia.Server;
using Microsoft.AspNetCore.Builder;
using PelleRel.AndroidApp;
using PelleRel.AndroidApp.Activity;
using PelleRel.Common.Presentation;
using PelleRel.Common.Settings;
using PelleRel.Common.Sync;
using Xunit;

namespace PelleRel.Tests.Start
{
    /// <summary>
    /// The phone the tests play: a device folder of its own and the GarveVia server replacement in-process.
    /// Its tests run alone, as they share the phone's static state.
    /// </summary>
    public sealed class PhoneFixture : IAsyncLifetime
    {
        private string m_PreviousDeviceDir;

        public WebApplication Server { get; private set; }

        /// <summary>The server's address as the user types it in the settings.</summary>
        public string Url { get; private set; }

        public async Task InitializeAsync()
        {
            // Kept so DisposeAsync can put back whatever device folder was set before.
            m_PreviousDeviceDir = Environment.GetEnvironmentVariable("PELLEREL_DEVICE_DIR");
            // A fresh device folder for each fixture, so no data carries over from earlier runs.
            Environment.SetEnvironmentVariable("PELLEREL_DEVICE_DIR", Path.Combine(Path.GetTempPath(), "pellerel-phone-" + Guid.NewGuid().ToString("N")));
            // Port 0 lets the OS choose a free port. The real address is read back from Urls.
            Server = await GarveviaServer.StartAsync("http://127.0.0.1:0");
            // The trailing slash matches the address as the user types it.
            Url = Server.Urls.First() + "/";
        }

        public async Task DisposeAsync()
        {
            await Server.DisposeAsync();
            Environment.SetEnvironmentVariable("PELLEREL_DEVICE_DIR", m_PreviousDeviceDir);
        }
    }

    /// <summary>
    /// No parallel runs, because the tests in this collection share the phone's static state.
    /// </summary>
    [CollectionDefinition(Name, DisableParallelization = true)]
    public class PhoneCollection : ICollectionFixture<PhoneFixture>
    {
        public const string Name = "Phone";
    }

    /// <summary>What the user does on the phone; every action runs on the UI thread and the phone then runs until idle.</summary>
    public static class Phone
    {
        /// <summary>Starts the app on a phone whose data is cleared, set to the given server (null: the app's default).</summary>
        public static Activity Start(string _ServerUrl)
        {
            // Stopped first, so an auto sync cannot start while the data is being cleared.
            AutoSyncManager.Instance.StopTimer();
            // The screens left open close as on the phone (pause, stop, destroy), so none stays subscribed to the app's static events.
            UiThread.Invoke(() => { foreach (var activity in Screen.Activities.Reverse()) activity.Finish(); });
            // The screens must finish closing before the screen list is reset.
            Idle.Wait();
            Screen.Reset();
            SettingsPresenter.ClearData();
            SyncManager.Instance.IsSyncBusy = false;
            if (_ServerUrl != null) AppSettings.Instance.Host = _ServerUrl;
            // Cleared after the host is set, so the previous test's API instance is not carried
            // over.
            GarveviaApi.Instance = null;
            Screen.StartLauncher(typeof(MainActivity).Assembly);
            Idle.Wait();
            return Screen.Current;
        }

        /// <summary>
        /// An open dialog is searched first because it covers the screen. The result is null if the
        /// view is missing or of another type.
        /// </summary>
        public static T View<T>(int _Id) where T : View =>
            (Screen.CurrentDialog?.FindViewById<View>(_Id) ?? Screen.Current.FindViewById(_Id)) as T;

        public static void Act(Action _Action)
        {
            UiThread.Invoke(_Action);
            Idle.Wait();
        }

        /// <summary>
        /// Fails unless the view handled the tap.
        /// </summary>
        public static void Tap(int _Id) => Act(() => Assert.True(View<View>(_Id).Tap()));

        public static void Type(int _Id, string _Text) => Act(() => View<TextView>(_Id).Type(_Text));

        public static void Menu(int _ItemId)
        {
            Screen.ChooseMenuItem(_ItemId);
            Idle.Wait();
        }

        public static void Answer(DialogButtonType _Button) => Act(() => ((AlertDialog)Screen.CurrentDialog).Press(_Button));

        public static void LogIn(string _User, string _Password)
        {
            Type(Resource.Id.username, _User);
            Type(Resource.Id.password, _Password);
            Tap(Resource.Id.signin_button);
        }

        /// <summary>The captions of the main menu's buttons.</summary>
        public static string[] MenuButtons() =>
            Screen.Current.Window.DecorView.Descendants().Where(v => v.Id == Resource.Id.menubutton).Select(Screen.TextOf).ToArray();
    }
}
