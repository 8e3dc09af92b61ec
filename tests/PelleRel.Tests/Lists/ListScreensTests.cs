/*
 * Runs the app's list screens on a phone fixture shared by the collection and backed by a server
 * replacement, driving them through taps, typing and menu items. Each test starts the app at the
 * fixture URL and logs in; helpers find shown views by ID on the current screen, read the tree
 * picker's nodes and the summary list's rows, and open the tree picker from a small caller screen
 * that keeps the result. Tests cover the audit properties flow, the tree picker's path, selection,
 * refresh and add, and the summary lists' paging, offline search, scans, saved sort and filter,
 * row taps and create right.
 */
using System.Linq;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using PelleRel.AndroidApp;
using PelleRel.AndroidApp.Activity;
using PelleRel.Common;
using PelleRel.Common.LocalModel;
using PelleRel.Common.Settings;
using PelleRel.Common.Sync;
using PelleRel.Tests.Start;
using Realms;
using Xunit;

namespace PelleRel.Tests.Lists
{
    /// <summary>
    /// The tree picker, the audit properties and the summary lists, driven on the phone against the server replacement.
    /// </summary>
    [Collection(PhoneCollection.Name)]
    public class ListScreensTests
    {
        /// <summary>
        /// Supplies the server URL each test starts the app with.
        /// </summary>
        private readonly PhoneFixture m_Phone;

        public ListScreensTests(PhoneFixture _Phone)
        {
            m_Phone = _Phone;
        }

        /// <summary>
        /// Opens a Realm instance on the app's own configuration at each read, so the assertions
        /// look at what the app stored.
        /// </summary>
        private static Realm Db => Realm.GetInstance(Configuration.GetRealmConfiguration());

        /// <summary>
        /// Only shown views count, so hidden views that share the ID are skipped.
        /// </summary>
        private static View[] Views(int _Id) => Screen.Current.Window.DecorView.Descendants().Where(v => v.Id == _Id && v.IsShown).ToArray();

        private static void LogIn(string _User = "BOB", string _Password = "bob123")
        {
            Phone.LogIn(_User, _Password);
            Assert.IsType<MainActivity>(Screen.Current);
        }

        /// <summary>The user taps the main menu's button with this caption.</summary>
        private static void TapMainMenu(int _LabelId)
        {
            // First throws when no shown menu button carries this caption.
            string caption = Labeller.Get<MainMenuLabels>(_LabelId);
            Phone.Act(() => Views(Resource.Id.menubutton).First(v => Screen.TextOf(v) == caption).Tap());
        }

        private static SummaryListActivity OpenList(int _LabelId)
        {
            TapMainMenu(_LabelId);
            return Assert.IsType<SummaryListActivity>(Screen.Current);
        }

        /// <summary>
        /// Reads the description text of each row the recycler view shows; the no-match message
        /// also comes back as one row.
        /// </summary>
        private static string[] ListRows() =>
            Phone.View<RecyclerView>(Resource.Id.recyclerView).Rows.Select(r => r.FindViewById<TextView>(Resource.Id.description_text).Text).ToArray();

        private static void Search(string _Text)
        {
            Phone.Type(Resource.Id.textinput_search_field, _Text);
            Phone.Tap(Resource.Id.button_search);
        }

        /// <summary>Taps the tree node showing this name (a folder opens or closes, a node is selected as its type allows).</summary>
        private static void TapNode(string _Name) =>
            Phone.Act(() => Assert.True(Views(Resource.Id.node_text_line).First(v => Screen.TextOf(v) == _Name).Tap()));

        /// <summary>
        /// Node captions are read from the shown text views, in screen order.
        /// </summary>
        private static string[] Nodes() => Views(Resource.Id.text_view).Select(v => ((TextView)v).Text).ToArray();

        /// <summary>A screen that opens the tree picker and keeps what it returns.</summary>
        public class PickerCaller : AndroidX.AppCompat.App.AppCompatActivity
        {
            /// <summary>
            /// Set only when the picker returns OK, so it stays null after a cancel.
            /// </summary>
            public Intent Picked;

            protected override void OnActivityResult(int _RequestCode, Result _ResultCode, Intent _Data)
            {
                if (_ResultCode == Result.Ok) Picked = _Data;
            }
        }

        private static PickerCaller OpenTreePicker(string _EntityType, string _SelectedCode, string _SelectionType = "Single")
        {
            // The caller screen is opened first so the picker has an activity to return its result
            // to.
            Phone.Act(() => Screen.Current.StartActivity(new Intent(Screen.Current, typeof(PickerCaller))));
            var caller = (PickerCaller)Screen.Current;
            // SelectedCode names the item the tree opens at and SelectionType goes as text; the
            // caller does not check request code 1.
            var intent = new Intent(caller, typeof(PelleRelTreePickerActivity))
                .PutExtra("EntityType", _EntityType).PutExtra("FieldLabel", "Location").PutExtra("SelectedCode", _SelectedCode)
                .PutExtra("SelectionType", _SelectionType).PutExtra("Position", 0);
            Phone.Act(() => caller.StartActivityForResult(intent, 1));
            Assert.IsType<PelleRelTreePickerActivity>(Screen.Current);
            return caller;
        }

        [Fact]
        public void AuditProperties_PickTheLocationInTheTree_AndSave_ThenTheAuditButtonSkipsThem()
        {
            Phone.Start(m_Phone.Url);
            LogIn();
            TapMainMenu(MainMenuLabels.MainMenuTitle_AuditRounds);
            Assert.IsType<AuditPropertiesActivity>(Screen.Current);
            Assert.Equal("Audit by Barcode", Phone.View<Button>(Resource.Id.buttonStartAudit).Text);

            // Ticks the first property's checkbox and opens its picker, which lists the root
            // folder and its two top folders.
            Phone.Act(() => Views(Resource.Id.presentation_field_checkbox)[0].Tap());
            Phone.Act(() => Views(Resource.Id.button_pick)[0].Tap());
            Assert.IsType<PelleRelTreePickerActivity>(Screen.Current);
            Assert.Equal(new[] { "All Locations", "Head Office", "Warehouse" }, Nodes());
            TapNode("Head Office");
            Assert.Contains("Reception", Nodes());
            // Opening Head Office shows Reception, which is then selected and returned with the
            // Select button.
            TapNode("Reception");
            Phone.Tap(Resource.Id.button_select);

            Assert.IsType<AuditPropertiesActivity>(Screen.Current);
            // With a location chosen the start button's caption changes, and starting stores the
            // properties under the user's ID with location L001.
            Assert.Equal("Begin Bulk Audit", Phone.View<Button>(Resource.Id.buttonStartAudit).Text);
            Phone.Tap(Resource.Id.buttonStartAudit);
            var saved = Db.Find<AuditProperties>(ApplicationState.UserID);
            Assert.Equal("L001", saved.LocationCode);
            Assert.True(saved.ApplyLocation);

            // Back on the main menu, the same button is expected to skip the properties screen now
            // that they are saved.
            Phone.Act(() => Screen.Back());
            Assert.IsType<MainActivity>(Screen.Current);
            TapMainMenu(MainMenuLabels.MainMenuTitle_AuditRounds);
            Assert.IsNotType<AuditPropertiesActivity>(Screen.Current);
        }

        [Theory]
        [InlineData("People", "P003", new[] { "All People", "Contractors" })]
        [InlineData("CostCentres", "CC02", new[] { "All Cost Centres", "Operations" })]
        public void TreePicker_OpensThePathToTheChosenItem_AndReturnsIt(string _EntityType, string _Code, string[] _Path)
        {
            Phone.Start(m_Phone.Url);
            LogIn();
            var caller = OpenTreePicker(_EntityType, _Code);

            string[] nodes = Nodes();
            Assert.All(_Path, folder => Assert.Contains(folder, nodes));
            Assert.True(Phone.View<Button>(Resource.Id.button_select).Enabled);

            // FirstOrDefault gives null for a cost centre code, so the name falls back to the cost
            // centre with that code.
            string name = Db.All<People>().FirstOrDefault(p => p.Code == _Code)?.DisplayName
                          ?? Db.All<CostCentres>().First(c => c.Code == _Code).DisplayName;
            // Select returns straight to the caller with the preselected item's code and display
            // name.
            Phone.Tap(Resource.Id.button_select);
            Assert.Same(caller, Screen.Current);
            Assert.Equal(_Code, caller.Picked.GetStringExtra("SelectedItemCode"));
            Assert.Equal(name, caller.Picked.GetStringExtra("SelectedItemDisplayValue"));
        }

        [Theory]
        [InlineData("Single", false)]
        [InlineData("Full", true)]
        public void TreePicker_SelectsAFolderOnlyWhereTheSelectionTypeAllows(string _SelectionType, bool _FolderSelectable)
        {
            Phone.Start(m_Phone.Url);
            LogIn();
            OpenTreePicker("Location", null, _SelectionType);

            // The first tap opens Warehouse and shows Store Room, the Select button is enabled
            // only where the selection type allows a folder, and the second tap closes it again.
            TapNode("Warehouse");
            Assert.Contains("Store Room", Nodes());
            Assert.Equal(_FolderSelectable, Phone.View<Button>(Resource.Id.button_select).Enabled);

            TapNode("Warehouse");
            Assert.DoesNotContain("Store Room", Nodes());
        }

        [Fact]
        public void TreePicker_Refresh_FetchesTheTreeAgainFromTheServer()
        {
            Phone.Start(m_Phone.Url);
            LogIn();
            OpenTreePicker("Location", "L004");
            // Adds a location named Yard in folder LF2 straight through the API, with the current
            // ticks as a unique phone code; the open tree does not show it yet.
            var added = new GalmeVio.UI.Mobile.UiEntityUpdate
            {
                EntityType = "Location", PhoneCode = System.DateTimeOffset.UtcNow.Ticks.ToString(), User = ApplicationState.UserID,
                PellerelAction = "ACI", Items = new System.Collections.Generic.Dictionary<string, string> { { "Description", "Yard" }, { "FolderCode", "LF2" } }
            };
            Assert.Equal("A", GarveviaApi.Instance.PostEntityUpdate(added, true).Result.JobStatusCode);
            Assert.DoesNotContain("Yard", Nodes());

            // After the refresh the test opens All Locations and Warehouse again before looking
            // for Yard.
            Phone.Menu(Resource.Id.RefreshButton);
            TapNode("All Locations");
            TapNode("Warehouse");

            Assert.Contains("Yard", Nodes());
        }

        [Fact]
        public void TreePicker_Add_OpensTheCreateScreenInTheSelectedFolder()
        {
            Phone.Start(m_Phone.Url);
            LogIn();
            OpenTreePicker("Location", "L004");

            // With L004 preselected, Add is expected to open the create screen for a location with
            // LF2 as the related item code.
            Phone.Menu(Resource.Id.AddButton);

            var edit = Assert.IsType<EditActivity>(Screen.Current);
            Assert.Equal("Location", edit.Intent.GetStringExtra("EntityType"));
            Assert.Equal("LF2", edit.Intent.GetStringExtra("RelatedItemCode"));
        }

        [Theory]
        [InlineData(MainMenuLabels.MainMenuTitle_PelleRelAssets, "Printer", "Printer HP M402", 5)]
        [InlineData(MainMenuLabels.MainMenuTitle_HelpDeskJobs, "jammed", "Printer jammed", 3)]
        [InlineData(MainMenuLabels.MainMenuTitle_Maintenance, "ballast", "Replace ballast", 2)]
        public void SummaryList_Online_PagesFromTheServer_AndTheSearchNarrowsIt(int _Button, string _Search, string _Match, int _All)
        {
            Phone.Start(m_Phone.Url);
            LogIn();
            OpenList(_Button);
            // Each list first shows all its rows from the server; a search leaves only the
            // matching description, and a search with no match shows one message row.
            Assert.Equal(_All, ListRows().Length);

            Search(_Search);
            Assert.Equal(new[] { _Match }, ListRows());

            Search("no such thing");
            Assert.Equal(new[] { "No items matched your query." }, ListRows());
        }

        [Fact]
        public void SummaryList_Offline_FiltersTheWorkGroupItemsOnEveryKeystroke()
        {
            Phone.Start(m_Phone.Url);
            LogIn();
            // The fetch and an idle wait come before going offline, so the list reads the stored
            // work-group items.
            SyncManager.Instance.BulkOfflineFetch().Wait();
            Idle.Wait();
            ApplicationState.IsOnline = false;
            OpenList(MainMenuLabels.MainMenuTitle_PelleRelAssets);
            Assert.Equal(5, ListRows().Length);

            // Typing alone, with no tap on the search button, narrows the list: the shorter prefix
            // keeps all five rows, the full barcode keeps one.
            Phone.Type(Resource.Id.textinput_search_field, "BC000");
            Assert.Equal(5, ListRows().Length);
            Phone.Type(Resource.Id.textinput_search_field, "BC0005");
            Assert.Equal(new[] { "Projector Epson" }, ListRows());
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void SummaryList_AScan_PutsTheBarcodeInTheSearch(bool _Camera)
        {
            Phone.Start(m_Phone.Url);
            // The scanner listener is set before login, and both paths, camera or broadcast, must
            // end with the barcode in the search field and the list narrowed to one asset.
            AppSettings.Instance.ScannerListener = "scannerListener_zebra";
            LogIn();
            OpenList(MainMenuLabels.MainMenuTitle_PelleRelAssets);

            if (_Camera)
            {
                Phone.Tap(Resource.Id.button_barcode);
                Phone.Act(() => Assert.True(Android.Gms.Vision.CameraSource.Feed("BC0003")));
            }
            else
            {
                // The broadcast carries the barcode under the action and data key read from the
                // app's string resources.
                var scan = new Intent(Screen.Current.GetString(Resource.String.action_scanner_receiver))
                    .PutExtra(Screen.Current.GetString(Resource.String.app_zebraDatawedge_intent_key_data_string), "BC0003");
                Phone.Act(() => Screen.Current.SendBroadcast(scan));
            }

            Assert.Equal("BC0003", Phone.View<EditText>(Resource.Id.textinput_search_field).Text);
            Assert.Equal(new[] { "Printer HP M402" }, ListRows());
        }

        [Fact]
        public void SummaryList_SortAndFilter_AreApplied_AndRememberedForTheNextVisit()
        {
            Phone.Start(m_Phone.Url);
            LogIn();
            OpenList(MainMenuLabels.MainMenuTitle_HelpDeskJobs);
            Assert.Equal(new[] { "Printer jammed", "Light flickering in reception", "Network port dead" }, ListRows());
            Phone.Menu(Resource.Id.action_filter);

            // Chooses the third sort item, then the first escalation value in the picker's dialog,
            // confirms, and ticks Remember Me before applying.
            Phone.Act(() => Phone.View<Spinner>(Resource.Id.SortBySpinner).SetSelection(2));
            Phone.Act(() => Views(Resource.Id.button_pick).First(v => ((Button)v).Text == Labeller.Get<ProblemFieldConfig>(ProblemFieldConfig.Escalation)).Tap());
            Phone.Act(() => ((AlertDialog)Screen.CurrentDialog).Choose(0));
            Phone.Answer(DialogButtonType.Positive);
            Phone.Act(() => Phone.View<CheckBox>(Resource.Id.RememberMe).Tap());
            Phone.Tap(Resource.Id.ApplyButton);

            // The filter leaves two of the three jobs, in the new sort order.
            string[] levelOne = { "Light flickering in reception", "Printer jammed" };
            Assert.Equal(levelOne, ListRows());

            // Reopening the list is expected to keep the filter, the ticked box and one filter
            // chip.
            Phone.Act(() => Screen.Back());
            OpenList(MainMenuLabels.MainMenuTitle_HelpDeskJobs);
            Assert.Equal(levelOne.Length, ListRows().Length);
            Assert.True(Phone.View<CheckBox>(Resource.Id.RememberMe).Checked);
            Assert.Equal(new[] { "Level 1" }, Screen.Current.Window.DecorView.Descendants().OfType<Google.Android.Material.Chip.Chip>().Select(Screen.TextOf));
        }

        [Theory]
        [InlineData("BOB", "bob123", true, "A0003", "Printer HP M402")]
        [InlineData("ANN", "ann123", false, "A0004", "Forklift Toyota")]
        public void SummaryList_TapARow_OpensTheItem_AndThePlusShowsWithTheCreateRight(string _User, string _Password, bool _CanCreate, string _Code, string _Description)
        {
            Phone.Start(m_Phone.Url);
            LogIn(_User, _Password);
            var list = OpenList(MainMenuLabels.MainMenuTitle_PelleRelAssets);
            // The add button is shown only for the user with the create right.
            Assert.Equal(_CanCreate, Views(Resource.Id.fab).Any());

            // IndexOf gives -1 when the description is not among the rows.
            int row = System.Array.IndexOf(ListRows(), _Description);
            Phone.Act(() => Phone.View<RecyclerView>(Resource.Id.recyclerView).TapRow(row));

            var edit = Assert.IsType<EditActivity>(Screen.Current);
            Assert.Equal(_Code, edit.Intent.GetStringExtra("EntityCode"));
            Assert.Equal("Asset", edit.Intent.GetStringExtra("EntityType"));
            // The opened item's description matches the locally stored asset.
            Assert.Equal(_Description, Db.Find<Asset>(_Code).Description);
        }
    }
}
