/*
 * Checks the offline summary list filters and the sort clause against a server replacement set up
 * by SyncServerTestBase. Tests either fetch the work-group data and go offline, or add their own
 * assets locally before switching offline; they then add filter items to the list's filter sets,
 * refresh it and compare the sorted row codes. The last tests only read the ORDER BY clause built
 * from a list's chosen sort item.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using PelleRel.Common;
using PelleRel.Common.LocalModel;
using PelleRel.Common.Sync;
using PelleRel.Tests.Sync;
using Xunit;

namespace PelleRel.Tests.Lists
{
    /// <summary>
    /// The summary lists offline (the user's work-group items): filters match by hierarchy, OR inside a set and AND across sets;
    /// the service-date window; the ORDER BY clause sent to the server.
    /// </summary>
    public class FilterAndSortRulesTests : SyncServerTestBase
    {
        /// <summary>
        /// Waits until the fetched work group WG1 holds two work orders before going offline, so
        /// the offline lists read the complete data.
        /// </summary>
        private async Task GoOffline()
        {
            await LoginAsync();
            await SyncManager.Instance.BulkOfflineFetch();
            await WaitUntil(() => Db.Find<WorkGroup>("WG1").WorkGroupWorkOrders.Count() == 2);
            ApplicationState.IsOnline = false;
        }

        private static string[] Codes(SummaryListProxy _Proxy)
        {
            // Rows are read after a refresh and sorted by code, so the expected arrays do not
            // depend on the list's own order.
            _Proxy.Refresh(false);
            return Enumerable.Range(0, _Proxy.Count()).Select(i => _Proxy.GetAt(i).Code).OrderBy(c => c).ToArray();
        }

        private static void Filter(SummaryListProxy _Proxy, string _EntityType, params string[] _Codes)
        {
            // Each code is used for both values of the filter item and added to the first set of
            // the given entity type; First throws when no set has that type, and an empty code
            // list adds nothing.
            foreach (string code in _Codes)
                _Proxy.FilterProvider.AvailableFilterSets.First(s => s.EntityType == _EntityType).Add(new FilterPresentationItem(code, code));
        }

        /// <summary>
        /// The user's work group holds: T1 at Office 101 (Site > Level 1), T2 at Office 102 (Site > Level 1), T3 at Reception (Site),
        /// T4 at Reception charged to Maintenance.
        /// </summary>
        private static void AddWorkGroupAssets()
        {
            using (var transaction = Db.BeginWrite())
            {
                var workGroup = Db.Find<WorkGroup>(ApplicationState.WorkGroupCode);
                // Locations are keyed by their path from the root, joined by dashes, which is what
                // lets a folder filter reach the offices below it.
                Locations Location(string _Code, string _Key, bool _Folder = false) =>
                    Db.Add(new Locations { Code = _Code, HierarchyKey = _Key, IsFolder = _Folder });
                Location("TSITE", "TSITE", true);
                Location("TLVL1", "TSITE-TLVL1", true);
                var office101 = Location("T101", "TSITE-TLVL1-T101");
                var office102 = Location("T102", "TSITE-TLVL1-T102");
                var reception = Location("TREC", "TSITE-TREC");
                var maintenance = Db.Add(new CostCentres { Code = "TCC", HierarchyKey = "TCC" });
                // Every asset is also linked to the user's work group, since the offline lists
                // show only work-group items; only T4 gets a cost centre.
                foreach (var (code, location, costCentre) in new[] { ("T1", office101, null), ("T2", office102, null), ("T3", reception, null), ("T4", reception, maintenance) })
                {
                    var asset = Db.Add(new Asset { Code = code, Description = code, Barcode = code, Location = location, CostCentre = costCentre });
                    Db.Add(new WorkGroupAsset(code, asset, workGroup));
                }
                transaction.Commit();
            }
        }

        /// <summary>
        /// TLVL1 matches T101 and T102 through their keys, giving T1 and T2; adding TREC takes in
        /// T3 and T4; the TCC set then keeps only T4, the one asset in both sets.
        /// </summary>
        [Theory]
        [InlineData(new[] { "TLVL1" }, new string[0], new[] { "T1", "T2" })]             // a folder: everything below it
        [InlineData(new[] { "TLVL1", "TREC" }, new string[0], new[] { "T1", "T2", "T3", "T4" })] // OR inside the set
        [InlineData(new[] { "TLVL1", "TREC" }, new[] { "TCC" }, new[] { "T4" })]        // AND across the sets
        public async Task AssetFilters_MatchByHierarchy_OrInsideASet_AndAcrossSets(string[] _Locations, string[] _CostCentres, string[] _Expected)
        {
            await LoginAsync();
            AddWorkGroupAssets();
            ApplicationState.IsOnline = false;
            var proxy = new AssetSummaryListProxy();

            Filter(proxy, "Locations", _Locations);
            Filter(proxy, "CostCentres", _CostCentres);

            Assert.Equal(_Expected, Codes(proxy));
        }

        [Theory]
        [InlineData("ProblemStatuses", "C", new[] { "HE0004" })]
        [InlineData("ProblemEscalation", "L1", new[] { "HE0001", "HE0002" })]
        [InlineData("Priority", "LOW", new[] { "HE0004" })]
        public async Task ProblemFilters_MatchTheCode(string _EntityType, string _Code, string[] _Expected)
        {
            await GoOffline();
            var proxy = new ProblemSummaryListProxy();

            Filter(proxy, _EntityType, _Code);

            Assert.Equal(_Expected, Codes(proxy));
        }

        [Theory]
        [InlineData(5, true)]
        [InlineData(2, false)]
        public async Task ServiceDateFilter_KeepsTheWorkOrdersDueWithinTheNextDays(int _Days, bool _Kept)
        {
            await GoOffline();
            using (var transaction = Db.BeginWrite())
            {
                // WO0002 becomes due in three days, which lies inside a five-day window and
                // outside a two-day one.
                Db.All<WorkOrder>().First(w => w.Code == "WO0002").ServiceDateTime = DateTimeOffset.Now.AddDays(3);
                transaction.Commit();
            }
            var proxy = new WorkOrderSummaryListProxy();

            Filter(proxy, SummaryListProxy.c_ServiceDate, _Days.ToString());

            Assert.Equal(_Kept ? new[] { "WO0002" } : new string[0], Codes(proxy));
        }

        [Theory]
        [InlineData(0, "ORDER BY D_CreateDate DESC")]
        [InlineData(3, "ORDER BY S_Barcode ASC")]
        public async Task GetOrderByClause_NamesTheFieldAndTheOrder(int _Item, string _Expected)
        {
            await LoginAsync();
            var proxy = new AssetSummaryListProxy();

            proxy.SortProvider.SelectedItem = proxy.SortProvider.AvailableItems[_Item];

            Assert.Equal(_Expected, proxy.SortProvider.GetOrderByClause());
        }

        [Fact]
        public async Task GetOrderByClause_KeepsTheListsOwnSelection_WhenAnotherListOpens()
        {
            await LoginAsync();
            var assets = new AssetSummaryListProxy();

            // Only the construction matters: opening the work order list must leave the asset
            // list's sort clause at its default.
            new WorkOrderSummaryListProxy();

            Assert.Equal("ORDER BY D_CreateDate DESC", assets.SortProvider.GetOrderByClause());
        }
    }
}
