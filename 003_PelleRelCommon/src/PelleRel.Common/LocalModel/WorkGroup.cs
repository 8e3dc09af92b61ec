/*
 * A Realm-stored work group, keyed by HcWorkGroupCode and carrying an OfflineSync object. Through
 * Realm backlinks it exposes every link record whose WorkGroup property points at it: asset types,
 * locations, cost centres, people, products, problem types, assets, problems and work orders.
 * These collections are computed by Realm and read-only. To add a member, create a link object
 * with its WorkGroup set.
 */
using System.Linq;
using Realms;
using PelleRel.Common.Interfaces;

namespace PelleRel.Common.LocalModel
{
    [Preserve(AllMembers = true)]
    public class WorkGroup : RealmObject, IWorkGroup
    {
        /// <summary>
        /// As the primary key, two work groups cannot be stored with the same code.
        /// </summary>
        [PrimaryKey]
        public string HcWorkGroupCode { get; set; }

        public OfflineSync OfflineSync { get; set; }

        [Backlink(nameof(WorkGroupAssetType.WorkGroup))]
        public IQueryable<WorkGroupAssetType> WorkGroupAssetTypes { get; }

        [Backlink(nameof(WorkGroupLocation.WorkGroup))]
        public IQueryable<WorkGroupLocation> WorkGroupLocations { get; }

        [Backlink(nameof(WorkGroupCostCentre.WorkGroup))]
        public IQueryable<WorkGroupCostCentre> WorkGroupCostCentres { get; }

        [Backlink(nameof(WorkGroupPerson.WorkGroup))]
        public IQueryable<WorkGroupPerson> WorkGroupPeople { get; }

        [Backlink(nameof(WorkGroupProduct.WorkGroup))]
        public IQueryable<WorkGroupProduct> WorkGroupProducts { get; }

        [Backlink(nameof(WorkGroupProblemType.WorkGroup))]
        public IQueryable<WorkGroupProblemType> WorkGroupProblemTypes { get; }

        [Backlink(nameof(WorkGroupAsset.WorkGroup))]
        public IQueryable<WorkGroupAsset> WorkGroupAssets { get; }

        [Backlink(nameof(WorkGroupProblem.WorkGroup))]
        public IQueryable<WorkGroupProblem> WorkGroupProblems { get; }

        [Backlink(nameof(WorkGroupWorkOrder.WorkGroup))]
        public IQueryable<WorkGroupWorkOrder> WorkGroupWorkOrders { get; }

        /// <summary>
        /// Realm needs this constructor to materialise stored objects, and it leaves OfflineSync
        /// null.
        /// </summary>
        public WorkGroup()
        {
        }

        /// <summary>
        /// Only this constructor attaches a fresh OfflineSync.
        /// </summary>
        public WorkGroup(string _HcWorkGroupCode) : this()
        {
            this.HcWorkGroupCode = _HcWorkGroupCode;
            this.OfflineSync = new OfflineSync();
        }
    }
}
