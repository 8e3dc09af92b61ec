/*
 * Drives the disconnected-sync screen on the phone fixture. MakeArchive builds a .micatx zip of
 * entity files plus a manifest. A test opens that archive either through the login screen's file
 * picker or through a VIEW intent. It then imports with a password and checks the screen's fields,
 * the dialogs and what reaches the local database. Dispose closes the open screens and resets the
 * disconnected flag and the stored server build number, because both are shared state that later
 * tests read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Preferences;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using BRARENEX.MobileBase.Media;
using GalmeVio;
using GalmeVio.UI.Mobile;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PelleRel.AndroidApp;
using PelleRel.AndroidApp.Activity;
using PelleRel.Common;
using PelleRel.Common.LocalModel;
using PelleRel.Common.Settings;
using PelleRel.Common.Sync;
using PelleRel.Tests.Start;
using Xunit;

namespace PelleRel.Tests.SyncStatus
{
    /// <summary>
    /// Disconnected mode: the login and the offline download run from a .micatx archive instead of the server.
    /// </summary>
    [Collection(PhoneCollection.Name)]
    public class DisconnectedTests : IDisposable
    {
        private readonly PhoneFixture m_Phone;

        public DisconnectedTests(PhoneFixture _Phone)
        {
            m_Phone = _Phone;
        }

        public void Dispose()
        {
            SyncSteps.CloseScreens();
            ApplicationState.IsDisconnectedState = false;
            AppSettings.Instance.ServerBuildNumber = 0;
        }

        /// <summary>An archive as GarveVia exports it for BOB (password bob123): his security, and one asset the server does not have.</summary>
        private static string MakeArchive(string _Build = "925")
        {
            string folder = Path.Combine(Path.GetTempPath(), "micatx-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // The security block is the first user's entry in seed.json beside the test binaries.
            // Its SoftwareBuildNumber is overwritten so a test can present an archive from an
            // older server build.
            var security = (JObject)JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.json")))["Users"][0]["Security"];
            security["SoftwareBuildNumber"] = _Build;
            var manifest = new List<UiSerialisedDbFile>();
            // Writes one entity file into the folder and records its descriptor in the manifest.
            // The descriptor keeps the type suffix: null for plain entity files, the security
            // suffix for the security file.
            void Write(G.Entities _Entity, string _TypeSuffix, object _Payload)
            {
                var file = FileExportUtil.WriteEntityToFile("BOB", _Entity, _TypeSuffix, 0, JsonConvert.SerializeObject(_Payload), folder, 1, out _);
                file.TypeSuffix = _TypeSuffix;
                manifest.Add(file);
            }
            // The credential carries the password passed through ToSHA256, not the plain text.
            Write(G.Entities.Login, null, new Credential { Username = "BOB", Password = "bob123".ToSHA256(), Token = "ARCHIVE" });
            Write(G.Entities.Login, GarveviaFileApi.SecurityTypeSuffix, security);
            // X0001 exists only in the archive, so finding it after the import shows the data came
            // from the file and not from the server.
            Write(G.Entities.Asset, null, new McPageData<UiAssetMini>
                { Data = new List<UiAssetMini> { new UiAssetMini { Code = "X0001", Description = "Pump from the archive",
                    Presets = new List<UiPresetAnswerMiniData>(), GlobalPresets = new List<UiPresetAnswerMiniData>(), Files = new List<UiFileMini>() } }, TotalPages = 1, TotalRecords = 1 });
            // The manifest is written after all three entity files, so it lists each of them.
            File.WriteAllText(Path.Combine(folder, GarveviaFileApi.ManifestFileName), JsonConvert.SerializeObject(manifest));
            // The folder is zipped at compression level 6 into a sibling file whose name ends in
            // .micatx.
            MediaHelper.CreateZip(folder + ".micatx", folder, 6, "ARCHIVE_KEY_PLACEHOLDER");
            return folder + ".micatx";
        }

        /// <summary>Turns the disconnected sync on in the settings and picks the file from the login screen.</summary>
        private DisconnectedActivity OpenArchive(string _Path)
        {
            Phone.Start(m_Phone.Url);
            Phone.Menu(Resource.Id.settings_option);
            // Tapping the preference switches disconnected sync on. Back returns to the login
            // screen, and Idle.Wait lets that screen settle before its disconnected button is
            // tapped.
            Phone.Act(() => ((SettingsActivity)Screen.Current).FindPreference("disconnected_sync").Tap());
            Screen.Back();
            Idle.Wait();
            // Queues the path that the file picker returns on its next use.
            Xamarin.Essentials.FilePicker.NextFile = _Path;
            Phone.Tap(Resource.Id.imageButton_disconnectedSync);
            return Assert.IsType<DisconnectedActivity>(Screen.Current);
        }

        /// <summary>The user opens the archive with the app (a file manager's VIEW intent on a content URI).</summary>
        private DisconnectedActivity OpenFile(string _Path)
        {
            Phone.Start(m_Phone.Url);
            var intent = new Intent(Application.Context, typeof(DisconnectedActivity));
            intent.SetAction(Intent.ActionView);
            intent.SetData(Android.Net.Uri.Parse("content://com.android.externalstorage" + _Path));
            Screen.Start(intent);
            return Assert.IsType<DisconnectedActivity>(Screen.Current);
        }

        private static void Import(string _Password)
        {
            Phone.Type(Resource.Id.editTextPassword, _Password);
            Phone.Tap(Resource.Id.buttonImport);
            // The import first asks for confirmation, and answering positive starts it.
            Assert.Equal("Confirmation", Screen.CurrentDialog.Title);
            Phone.Answer(DialogButtonType.Positive);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void Import_LogsInAndDownloadsFromTheArchive(bool _OpenTheFile)
        {
            string archive = MakeArchive();
            // Both entry routes must lead to the same screen showing the same file details.
            if (_OpenTheFile) OpenFile(archive); else OpenArchive(archive);
            Assert.Equal("File Name: " + Path.GetFileName(archive), Phone.View<TextView>(Resource.Id.textFileName).Text);
            Assert.Equal("User Id: BOB", Phone.View<TextView>(Resource.Id.textUserId).Text);
            Assert.StartsWith("File Size: ", Phone.View<TextView>(Resource.Id.textFileSize).Text);
            Assert.StartsWith("File Time Stamp: ", Phone.View<TextView>(Resource.Id.textFileTimeStamp).Text);
            // One row for each of the three files that MakeArchive wrote.
            Assert.Equal(3, Phone.View<RecyclerView>(Resource.Id.recycler_view).Rows.Count);

            Import("bob123");

            Assert.Equal("The import was successful.", ((AlertDialog)Screen.CurrentDialog).Message);
            Phone.Answer(DialogButtonType.Positive);
            Assert.IsType<LoginActivity>(Screen.Current);
            // After a successful import the app has left disconnected mode and works offline.
            Assert.False(ApplicationState.IsDisconnectedState);
            Assert.False(ApplicationState.IsOnline);
            Assert.Equal("Pump from the archive", SyncSteps.Db.Find<Asset>("X0001").Description);
            // The server's asset A0001 is absent, so nothing was downloaded from the server.
            Assert.Null(SyncSteps.Db.Find<Asset>("A0001"));
        }

        /// <summary>
        /// Three cases: a file that is not a zip, a wrong password, and an archive from build 919.
        /// </summary>
        [Theory]
        [InlineData("not an archive", "bob123", "925")]
        [InlineData(null, "wrong", "925")]
        [InlineData(null, "bob123", "919")]
        public void Import_RefusesABadFile_AWrongPassword_AndAnOldServersArchive(string _Content, string _Password, string _Build)
        {
            string archive = MakeArchive(_Build);
            // Overwriting the archive with plain text makes it unreadable. The screen then reports
            // Error on opening and disables Import, so the password step never runs.
            if (_Content != null) File.WriteAllText(archive, _Content);
            OpenArchive(archive);

            if (_Content != null)
            {
                Assert.Equal("Error", Screen.CurrentDialog.Title);
                Assert.False(Phone.View<Button>(Resource.Id.buttonImport).Enabled);
                return;
            }
            Import(_Password);

            // The build 919 archive fails on version while the other case fails on the password;
            // each shows its message on the password field.
            string error = _Build == "919" ? "Server version not compatible. Please contact your Garvevia administrator." : "Invalid user name or password";
            Assert.Equal(error, Phone.View<EditText>(Resource.Id.editTextPassword).Error);
            // A refused import writes none of the archive's data.
            Assert.Null(SyncSteps.Db.Find<Asset>("X0001"));
        }
    }
}
