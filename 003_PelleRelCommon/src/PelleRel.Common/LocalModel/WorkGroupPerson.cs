/*
 * A Realm link record assigning a People object to a WorkGroup. The WorkGroupPeople backlink finds
 * it through WorkGroup.
 */
using Realms;

namespace PelleRel.Common.LocalModel
{
    [Preserve(AllMembers = true)]
    public class WorkGroupPerson : RealmObject
    {
        /// <summary>
        /// Indexed, not a primary key, so duplicate codes are allowed.
        /// </summary>
        [Indexed]
        public string Code { get; set; }

        public WorkGroup WorkGroup { get; set; }

        public People People { get; set; }

        public WorkGroupPerson()
        {
        }

        public WorkGroupPerson(string _Code, People _People, WorkGroup _WorkGroup) : this()
        {
            this.Code = _Code;
            this.People = _People;
            this.WorkGroup = _WorkGroup;
        }
    }
}
