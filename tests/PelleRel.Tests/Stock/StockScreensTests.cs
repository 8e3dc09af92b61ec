/*
 * Drives the asset units, stock transfer and stock take screens on the phone and checks the
 * results on the server through GarveviaApi or in the local Realm database. Open logs BOB in, can
 * go offline through the sync status menu, and taps the main menu button whose caption starts with
 * the wanted label. Row finds a field by its label in the shown lists, and Input, Value, Enter and
 * Pick then work on the text box inside that row, so every field is reached by the label the user
 * sees. Most tests read a quantity from the screen or the server first, act, and compare the new
 * value with the old one plus or minus the change.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Google.Android.Material.Tabs;
using Google.Android.Material.TextField;
using PelleRel.AndroidApp;
using PelleRel.AndroidApp.Activity;
using PelleRel.Common;
using PelleRel.Common.LocalModel;
using PelleRel.Common.Settings;
using PelleRel.Common.Sync;
using PelleRel.Tests.Start;
using Realms;
using Xunit;

namespace PelleRel.Tests.StockScreens
{
    /// <summary>
    /// Asset units, stock transfer and stock take, driven on the phone against the server replacement.
    /// </summary>
    [Collection(PhoneCollection.Name)]
    public class StockScreensTests
    {
        /// <summary>
        /// Only the fixture's Url is used, for Phone.Start and to restore the host after the
        /// unreachable server test.
        /// </summary>
        private readonly PhoneFixture m_Phone;

        public StockScreensTests(PhoneFixture _Phone)
        {
            m_Phone = _Phone;
        }

        /// <summary>
        /// Each use opens a Realm instance with the app's own configuration, so the tests see the
        /// app's local data.
        /// </summary>
        private static Realm Db => Realm.GetInstance(Configuration.GetRealmConfiguration());

        /// <summary>Logs in as BOB, optionally goes offline, and taps the main menu's button with this caption.</summary>
        private void Open(int _LabelId, bool _Offline = false)
        {
            Phone.Start(m_Phone.Url);
            Phone.LogIn("BOB", "bob123");
            if (_Offline)
            {
                // Going offline uses the app's own sync status screen; the dialog that follows is
                // closed with its cancel button, and Back returns to the main menu before the
                // wanted button is tapped.
                Phone.Menu(Resource.Id.action_sync_status);
                TapButton("Go Offline");
                Phone.Act(() => Phone.View<Button>(Resource.Id.dialog_cancelbutton).Tap());
                Screen.Back();
            }
            // The label id is turned into the caption the main menu shows.
            TapButton(Labeller.Get<MainMenuLabels>(_LabelId));
        }

        /// <summary>
        /// StartsWith lets a caption with more text after the label still match; the first matching
        /// button is tapped.
        /// </summary>
        private static void TapButton(string _Caption) =>
            Phone.Act(() => Screen.Current.Window.DecorView.Descendants().First(v => v.Id == Resource.Id.menubutton && Screen.TextOf(v).StartsWith(_Caption)).Tap());

        /// <summary>The (_Nth) row of the field lists showing this label.</summary>
        private static View Row(string _Label, int _Nth = 0) =>
            Screen.Current.Window.DecorView.Descendants().OfType<RecyclerView>().Where(r => r.IsShown).SelectMany(r => r.Rows)
                .Where(r => r.Descendants().Any(v => (v as TextInputLayout)?.Hint?.TrimEnd('*') == _Label || (v.Id == Resource.Id.text_label && ((TextView)v).Text == _Label)))
                .ElementAt(_Nth);

        /// <summary>
        /// Every field row is expected to hold its text box under the text_input id.
        /// </summary>
        private static EditText Input(string _Label, int _Nth = 0) => Row(_Label, _Nth).FindViewById<EditText>(Resource.Id.text_input);

        /// <summary>The number a field shows.</summary>
        private static double Value(string _Label) => double.Parse(Input(_Label).Text);

        /// <summary>The user types in a field and moves on (the field loses its focus).</summary>
        private static void Enter(string _Label, string _Text) =>
            Phone.Act(() => { var input = Input(_Label); input.Type(_Text); input.ClearFocus(); });

        /// <summary>The user types part of a name in an entity field and taps the first suggestion.</summary>
        private static void Pick(string _Label, int _Nth, string _Text)
        {
            Phone.Act(() => Input(_Label, _Nth).Type(_Text));
            // The first row of the suggestion popup's list is taken, so the typed text must be
            // specific enough for the wanted entity to come first.
            Phone.Act(() => ((PopupWindow)Screen.CurrentPopup).ContentView.FindViewById<RecyclerView>(Resource.Id.list_select_item).Rows[0].Tap());
        }

        /// <summary>The user types a barcode in the stock take's barcode box and presses Done.</summary>
        private static void Scan(string _Barcode) =>
            Phone.Act(() => { var box = Phone.View<EditText>(Resource.Id.manualBarcodeEditText); box.Type(_Barcode); box.OnEditorAction(ImeAction.Done); });

        #region Asset units

        [Fact]
        public async Task AssetUnits_NumericReadingOfAScannedAsset_IsSavedOnTheServer()
        {
            Open(MainMenuLabels.MainMenuTitle_Units);
            Assert.IsType<AssetUnitActivity>(Screen.Current);
            // The HRS reading comes back from the server as text, so it is parsed before it is
            // compared or changed.
            var before = (await GarveviaApi.Instance.GetAssetUnitByBarcode("BC0001")).AssetUnits.Single(u => u.UnitTypeCode == "HRS").CurrentUnits;

            Enter("Barcode", "BC0001");
            Assert.Equal(double.Parse(before), Value("Hours"));
            // The hours field must take a numeric keyboard.
            Assert.True(Input("Hours").InputType.HasFlag(InputTypes.ClassNumber));
            // The field's checkbox is ticked before the new reading is typed.
            Phone.Act(() => Row("Hours").FindViewById<CheckBox>(Resource.Id.presentation_field_checkbox).Tap());
            // The reading is raised by 30, for example from 120 to 150, and after saving the
            // server must report exactly that value.
            Enter("Hours", (double.Parse(before) + 30).ToString());
            Phone.Menu(Resource.Id.PelleRelUpdateEntityActivityMenuSave);

            var units = await GarveviaApi.Instance.GetAssetUnitByBarcode("BC0001");
            Assert.Equal(double.Parse(before) + 30, double.Parse(units.AssetUnits.Single(u => u.UnitTypeCode == "HRS").CurrentUnits));
            // Saving returns to the main screen.
            Assert.IsType<MainActivity>(Screen.Current);
        }

        [Fact]
        public void AssetUnits_UnknownBarcode_IsReportedOnTheField()
        {
            Open(MainMenuLabels.MainMenuTitle_Units);

            Enter("Barcode", "NO-SUCH-ASSET");

            Assert.Equal("Asset not found!", Row("Barcode").FindViewById<TextInputLayout>(Resource.Id.text_input_layout).Error);
        }

        [Fact]
        public void AssetUnits_Offline_FirstScanMakesOneUnitPerType_TheReadingIsQueued_AndTheSyncLogOpensItAgain()
        {
            Open(MainMenuLabels.MainMenuTitle_Units, _Offline: true);
            // The local units record of A0002 is removed, so the offline scan must build it again.
            using (var trans = Db.BeginWrite())
            {
                Db.Remove(Db.Find<AssetUnits>("A0002"));
                trans.Commit();
            }

            Enter("Barcode", "BC0002");
            // The rebuilt record must hold one unit for each unit type in the local database, for
            // example 3 types give 3 units.
            Assert.Equal(Db.All<UnitTypes>().Count(), Db.Find<AssetUnits>("A0002").Units.Count);
            Phone.Act(() => Row("Hours").FindViewById<CheckBox>(Resource.Id.presentation_field_checkbox).Tap());
            Enter("Hours", "7");
            Phone.Menu(Resource.Id.PelleRelUpdateEntityActivityMenuSave);

            Assert.Equal(7, Db.Find<AssetUnits>("A0002").Units.Single(u => u.UnitType.Code == "HRS").CurrentUnits);
            // ToList runs the filter in memory rather than as a Realm query; exactly one pending
            // update for A0002 must be queued.
            var queued = Db.All<EntityUpdate>().ToList().Single(u => u.EntityCode == "A0002");
            Assert.Equal(RequestStatusEnum.Pending, queued.RequestStatus);
            Phone.Menu(Resource.Id.action_sync_log);
            // Tapping the first sync log row must reopen the units screen with the queued barcode
            // filled in.
            Phone.Act(() => Phone.View<RecyclerView>(Resource.Id.activity_synclog_detailcontainer).TapRow(0));
            Assert.IsType<AssetUnitActivity>(Screen.Current);
            Assert.Equal("BC0002", Input("Barcode").Text);
        }

        #endregion

        #region Stock transfer

        /// <summary>Opens the stock transfer and takes toner from the reception.</summary>
        private void StartTransfer()
        {
            Open(MainMenuLabels.MainMenuTitle_StockTransfer);
            Assert.IsType<StockTransferActivity>(Screen.Current);
            Enter("Barcode", "STK001");
            // Typing "Recep" and taking the first suggestion picks the reception as the source
            // location.
            Pick("Location", 0, "Recep");
        }

        [Fact]
        public async Task StockTransfer_MovesStockFromALocationToAPerson_AndKeepsThePinnedReference()
        {
            // The server's stock items are read before the transfer so both sides can be compared
            // after it.
            var before = (await GarveviaApi.Instance.GetMiniStockByBarcode("STK001")).StockItems;
            StartTransfer();
            // The screen's available quantity must equal the server's quantity at L001.
            Assert.Equal(before.Single(i => i.StockAreaCode == "L001").Quantity, Value("Quantity Available"));

            // Choosing the spinner's second entry makes the destination a person, picked next as
            // Carl.
            Phone.Act(() => Row("Destination Type").FindViewById<AbsSpinner>(Resource.Id.spinner).TapRow(1));
            Pick("Person", 0, "Carl");
            Enter("Quantity To Transfer", "1");
            Enter("Reference", "R-1");
            // Pinning the reference keeps it on the screen after saving, while the barcode is
            // cleared, as the last two assertions check.
            Phone.Act(() => Row("Reference").FindViewById<ImageButton>(Resource.Id.button_pin).Tap());
            Phone.Menu(Resource.Id.action_save);

            var after = (await GarveviaApi.Instance.GetMiniStockByBarcode("STK001")).StockItems;
            // The server's L001 quantity after saving must be one less than the available quantity
            // the screen shows.
            Assert.Equal(Value("Quantity Available") - 1, after.Single(i => i.StockAreaCode == "L001").Quantity);
            // The person may have had no item before, in which case SingleOrDefault gives null and
            // 0 is used, so a first transfer must leave exactly 1.
            Assert.Equal((before.SingleOrDefault(i => i.StockAreaCode == "P003")?.Quantity ?? 0) + 1, after.Single(i => i.StockAreaCode == "P003").Quantity);
            Assert.Equal("R-1", Input("Reference").Text);
            Assert.Equal("", Input("Barcode").Text);
        }

        [Fact]
        public void StockTransfer_Offline_TakesTheMovedQuantityFromTheLocalSource()
        {
            Open(MainMenuLabels.MainMenuTitle_StockTransfer, _Offline: true);
            Enter("Barcode", "STK001");
            Pick("Location", 0, "Recep");
            double available = Value("Quantity Available");
            Pick("Location", 1, "Office 101");
            Enter("Quantity To Transfer", "1");

            Phone.Menu(Resource.Id.action_save);

            // AsEnumerable filters in memory; the local SK0001 item at L001 must have lost the one
            // moved.
            Assert.Equal(available - 1, Db.All<StockItem>().AsEnumerable().Single(i => i.StockCode == "SK0001" && i.StockAreaCode == "L001").Quantity);
        }

        [Fact]
        public void StockTransfer_DestinationEqualToTheSource_IsRefused()
        {
            StartTransfer();

            // Picking the reception again as destination must be refused with a dialog and the
            // destination field left empty.
            Pick("Location", 1, "Recep");

            Assert.Equal("The target must be different from the source", ((AlertDialog)Screen.CurrentDialog).Message);
            Assert.Equal("", Input("Location", 1).Text);
        }

        [Fact]
        public void StockTransfer_QuantityAboveTheAvailable_IsRefused()
        {
            StartTransfer();

            // Entering one more than available, for example 6 when 5 are available, must reset the
            // quantity to 0.
            Enter("Quantity To Transfer", (Value("Quantity Available") + 1).ToString());

            Assert.Equal(0, Value("Quantity To Transfer"));
        }

        [Theory]
        [InlineData("STK001", false)]
        [InlineData("STK002", true)]
        public void StockTransfer_QuantityTakesFractions_OnlyWhereTheStockTypeAllowsThem(string _Barcode, bool _Fractions)
        {
            Open(MainMenuLabels.MainMenuTitle_StockTransfer);

            Enter("Barcode", _Barcode);

            // The decimal flag must be set only for the barcode whose stock type takes fractions.
            Assert.Equal(_Fractions, Input("Quantity To Transfer").InputType.HasFlag(InputTypes.NumberFlagDecimal));
        }

        [Fact]
        public void StockTransfer_WithoutTheMandatoryApprover_IsRefused()
        {
            Phone.Start(m_Phone.Url);
            Phone.LogIn("BOB", "bob123");
            // The approver rule is set after login, and the screen is then opened with TapButton
            // instead of Open, which would log in again.
            ApplicationState.UserSecurity.IsApproverMandatory = true;
            TapButton(Labeller.Get<MainMenuLabels>(MainMenuLabels.MainMenuTitle_StockTransfer));
            Enter("Barcode", "STK001");
            Pick("Location", 0, "Recep");
            Pick("Location", 1, "Office 101");
            Enter("Quantity To Transfer", "1");

            Phone.Menu(Resource.Id.action_save);

            Assert.Contains("Approver", Screen.Snackbars.Last().Text);
            // The refused save must leave the typed quantity in place.
            Assert.Equal(1, Value("Quantity To Transfer"));
        }

        #endregion

        #region Stock take

        [Fact]
        public async Task StockTake_CountAtTheScannedLocation_SetsTheQuantityOnTheServer()
        {
            Open(MainMenuLabels.MainMenuTitle_StockManagement);
            Assert.IsType<StockManagementActivity>(Screen.Current);

            // The location is scanned first, then the properties menu is opened, and only then the
            // stock is scanned, as every stock take test does.
            Scan("LOC001");
            Phone.Menu(Resource.Id.menu_properties);
            Scan("STK001");
            double onHand = Value("Quantity On Hand");
            // Counting two more than on hand, for example 12 when 10 are on hand, must show
            // Additional 2 and Total 12 on the second tab and set 12 on the server.
            Enter("Quantity", (onHand + 2).ToString());
            Phone.Act(() => Phone.View<TabLayout>(Resource.Id.tabs).TapTab(1));
            Assert.Equal(2, Value("Additional"));
            Assert.Equal(onHand + 2, Value("Total"));
            Phone.Menu(Resource.Id.menu_save);

            var stock = await GarveviaApi.Instance.GetMiniStockByBarcode("STK001");
            Assert.Equal(onHand + 2, stock.StockItems.Single(i => i.StockAreaCode == "L001").Quantity);
        }

        [Fact]
        public async Task StockTake_CountWhereTheStockHasNoItem_LandsAtTheChosenLocation()
        {
            Open(MainMenuLabels.MainMenuTitle_StockManagement);
            // STK002 has no item at LOC003, so the screen must show 0 on hand and the count of 7
            // must create the item at L003.
            Scan("LOC003");
            Phone.Menu(Resource.Id.menu_properties);
            Scan("STK002");
            Assert.Equal(0, Value("Quantity On Hand"));
            Enter("Quantity", "7");
            Phone.Menu(Resource.Id.menu_save);

            var stock = await GarveviaApi.Instance.GetMiniStockByBarcode("STK002");
            Assert.Equal(7, stock.StockItems.Single(i => i.StockAreaCode == "L003").Quantity);
        }

        [Fact]
        public void StockTake_ScanWhileTheServerCannotBeReached_TheWaitingDialogCloses()
        {
            Open(MainMenuLabels.MainMenuTitle_StockManagement);
            Scan("LOC001");
            Phone.Menu(Resource.Id.menu_properties);
            // Nothing listens on port 1, so the stock scan fails; GarveviaApi.Instance is cleared
            // after each host change, here and in the finally block.
            AppSettings.Instance.Host = "http://localhost:1/";   // nothing listens there
            GarveviaApi.Instance = null;
            try
            {
                Scan("STK001");

                // After the failed scan the progress popup must no longer be showing.
                Assert.False(BRARENEX.AndroidBase.Helpers.ProgressPopupDialog.IsShowing);
            }
            finally
            {
                AppSettings.Instance.Host = m_Phone.Url;
                GarveviaApi.Instance = null;
            }
        }

        [Fact]
        public void StockTake_AdjustmentBelowNothingOnHand_IsRefused()
        {
            Open(MainMenuLabels.MainMenuTitle_StockManagement);
            Scan("LOC001");
            Phone.Menu(Resource.Id.menu_properties);
            Scan("STK001");
            Phone.Act(() => Phone.View<TabLayout>(Resource.Id.tabs).TapTab(1));

            // Entering one below minus what is on hand, for example -5 when 4 are on hand, must
            // reset Additional to 0 and leave Total equal to on hand.
            Enter("Additional", (-Value("Quantity On Hand") - 1).ToString());

            Assert.Equal(0, Value("Additional"));
            Assert.Equal(Value("Quantity On Hand"), Value("Total"));
        }

        [Fact]
        public void StockTake_UnknownBarcode_OffersToCreateStockOrLocation()
        {
            Open(MainMenuLabels.MainMenuTitle_StockManagement);
            Scan("LOC001");
            Phone.Menu(Resource.Id.menu_properties);

            Scan("NEW-STOCK");
            // The dialog must offer creating locations, and its first option must open the edit
            // screen with the unknown barcode.
            Assert.Contains("Create Locations", Screen.TextOf(Screen.CurrentDialog.Window.DecorView));
            Phone.Tap(Resource.Id.dialog_option1);

            Assert.IsType<EditActivity>(Screen.Current);
            Assert.Equal("NEW-STOCK", Screen.Current.Intent.GetStringExtra("EntityBarcode"));
        }

        #endregion
    }
}
