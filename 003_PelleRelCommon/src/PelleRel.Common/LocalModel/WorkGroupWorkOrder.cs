/*
 * Realm record linking one WorkGroup to one WorkOrder, with Code indexed so queries filtering on
 * it are faster.
 */
using PelleRel.Common.LocalModel;
using Realms;

namespace PelleRel.Common.LocalModel
{
    public class WorkGroupWorkOrder : RealmObject
    {
        [Indexed] public string Code { get; set; }
        public WorkGroup WorkGroup { get; set; }
        public WorkOrder WorkOrder { get; set; }
        public WorkGroupWorkOrder()
        {
        }
        /// <summary>
        /// Parameter order is Code, WorkOrder, WorkGroup, unlike the order the properties are
        /// declared in.
        /// </summary>
        public WorkGroupWorkOrder
        (
            string _Code
            , WorkOrder _WorkOrder
            , WorkGroup _WorkGroup)
        {
            Code = _Code;
            WorkOrder = _WorkOrder;
            WorkGroup = _WorkGroup;
        }
    }
}
