/*
 * A Realm link record joining one WorkGroup to one Asset. Setting WorkGroup makes it appear in
 * WorkGroup.WorkGroupAssets.
 */
using Realms;

namespace PelleRel.Common.LocalModel
{
    [Preserve(AllMembers = true)]
    public class WorkGroupAsset : RealmObject
    {
        /// <summary>
        /// Indexed for lookups but not a primary key, so codes may repeat.
        /// </summary>
        [Indexed]
        public string Code { get; set; }

        public WorkGroup WorkGroup { get; set; }

        public Asset Asset { get; set; }

        public WorkGroupAsset()
        {
        }

        public WorkGroupAsset(string _Code, Asset _Asset, WorkGroup _WorkGroup) : this()
        {
            this.Code = _Code;
            this.Asset = _Asset;
            this.WorkGroup = _WorkGroup;
        }
    }
}
