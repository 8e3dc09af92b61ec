/*
 * Realm-persisted link record joining one WorkGroup to one Problem, looked up by an indexed Code
 * string.
 */
using PelleRel.Common.LocalModel;
using Realms;

namespace PelleRel.Common.LocalModel
{
    public class WorkGroupProblem : RealmObject
    {
        [Indexed] public string Code { get; set; }
        public WorkGroup WorkGroup { get; set; }
        public Problem Problem { get; set; }
        public WorkGroupProblem()
        {
        }
        /// <summary>
        /// Arguments come as Code, Problem, WorkGroup, the reverse of the property declaration
        /// order.
        /// </summary>
        public WorkGroupProblem
            (
            string _Code
            , Problem _Problem
            , WorkGroup _WorkGroup)
        {
            Code = _Code;
            Problem = _Problem;
            WorkGroup = _WorkGroup;
        }
    }
}
