/*
 * Runs the edit screen end to end against the fixture's server at m_Phone.Url: each test logs in,
 * opens a list from the main menu, opens or creates an entity, changes fields through the helpers
 * in the region below and saves. Results are checked in three places: on the server through
 * OnServer, in the phone's Realm database through Db, where offline saves wait as EntityUpdate
 * records, and on screen. Helpers search only shown views, so a field is found on the selected tab
 * only. Tests that change settings or the online flag rely on Dispose to reset them.
 */
using System.Linq;
using System.Net.Http;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Google.Android.Material.Tabs;
using GalmeVio;
using Google.Android.Material.TextField;
using Newtonsoft.Json.Linq;
using PelleRel.AndroidApp;
using PelleRel.AndroidApp.Activity;
using PelleRel.Common;
using PelleRel.Common.LocalModel;
using PelleRel.Common.Settings;
using PelleRel.Common.Sync;
using PelleRel.Tests.Start;
using Realms;
using Xunit;

namespace PelleRel.Tests.Edit
{
    /// <summary>The edit screen's tests change the server's data: they get a server of their own.</summary>
    [CollectionDefinition(Name, DisableParallelization = true)]
    public class EditCollection : ICollectionFixture<PhoneFixture>
    {
        /// <summary>
        /// The collection name binds EditScreenTests to this definition and its own PhoneFixture;
        /// with parallelisation off, these tests do not run alongside other collections.
        /// </summary>
        public const string Name = "Edit";
    }

    /// <summary>
    /// The edit screen: view, edit and create assets, problems, work orders, their actions and the tree picker's entities.
    /// </summary>
    [Collection(EditCollection.Name)]
    public class EditScreenTests : System.IDisposable
    {
        private readonly PhoneFixture m_Phone;

        public EditScreenTests(PhoneFixture _Phone)
        {
            m_Phone = _Phone;
        }

        /// <summary>The settings some tests change go back to their defaults; the phone is online again.</summary>
        public void Dispose()
        {
            AppSettings.Instance.AssetCapture = false;
            AppSettings.Instance.ScannerListener = AppSettings.c_ScannerListener_None;
            // Offline tests switch IsOnline off part-way through; putting it back keeps the next
            // test's saves going to the server.
            ApplicationState.IsOnline = true;
        }

        #region What the user does

        /// <summary>
        /// Each access opens a Realm on the app's own configuration, so the assertions read what
        /// the app wrote locally.
        /// </summary>
        private static Realm Db => Realm.GetInstance(Configuration.GetRealmConfiguration());

        /// <summary>
        /// Searches the whole window but keeps only views with the id that are shown, so rows on
        /// hidden tabs or covered screens are skipped.
        /// </summary>
        private static View[] Views(int _Id) => Screen.Current.Window.DecorView.Descendants().Where(v => v.Id == _Id && v.IsShown).ToArray();

        /// <summary>Logs BOB in and opens the list of the main menu's button with this caption.</summary>
        private void OpenList(int _LabelId, string _User = "BOB", string _Password = "bob123")
        {
            Phone.Start(m_Phone.Url);
            Phone.LogIn(_User, _Password);
            string caption = Labeller.Get<MainMenuLabels>(_LabelId);
            // The caption comes from the labeller, as the menu shows it, and the first shown menu
            // button with that text is tapped.
            Phone.Act(() => Views(Resource.Id.menubutton).First(v => Screen.TextOf(v) == caption).Tap());
            Assert.IsType<SummaryListActivity>(Screen.Current);
        }

        /// <summary>Searches the list and opens the first row found.</summary>
        private EditActivity Open(int _LabelId, string _Search, string _User = "BOB", string _Password = "bob123")
        {
            OpenList(_LabelId, _User, _Password);
            Phone.Type(Resource.Id.textinput_search_field, _Search);
            Phone.Tap(Resource.Id.button_search);
            // Row 0 is the first search result, so each search term must put the intended entity
            // first.
            Phone.Act(() => Phone.View<RecyclerView>(Resource.Id.recyclerView).TapRow(0));
            return Assert.IsType<EditActivity>(Screen.Current);
        }

        /// <summary>The row of the field with this label on the tab shown.</summary>
        private static View Row(string _Label) =>
            Views(Resource.Id.recycler_view).OfType<RecyclerView>().SelectMany(r => r.Rows).First(r =>
                r.Descendants().OfType<TextInputLayout>().Any(l => l.Id == Resource.Id.text_input_layout && l.Hint?.TrimEnd('*') == _Label)
                || r.Descendants().OfType<TextView>().Any(t => t.Id == Resource.Id.text_label && t.Text?.TrimEnd('*') == _Label));

        /// <summary>
        /// FindViewById gives null when the matched row has no text input, as for a row holding a
        /// spinner.
        /// </summary>
        private static EditText Input(string _Label) => Row(_Label).FindViewById<EditText>(Resource.Id.text_input);

        /// <summary>Types in the field and leaves it, as the user does before the next field.</summary>
        private static void Type(string _Label, string _Text) => Phone.Act(() =>
        {
            Input(_Label).Type(_Text);
            // The barcode test reads the field's error straight after Type, so leaving the field
            // here comes before that check.
            Input(_Label).ClearFocus();
        });

        /// <summary>Types in a selectable field and taps the suggestion with this name.</summary>
        private static void Suggest(string _Label, string _Text, string _Choice)
        {
            // Typing and tapping run as two separate actions, so the suggestion popup opened by
            // the typing exists before it is searched; the choice must match a row's whole text.
            Phone.Act(() => Input(_Label).Type(_Text));
            Phone.Act(() => ((PopupWindow)Screen.CurrentPopup).ContentView.Descendants().OfType<RecyclerView>().First().Rows
                .First(r => Screen.TextOf(r) == _Choice).Tap());
        }

        /// <summary>Opens the field's tree picker, opens the folders and selects the item.</summary>
        private static void Pick(string _Label, params string[] _Path)
        {
            // The row's pick button opens the tree picker; the path's names are tapped in order,
            // folders first and the item last, then select returns to the edit screen.
            Phone.Act(() => Row(_Label).FindViewById<View>(Resource.Id.button_pick).Tap());
            Assert.IsType<PelleRelTreePickerActivity>(Screen.Current);
            foreach (string node in _Path)
                Phone.Act(() => Views(Resource.Id.node_text_line).First(v => Screen.TextOf(v) == node).Tap());
            Phone.Tap(Resource.Id.button_select);
        }

        private static void Tab(string _Name) =>
            Phone.Act(() => Phone.View<TabLayout>(Resource.Id.pellerel_tabs).Tabs.First(t => t.Text == _Name).Select());

        /// <summary>
        /// Null when no snackbar has been shown, otherwise the text of the latest one.
        /// </summary>
        private static string Snackbar() => Screen.Snackbars.LastOrDefault()?.Text;

        /// <summary>The entity as the server has it now.</summary>
        private JObject OnServer(string _Route)
        {
            // A new client per call sends the UID and Token that the app holds after login; the
            // route is appended to the fixture URL as given, and Result blocks until the body
            // arrives.
            using var client = new HttpClient();
            client.DefaultRequestHeaders.Add("UID", ApplicationState.UserID);
            client.DefaultRequestHeaders.Add("Token", ApplicationState.Token);
            return JObject.Parse(client.GetStringAsync(m_Phone.Url + _Route).Result);
        }

        #endregion

        [Fact]
        public void Asset_OpensReadOnly_ThenEditAndSave_ChangesTheServer()
        {
            Open(MainMenuLabels.MainMenuTitle_PelleRelAssets, "Dell");
            // Before the edit menu item is used, the fields cannot take focus by touch, which is
            // how the screen shows read-only.
            Assert.False(Input("Description").FocusableInTouchMode);

            Phone.Menu(Resource.Id.action_edit);
            Type("Description", "Laptop Dell 14 (spare)");
            Pick("Location", "Reception");
            Suggest("Person", "Carl", "Carl Cook");
            Phone.Menu(Resource.Id.action_save);

            // On screen the location and person were chosen by name; the server must hold their
            // codes, L001 for Reception and P003 for the suggested person.
            JObject asset = OnServer("api/Assets?miniCode=A0001");
            Assert.Equal("Laptop Dell 14 (spare)", (string)asset["Description"]);
            Assert.Equal("L001", (string)asset["LocationCode"]);
            Assert.Equal("P003", (string)asset["PersonCode"]);
        }

        [Fact]
        public void Problem_Edit_PersonByTypeahead_AndADate_ChangesTheServer()
        {
            Open(MainMenuLabels.MainMenuTitle_HelpDeskJobs, "Printer");
            Phone.Menu(Resource.Id.action_edit);

            Suggest("Assigned To", "Carl", "Carl Cook");
            Phone.Act(() => Input("Required Date").Tap());
            Phone.Act(() =>
            {
                var picker = (DatePickerDialog)Screen.CurrentDialog;
                // UpdateDate takes a zero-based month, so the month passed is one less than the
                // month the server is expected to store.
                picker.UpdateDate(2024, 4, 9);
                picker.Press(DialogButtonType.Positive);
            });
            Phone.Menu(Resource.Id.action_save);

            JObject problem = OnServer("api/Problems?miniCode=HE0002");
            Assert.Equal("P003", (string)problem["EngineerCode"]);
            Assert.Equal("2024-05-09", (string)problem["RequiredDate"]);
        }

        [Fact]
        public void WorkOrder_Edit_APresetAnswer_ChangesTheServer()
        {
            Open(MainMenuLabels.MainMenuTitle_Maintenance, "ballast");
            Phone.Menu(Resource.Id.action_edit);

            Tab("Presets");
            Type("Meter reading", "1234");
            Phone.Menu(Resource.Id.action_save);

            JObject workOrder = OnServer("api/WorkOrders?miniCode=WO0001");
            // The preset's label is its question; its answer is saved in the work order's Presets
            // under code WQ1.
            Assert.Equal("1234", (string)workOrder["Presets"].First(p => (string)p["Code"] == "WQ1")["Data"]);
        }

        [Fact]
        public void Asset_Edit_APresetAnswerFromAList_IsSavedAndShownAgain()
        {
            Open(MainMenuLabels.MainMenuTitle_PelleRelAssets, "Laptop");
            Phone.Menu(Resource.Id.action_edit);

            Tab("Presets");
            // TapRow(2) picks the spinner's third entry; the answer is then checked on the server
            // and, after reopening, as the spinner's selected view.
            Phone.Act(() => Row("Colour").Descendants().OfType<Spinner>().Single().TapRow(2));
            Phone.Menu(Resource.Id.action_save);

            JObject asset = OnServer("api/Assets?miniCode=A0001");
            Assert.Equal("Silver", (string)asset["Presets"].First(p => (string)p["Code"] == "Q01")["Data"]);
            Open(MainMenuLabels.MainMenuTitle_PelleRelAssets, "Laptop");
            Tab("Presets");
            Assert.Equal("Silver", Screen.TextOf(Row("Colour").Descendants().OfType<Spinner>().Single().SelectedView));
        }

        [Theory]
        [InlineData(MainMenuLabels.MainMenuTitle_PelleRelAssets, "Scanner Zebra", "api/Assets?miniCode=")]
        [InlineData(MainMenuLabels.MainMenuTitle_HelpDeskJobs, "Door jammed", "api/Problems?miniCode=")]
        [InlineData(MainMenuLabels.MainMenuTitle_Maintenance, "Paint the door", "api/WorkOrders?miniCode=")]
        public void Create_FromTheListsPlusButton_AddsItToTheServer(int _List, string _Description, string _Route)
        {
            OpenList(_List);
            // The first shown floating button is the list's plus button, which opens an empty edit
            // screen for that list's entity type.
            Phone.Act(() => Views(Resource.Id.fab).First().Tap());
            Assert.IsType<EditActivity>(Screen.Current);

            Type("Description", _Description);
            Phone.Menu(Resource.Id.action_save);

            Assert.IsType<SummaryListActivity>(Screen.Current);
            Phone.Type(Resource.Id.textinput_search_field, _Description);
            Phone.Tap(Resource.Id.button_search);
            // A successful save returns to the list; searching by the description must give
            // exactly one row, whose code is then fetched from the server.
            string code = Views(Resource.Id.code_text).Select(Screen.TextOf).Single();
            Assert.Equal(_Description, (string)OnServer(_Route + code)["Description"]);
        }

        [Fact]
        public void Save_WithAMandatoryFieldEmpty_IsRefused()
        {
            OpenList(MainMenuLabels.MainMenuTitle_PelleRelAssets);
            Phone.Act(() => Views(Resource.Id.fab).First().Tap());

            // Description is mandatory, so saving a new asset with nothing entered keeps the edit
            // screen, names the field in a snackbar and queues no update.
            Phone.Menu(Resource.Id.action_save);

            Assert.IsType<EditActivity>(Screen.Current);
            Assert.Contains("Description", Snackbar());
            Assert.Empty(Db.All<EntityUpdate>());
        }

        [Theory]
        [InlineData(MainMenuLabels.MainMenuTitle_PelleRelAssets, "Dell", "Person", "Dan Dean")]
        [InlineData(MainMenuLabels.MainMenuTitle_PelleRelAssets, "Dell", "Cost Centre", "Marketing")]
        [InlineData(MainMenuLabels.MainMenuTitle_PelleRelAssets, "Dell", "Asset Type", "Scanner")]
        [InlineData(MainMenuLabels.MainMenuTitle_HelpDeskJobs, "Printer", "Problem Type", "Heating")]
        public void TreePickerAdd_CreatesTheEntity_AndReturnsItsCodeToThePicker(int _List, string _Search, string _Field, string _Description)
        {
            Open(_List, _Search);
            Phone.Menu(Resource.Id.action_edit);
            Phone.Act(() => Row(_Field).FindViewById<View>(Resource.Id.button_pick).Tap());

            // The Add item of the picker's menu opens a nested edit screen; saving it returns to
            // the picker, where select writes the new entity's description into the field.
            Phone.Menu(Resource.Id.AddButton);
            Type("Description", _Description);
            Phone.Menu(Resource.Id.action_save);

            Assert.IsType<PelleRelTreePickerActivity>(Screen.Current);
            Phone.Tap(Resource.Id.button_select);
            Assert.Equal(_Description, Input(_Field).Text);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void Offline_TheSaveIsQueued_AndShownInTheSyncLog(bool _Create)
        {
            // Both paths end on an edit screen in edit mode: a new asset from the plus button, or
            // an existing one opened and switched to editing.
            if (_Create)
            {
                OpenList(MainMenuLabels.MainMenuTitle_PelleRelAssets);
                Phone.Act(() => Views(Resource.Id.fab).First().Tap());
            }
            else
            {
                Open(MainMenuLabels.MainMenuTitle_PelleRelAssets, "Dell");
                Phone.Menu(Resource.Id.action_edit);
            }
            // Going offline only after the screen is open means loading used the server while the
            // save has to be queued.
            ApplicationState.IsOnline = false;
            Type("Description", "Changed offline");
            Phone.Menu(Resource.Id.action_save);

            // Exactly one update is queued: pending, with action ACI for a new asset and UI
            // otherwise, and a JSON payload holding the typed description.
            EntityUpdate update = Db.All<EntityUpdate>().Single();
            Assert.Equal(RequestStatusEnum.Pending, update.RequestStatus);
            Assert.Equal(_Create ? G.PelleRelAction.ACI : G.PelleRelAction.UI, update.PellerelAction);
            Assert.Equal("Changed offline", JObject.Parse(update.PayLoad)["Description"]);
            // A new asset is also stored locally, keyed by the update's PhoneCode.
            if (_Create) Assert.NotNull(Db.Find<Asset>(update.PhoneCode));
            // Finishing the edit screen returns to the list, whose menu opens the sync log; its
            // single row must show the queued update as pending.
            Phone.Act(() => Screen.Current.Finish());
            Phone.Menu(Resource.Id.action_sync_log);
            Assert.Equal("Pending", Screen.TextOf(Views(Resource.Id.sync_status_icon_text).Single()));
        }

        [Fact]
        public void Offline_AWorkOrderEdit_KeepsTheAssetItLeavesOut()
        {
            Open(MainMenuLabels.MainMenuTitle_Maintenance, "printer service");
            Phone.Menu(Resource.Id.action_edit);
            ApplicationState.IsOnline = false;
            Type("Description", "Printer service and clean");
            Phone.Menu(Resource.Id.action_save);

            // The local work order is read back: its description changed, and its AssetCode stays
            // A0003 though the edit never touched that field.
            WorkOrder workOrder = Db.Find<WorkOrder>("WO0002");
            Assert.Equal("Printer service and clean", workOrder.Description);
            Assert.Equal("A0003", workOrder.AssetCode);
        }

        [Theory]
        [InlineData("BC0002", "Office Chair")]
        [InlineData("BC0004", "outside your work group")]
        [InlineData("BC0099", null)]
        public void Barcode_InUseByAnotherEntity_IsReported(string _Barcode, string _Error)
        {
            OpenList(MainMenuLabels.MainMenuTitle_PelleRelAssets);
            Phone.Act(() => Views(Resource.Id.fab).First().Tap());

            Type("Barcode", _Barcode);

            // The barcode is checked once Type leaves the field: one held by another asset or
            // outside the user's work group sets an error naming the reason and empties the field,
            // while an unused one leaves no error and keeps the text.
            string error = Row("Barcode").FindViewById<TextInputLayout>(Resource.Id.text_input_layout).Error;
            if (_Error == null) Assert.True(string.IsNullOrEmpty(error));
            else Assert.Contains(_Error, error);
            Assert.Equal(_Error == null ? _Barcode : "", Input("Barcode").Text);
        }

        [Fact]
        public void HardwareScan_FillsTheBarcodeField()
        {
            OpenList(MainMenuLabels.MainMenuTitle_PelleRelAssets);
            // The Honeywell listener is chosen after the list opens but before the edit screen
            // does.
            AppSettings.Instance.ScannerListener = "scannerListener_honeywell";
            Phone.Act(() => Views(Resource.Id.fab).First().Tap());

            // The scan arrives as a broadcast whose action is the app's scanner-receiver string,
            // with the code in the data extra.
            Phone.Act(() => Application.Context.SendBroadcast(new Intent(Application.Context.GetString(Resource.String.action_scanner_receiver)).PutExtra("data", "BC0100")));

            Assert.Equal("BC0100", Input("Barcode").Text);
        }

        [Fact]
        public void AssetCapture_KeepsThePinnedFields_ForTheNextAsset()
        {
            OpenList(MainMenuLabels.MainMenuTitle_PelleRelAssets);
            AppSettings.Instance.AssetCapture = true;
            Phone.Act(() => Views(Resource.Id.fab).First().Tap());

            // Pinning Location keeps it across saves: after the first save the screen stays open
            // for the next asset with Description cleared and Location still Reception, and the
            // second asset's location reaches the server as L001.
            Phone.Act(() => Row("Location").FindViewById<View>(Resource.Id.button_pin).Tap());
            Pick("Location", "Head Office", "Reception");
            Type("Description", "Chair 1");
            Phone.Menu(Resource.Id.action_save);

            Assert.IsType<EditActivity>(Screen.Current);
            Assert.Equal("", Input("Description").Text);
            Assert.Equal("Reception", Input("Location").Text);
            Type("Description", "Chair 2");
            Phone.Menu(Resource.Id.action_save);
            // The new asset's code is found locally by its description, then the server's copy is
            // checked.
            string code = Db.All<Asset>().ToList().Single(a => a.Description == "Chair 2").Code;
            Assert.Equal("L001", (string)OnServer("api/Assets?miniCode=" + code)["LocationCode"]);
        }

        [Theory]
        [InlineData(MainMenuLabels.MainMenuTitle_HelpDeskJobs, "flickering", "Action Description", "ProblemActions", "api/Problems?miniCode=HE0001")]
        [InlineData(MainMenuLabels.MainMenuTitle_Maintenance, "ballast", "Description", "WorkOrderActions", "api/WorkOrders?miniCode=WO0001")]
        public void Actions_AddAnAction_AndEditIt_ThroughTheNestedEditScreen(int _List, string _Search, string _Field, string _Type, string _Route)
        {
            Open(_List, _Search);
            Phone.Menu(Resource.Id.action_edit);
            Tab("Actions");

            // On the Actions tab the plus button opens a nested edit screen whose EntityType extra
            // names the action type; after saving, the new action is listed by its description.
            Phone.Act(() => Views(Resource.Id.fab).First().Tap());
            Assert.Equal(_Type, Screen.Current.Intent.GetStringExtra("EntityType"));
            Type(_Field, "Replaced the starter");
            Phone.Menu(Resource.Id.action_save);
            Assert.Contains(Views(Resource.Id.description_text), v => Screen.TextOf(v) == "Replaced the starter");

            // Tapping the description text's parent row opens that action, which is edited and
            // saved like its parent entity.
            Phone.Act(() => ((View)Views(Resource.Id.description_text).First(v => Screen.TextOf(v) == "Replaced the starter").Parent).Tap());
            Phone.Menu(Resource.Id.action_edit);
            Type(_Field, "Replaced the starter and tubes");
            Phone.Menu(Resource.Id.action_save);

            Assert.Contains(OnServer(_Route)["Actions"], a => (string)a["Description"] == "Replaced the starter and tubes");
        }

        /// <summary>Opens the asset's attachments for editing and picks this photo with the speed dial's gallery button.</summary>
        private void PickPhoto(string _Search, string _Photo, bool _Online = true)
        {
            // The picked file holds three bytes; the download test later checks for the same
            // length.
            System.IO.File.WriteAllBytes(_Photo, new byte[] { 1, 2, 3 });
            Open(MainMenuLabels.MainMenuTitle_PelleRelAssets, _Search);
            // The online flag is set before editing starts, so the offline variant queues the
            // upload instead of sending it.
            ApplicationState.IsOnline = _Online;
            Phone.Menu(Resource.Id.action_edit);
            Tab("Attachments");
            // NextFile sets the file the picker hands back; the plus button opens the speed dial
            // and fabchild2 is its gallery button.
            Xamarin.Essentials.FilePicker.NextFile = _Photo;
            Phone.Act(() => Views(Resource.Id.fab).First().Tap());
            Phone.Act(() => Views(Resource.Id.fabchild2).First().Tap());
        }

        [Fact]
        public void Attachments_APickedPhotoIsUploaded_AndATapDownloadsAndOpensIt()
        {
            PickPhoto("Printer", System.IO.Path.Combine(System.IO.Path.GetTempPath(), "meter.jpg"));
            // Single fails unless the upload added exactly one file to the asset on the server.
            JToken file = OnServer("api/Assets?miniCode=A0003")["Files"].Single();

            Open(MainMenuLabels.MainMenuTitle_PelleRelAssets, "Printer");
            Tab("Attachments");
            Phone.Act(() => ((View)Views(Resource.Id.file_name_text).Single().Parent).Tap());

            // The download lands in the app data folder under the file's Description and holds the
            // three bytes PickPhoto wrote; opening it goes out as an ActionView intent.
            string downloaded = BRARENEX.MobileBase.Media.MediaHelper.GetAppDataPath() + (string)file["Description"];
            Assert.Equal(3, System.IO.File.ReadAllBytes(downloaded).Length);
            Assert.Equal(Intent.ActionView, Screen.ExternalIntents.Last().Action);
        }

        [Fact]
        public void Attachments_Offline_ThePhotoIsQueued()
        {
            PickPhoto("Projector", System.IO.Path.Combine(System.IO.Path.GetTempPath(), "lens.jpg"), false);

            // Offline, the photo is queued as one UploadFile update and listed on the tab, while
            // the server's file list stays empty.
            Assert.Equal(G.PelleRelAction.UploadFile, Db.All<EntityUpdate>().Single().PellerelAction);
            Assert.Single(Views(Resource.Id.file_name_text));
            Assert.Empty(OnServer("api/Assets?miniCode=A0005")["Files"]);
        }

        [Theory]
        [InlineData("BOB", "bob123", "Problem", "HE0001", true)]
        [InlineData("BOB", "bob123", "Problem", "HE0004", false)]
        [InlineData("ANN", "ann123", "Asset", "A0004", false)]
        public void Edit_IsOfferedOnlyWithTheUpdateRight_AndClosedItemsNeedTheClosedRight(string _User, string _Password, string _Type, string _Code, bool _Offered)
        {
            Phone.Start(m_Phone.Url);
            Phone.LogIn(_User, _Password);
            // The entity is fetched straight into the local database and the edit screen is
            // started with its type and code, without going through a list.
            if (_Type == "Asset") SyncManager.Instance.FetchMiniAsset(_Code).Wait();
            else SyncManager.Instance.FetchMiniProblem(_Code).Wait();

            Phone.Act(() => Screen.Current.StartActivity(new Intent(Screen.Current, typeof(EditActivity)).PutExtra("EntityType", _Type).PutExtra("EntityCode", _Code)));

            // The edit item exists only when offered: the first user gets it for HE0001 but not
            // for HE0004, and the second user gets none for A0004.
            Assert.Equal(_Offered, Screen.Current.OptionsMenu.FindItem(Resource.Id.action_edit) != null);
        }

        [Fact]
        public void Back_WithChanges_AsksToDiscardThem()
        {
            Open(MainMenuLabels.MainMenuTitle_PelleRelAssets, "Dell");
            Phone.Menu(Resource.Id.action_edit);
            Type("Description", "Not kept");

            // Back with unsaved changes keeps the edit screen and asks a question; the positive
            // answer discards the change, returns to the list and queues nothing.
            Phone.Act(() => Screen.Back());
            Assert.IsType<EditActivity>(Screen.Current);
            Phone.Answer(DialogButtonType.Positive);

            Assert.IsType<SummaryListActivity>(Screen.Current);
            Assert.Empty(Db.All<EntityUpdate>());
        }
    }
}
