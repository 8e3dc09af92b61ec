/*
 * Realm-persisted record pairing one WorkGroup with one ProblemTypes object, with an indexed Code
 * for quick lookups.
 */
using Realms;

namespace PelleRel.Common.LocalModel
{
    public class WorkGroupProblemType : RealmObject
    {
        [Indexed] public string Code { get; set; }
        public WorkGroup WorkGroup { get; set; }
        public ProblemTypes ProblemTypes { get; set; }
        /// <summary>
        /// Kept empty so Realm can instantiate stored objects when reading them back.
        /// </summary>
        public WorkGroupProblemType()
        {
        }
        public WorkGroupProblemType
            (
            string _Code
            , ProblemTypes _ProblemTypes
            , WorkGroup _WorkGroup)
        {
            Code = _Code;
            ProblemTypes = _ProblemTypes;
            WorkGroup = _WorkGroup;
        }
    }
}
