/*
 * A Realm link record pairing a WorkGroup with a Locations object. Its WorkGroup reference feeds
 * WorkGroup.WorkGroupLocations.
 */
using Realms;

namespace PelleRel.Common.LocalModel
{
    [Preserve(AllMembers = true)]
    public class WorkGroupLocation : RealmObject
    {
        [Indexed]
        public string Code { get; set; }

        public WorkGroup WorkGroup { get; set; }

        public Locations Locations { get; set; }

        /// <summary>
        /// A parameterless constructor that Realm uses when reading records back.
        /// </summary>
        public WorkGroupLocation()
        {
        }

        public WorkGroupLocation(string _Code, Locations _Locations, WorkGroup _WorkGroup) : this()
        {
            this.Code = _Code;
            this.Locations = _Locations;
            this.WorkGroup = _WorkGroup;
        }
    }
}
