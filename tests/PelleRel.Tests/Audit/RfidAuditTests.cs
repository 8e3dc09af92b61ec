/*
 * Drives the app through a simulated phone to check the RFID screens: the mass audit reached from
 * the audit screen, the locate screen reached by long-pressing an asset in the asset search, and
 * the tag search reached from an asset's RFID field. Every test selects the Zebra RFID listener
 * before opening its screen and feeds readings through Read, which hands tag IDs and a proximity
 * to the reader on the phone's thread. Dispose leaves any open audit and sets the listener back to
 * none, so the next test in the shared collection starts from the same state.
 */
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Hardware;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using BRARENEX.AndroidBase.RFID;
using PelleRel.AndroidApp;
using PelleRel.AndroidApp.Activity;
using PelleRel.Common;
using PelleRel.Common.LocalModel;
using PelleRel.Common.Presentation;
using PelleRel.Common.Settings;
using PelleRel.Tests.Start;
using Xunit;

namespace PelleRel.Tests.Audit
{
    /// <summary>
    /// RFID: the mass audit from the audit screen, locating a tag, and capturing one for an asset.
    /// </summary>
    [Collection(PhoneCollection.Name)]
    public class RfidAuditTests : System.IDisposable
    {
        // Seed tags: A0001 (Laptop, L002), A0006 (Desk Phone, L002), A0003 (Printer, L001, ASCII tag "TAG0003"), and a tag no asset has.
        private const string c_A0001 = "E28011700000020F1A2B3C01";
        private const string c_A0006 = "E28011700000020F1A2B3C06";
        private const string c_A0003 = "54414730303033";
        private const string c_Unknown = "E2801170000000000000FFFF";

        private readonly PhoneFixture m_Phone;

        public RfidAuditTests(PhoneFixture _Phone)
        {
            m_Phone = _Phone;
        }

        public void Dispose()
        {
            AssetAuditTests.LeaveAudit();
            AppSettings.Instance.RfidListener = AppSettings.c_RfidListener_None;
        }

        /// <summary>The reader reads these tags, each at this proximity.</summary>
        private static void Read(int _Percent, params string[] _Tags) => Phone.Act(() => RfidReader.Scan(_Tags.Select(t => (t, _Percent))));

        /// <summary>
        /// Single throws when no row, or more than one row, contains the text, so each text a test
        /// passes must pick out exactly one row of the tag list.
        /// </summary>
        private static TextView Row(string _Text) =>
            Screen.Current.FindViewById<RecyclerView>(Resource.Id.recycler_view).Rows.OfType<TextView>().Single(r => r.Text.Contains(_Text));

        /// <summary>BOB audits at L002 and taps the RFID button of the audit screen.</summary>
        private void OpenMassAudit()
        {
            // The listener is chosen before the audit screen opens, and Dispose puts it back to
            // none afterwards.
            AppSettings.Instance.RfidListener = "rfidListener_zebra";
            AssetAuditTests.OpenAudit(m_Phone.Url, "L002");
            Phone.Tap(Resource.Id.rfidButton);
            Assert.IsType<RfidAuditActivity>(Screen.Current);
        }

        [Fact]
        public void MassAudit_CountsAndColoursTheTags_AndSelectAuditsTheExpectedOnes()
        {
            OpenMassAudit();
            // Before any reading, the status line holds only the ready message and no counts.
            Assert.Equal("Ready to scan.", Phone.View<TextView>(Resource.Id.text_status).Text);

            Read(50, c_A0006, c_A0003, c_Unknown);

            // L002 expects two assets, the Laptop and the Desk Phone; of the three tags read only
            // the Desk Phone's is one of them, so Found is 1 and Remaining is 2 − 1 = 1, while
            // Total Tags counts all three, including the foreign and the unknown tag.
            Assert.Equal("Total Expected: 2\nFound: 1\nRemaining: 1\nTotal Tags: 3", Phone.View<TextView>(Resource.Id.text_status).Text);
            // Green marks an expected asset that was found, red a known asset from another
            // location (the Printer belongs to L001), and blue a tag no asset has.
            Assert.Equal(Color.Green, Row("Desk Phone").CurrentTextColor);
            Assert.Equal(Color.Red, Row("TAG0003 - Printer").CurrentTextColor);
            Assert.Equal(Color.Blue, Row(c_Unknown).CurrentTextColor);

            // Select audits the found expected assets and returns to the audit screen; the
            // Printer's tag, though read, is not audited.
            Phone.Tap(Resource.Id.button_select);

            Assert.IsType<AssetAuditActivity>(Screen.Current);
            Assert.True(AssetAuditTests.AuditedTodayAt("BC0006", "L002"));
            Assert.False(AssetAuditTests.AuditedTodayAt("BC0003", null));
        }

        [Fact]
        public void MassAudit_LongPressOnAnUnknownTag_CreatesAnAssetWithIt()
        {
            OpenMassAudit();
            Read(50, c_Unknown);

            // Row 0 is the only row, the unknown tag; the long press asks whether to create an
            // asset, and the positive answer opens the edit screen with the tag in the EntityRfid
            // extra.
            Phone.Act(() => Screen.Current.FindViewById<RecyclerView>(Resource.Id.recycler_view).LongTapRow(0));
            Phone.Answer(DialogButtonType.Positive);

            var edit = Assert.IsType<EditActivity>(Screen.Current);
            Assert.Equal(c_Unknown, edit.Intent.GetStringExtra("EntityRfid"));
        }

        [Fact]
        public void Locate_FromTheAssetList_TheProximityMovesTheStrengthBars()
        {
            // The locate screen is reached from the main menu's asset list rather than from the
            // audit, so this test sets the listener itself.
            AppSettings.Instance.RfidListener = "rfidListener_zebra";
            Phone.Start(m_Phone.Url);
            Phone.LogIn("BOB", "bob123");
            string assets = Labeller.Get<MainMenuLabels>(MainMenuLabels.MainMenuTitle_PelleRelAssets);
            Phone.Act(() => Screen.Current.Window.DecorView.Descendants().First(v => v.Id == Resource.Id.menubutton && Screen.TextOf(v) == assets).Tap());
            Phone.Type(Resource.Id.textinput_search_field, "BC0001");
            Phone.Tap(Resource.Id.button_search);
            Phone.Act(() => Phone.View<RecyclerView>(Resource.Id.recyclerView).LongTapRow(0));
            Assert.IsType<LocateTagActivity>(Screen.Current);
            Phone.Tap(Resource.Id.button_reconnect);

            // Only readings of the located asset's tag count: it reads 70 and then 40, while the
            // 90 from another tag is ignored, so the current strength ends at 40 and the maximum
            // stays at 70.
            Read(70, c_A0001);
            Read(90, c_A0006);
            Read(40, c_A0001);

            Assert.Equal("40%", Phone.View<TextView>(Resource.Id.text_rangeText).Text);
            Assert.Equal("Received: 40 / Max: 70", Phone.View<TextView>(Resource.Id.text_tag_id).Text);
            // The bars share a linear layout by weight: the strength bar takes the current 40 and
            // the max bar takes the gap up to the maximum, 70 − 40 = 30.
            Assert.Equal(40, ((LinearLayout.LayoutParams)Phone.View<Android.Views.View>(Resource.Id.tracker_bar_strength).LayoutParameters).Weight);
            Assert.Equal(30, ((LinearLayout.LayoutParams)Phone.View<Android.Views.View>(Resource.Id.tracker_bar_max_strength).LayoutParameters).Weight);
        }

        [Fact]
        public void Capture_TheTagPickedGoesIntoTheAssetsRfidField()
        {
            AppSettings.Instance.RfidListener = "rfidListener_zebra";
            Phone.Start(m_Phone.Url);
            Phone.LogIn("BOB", "bob123");
            string assets = Labeller.Get<MainMenuLabels>(MainMenuLabels.MainMenuTitle_PelleRelAssets);
            Phone.Act(() => Screen.Current.Window.DecorView.Descendants().First(v => v.Id == Resource.Id.menubutton && Screen.TextOf(v) == assets).Tap());
            Phone.Type(Resource.Id.textinput_search_field, "BC0005");
            Phone.Tap(Resource.Id.button_search);
            Phone.Act(() => Phone.View<RecyclerView>(Resource.Id.recyclerView).TapRow(0));
            Phone.Menu(Resource.Id.action_edit);
            // IsShown keeps only the RFID button on screen; its parent row is held so the field
            // can be read after the tag search returns.
            var rfidButton = Screen.Current.Window.DecorView.Descendants().Single(v => v.Id == Resource.Id.button_rfid && v.IsShown);
            var rfidField = (Android.Views.View)rfidButton.Parent;

            Phone.Act(() => rfidButton.Tap());
            Assert.IsType<RfidSearchActivity>(Screen.Current);
            // Two tags are read so there is a choice; tapping the unknown tag's row picks it and
            // select sends it back to the edit screen.
            Read(50, c_Unknown, c_A0006);
            Phone.Act(() => Row(c_Unknown).Tap());
            Phone.Tap(Resource.Id.button_select);

            Assert.IsType<EditActivity>(Screen.Current);
            Assert.Equal(c_Unknown, rfidField.FindViewById<EditText>(Resource.Id.text_input).Text);
        }
    }
}
