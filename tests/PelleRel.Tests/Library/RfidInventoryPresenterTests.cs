/*
 * Drives an RFID inventory presenter through a fake view and a converter that reads each tag's
 * kind from the first and last character of its ID. The Scan helper starts a scan, feeds the tags
 * and stops it, so each test inspects the presenter after a full scan: its counts and texts, the
 * tags selected at the stop, and whether a second scan keeps or clears the list.
 */
using System.Linq;
using System.Threading.Tasks;
using BRARENEX.MobileBase.RFID;
using MobileBase;
using Xunit;

namespace PelleRel.Tests.Library
{
    /// <summary>
    /// The RFID inventory: tags counted once, expected/found/remaining counts, hidden tags, and the selection made when a scan stops.
    /// </summary>
    public class RfidInventoryPresenterTests
    {
        // Tag IDs: I = in scope, O = out of scope, H = hidden; a trailing A = audited.
        private class Converter : IRfidTagConverter
        {
            public TagAttributes ExtractAttributes(string _TagId) => new TagAttributes
            {
                TagDisplay = _TagId,
                MatchType = _TagId[0] == 'I' ? MatchType.InScope : MatchType.OutOfScope,
                Hidden = _TagId[0] == 'H',
                Audited = _TagId.EndsWith("A"),
                Selection = Selection.selectable
            };
        }

        private class View : IRfidInventoryView
        {
            public int TagsReceived;
            public void NotifyConnectionChanged(ConnectionStatus _Status) { }
            public void NotifyScanningStatusChanged(bool _Scanning) { }
            public void NotifyBatteryStatusChanged(float _Power) { }
            /// <summary>
            /// Counts tag notifications; the other calls do nothing, and any dialog is answered
            /// with false.
            /// </summary>
            public void NotifyTagReceived(RfidTagViewModel _Tag) => TagsReceived++;
            public void NavigateToTagLocator(string _TagId) { }
            public void NotifyErrorOccurred(string _Error) { }
            public Task<bool> NotifyShowDialogAsync(string _T, string _M, string _P, string _N, IconType _I) => Task.FromResult(false);
            public void NavigateToCreateEntity(RfidTagViewModel _Tag) { }
        }

        /// <summary>
        /// Scanning is switched on before the tags and off after them, since the stop is when the
        /// selection is made. The values sent with each tag and the constructor arguments after the
        /// clear flag are the same for every test.
        /// </summary>
        private static RfidInventoryPresenter Scan(bool _ClearOnTrigger, params string[] _Tags)
        {
            var presenter = new RfidInventoryPresenter(new View(), new Converter(), _ClearOnTrigger, true, 5);
            IRfidEventListener listener = presenter;
            listener.ScanningStatusChanged(true);
            foreach (var tag in _Tags) listener.TagReceived(tag, -40, 1);
            listener.ScanningStatusChanged(false);
            return presenter;
        }

        [Fact]
        public void Counts_ExpectedFoundAndRemaining()
        {
            // Four distinct IDs, as the second I1 counts once; I1 and I2A are in scope, and
            // leaving out H1 lists three tags.
            var presenter = Scan(false, "I1", "I2A", "O1", "H1", "I1");

            Assert.Equal(2, presenter.FoundInScopeCount);
            Assert.Equal("Remaining: 3", presenter.RemainingDisplayText);
            Assert.Equal("Total Tags: 3", presenter.TotalDisplayText);   // the hidden tag is not listed
            Assert.Equal(4, presenter.TagIds.Count);                      // a tag read twice counts once
        }

        [Fact]
        public void ScanStop_SelectsTheUnauditedInScopeTags()
        {
            // I2A is audited, O1 is out of scope and H1 is hidden, which leaves I1 as the only
            // pick.
            var presenter = Scan(false, "I1", "I2A", "O1", "H1");

            Assert.Equal(new[] { "I1" }, presenter.SelectedTagIds);
        }

        [Theory]
        [InlineData(true, 1)]    // a new scan starts a new list
        [InlineData(false, 2)]   // else the tags add up
        public void NewScan_ClearsTheListWhenSetSo(bool clearOnTrigger, int expected)
        {
            var presenter = Scan(clearOnTrigger, "I1");
            IRfidEventListener listener = presenter;

            // The second scan starts without stopping again; with the clear flag only I2 remains,
            // otherwise I1 and I2 are both kept.
            listener.ScanningStatusChanged(true);
            listener.TagReceived("I2", -40, 1);

            Assert.Equal(expected, presenter.TagIds.Count);
        }
    }
}
