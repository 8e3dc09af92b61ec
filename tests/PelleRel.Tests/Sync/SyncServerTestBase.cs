/*
 * Gives sync tests an xUnit async lifetime. Before each test it points the device directory
 * environment variable at a new temporary folder, starts a GarveVia server on a port the operating
 * system picks, aims the app's Host setting at that server and resets the static application and
 * sync-manager state. After the test it stops the server and restores the variable. Subclasses log
 * in through LoginAsync and poll background work with WaitUntil.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Garvevia.Server;
using Microsoft.AspNetCore.Builder;
using PelleRel.Common;
using PelleRel.Common.LocalModel;
using PelleRel.Common.Settings;
using PelleRel.Common.Sync;
using Realms;
using Xunit;

namespace PelleRel.Tests.Sync
{
    /// <summary>
    /// Each test gets a fresh GarveVia server on a free loopback port, an empty device database
    /// and the app pointed at the server through its own Host setting.
    /// </summary>
    public abstract class SyncServerTestBase : IAsyncLifetime
    {
        private string m_PreviousDeviceDir;

        protected WebApplication Server { get; private set; }

        protected static Realm Db => Realm.GetInstance(Configuration.GetRealmConfiguration());

        public async Task InitializeAsync()
        {
            // Kept so DisposeAsync can put the variable back; if it was unset this is null, and
            // setting null removes the variable again.
            m_PreviousDeviceDir = Environment.GetEnvironmentVariable("PELLEREL_DEVICE_DIR");
            Environment.SetEnvironmentVariable("PELLEREL_DEVICE_DIR", Path.Combine(Path.GetTempPath(), "pellerel-sync-" + Guid.NewGuid().ToString("N")));
            // Port 0 lets the operating system choose a free port, so the real address is read
            // back from Server.Urls.
            Server = await GarveviaServer.StartAsync("http://127.0.0.1:0");
            AppSettings.Instance.Host = Server.Urls.First() + "/";
            // Cleared so that an API instance built for an earlier test's server is not reused.
            GarveviaApi.Instance = null;

            // These flags are static and shared by all tests, so each test starts logged out,
            // online, outside disconnected mode and with no work group.
            ApplicationState.IsAuthenticated = false;
            ApplicationState.IsOnline = true;
            ApplicationState.IsDisconnectedState = false;
            ApplicationState.WorkGroupCode = null;
            SyncManager.Instance.SetTreeFlags(false);
            SyncManager.Instance.IsSyncBusy = false;
            SyncManager.Instance.IsSyncCancelRequested = false;
        }

        public async Task DisposeAsync()
        {
            await Server.DisposeAsync();
            Environment.SetEnvironmentVariable("PELLEREL_DEVICE_DIR", m_PreviousDeviceDir);
        }

        protected static Task<bool> LoginAsync(string _Password = "bob123") => new LoginManager().Login("BOB", _Password);

        /// <summary>Waits for background sync work that the code starts without awaiting it.</summary>
        protected static async Task WaitUntil(Func<bool> _Condition)
        {
            // Checks up to 300 times, 100 ms apart, which is about 30 seconds. The final assert
            // checks again, so a condition that became true during the last delay still passes.
            for (int i = 0; i < 300 && !_Condition(); i++)
                await Task.Delay(100);
            Assert.True(_Condition(), "timed out waiting for the sync");
        }
    }
}
