/*
 * A Realm link record connecting a WorkGroup with a CostCentres object. Its WorkGroup reference
 * feeds the WorkGroupCostCentres backlink.
 */
using Realms;

namespace PelleRel.Common.LocalModel
{
    [Preserve(AllMembers = true)]
    public class WorkGroupCostCentre : RealmObject
    {
        /// <summary>
        /// The index speeds queries by Code, and uniqueness is not enforced here.
        /// </summary>
        [Indexed]
        public string Code { get; set; }

        public WorkGroup WorkGroup { get; set; }

        public CostCentres CostCentres { get; set; }

        public WorkGroupCostCentre()
        {
        }

        public WorkGroupCostCentre(string _Code, CostCentres _CostCentres, WorkGroup _WorkGroup) : this()
        {
            this.Code = _Code;
            this.CostCentres = _CostCentres;
            this.WorkGroup = _WorkGroup;
        }
    }
}
