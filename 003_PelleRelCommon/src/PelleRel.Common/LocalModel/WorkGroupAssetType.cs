/*
 * A Realm link record tying a WorkGroup to an AssetTypes object. Setting WorkGroup lists it in
 * WorkGroup.WorkGroupAssetTypes.
 */
using Realms;

namespace PelleRel.Common.LocalModel
{
    [Preserve(AllMembers = true)]
    public class WorkGroupAssetType : RealmObject
    {

        [Indexed]
        public string Code { get; set; }

        public WorkGroup WorkGroup { get; set; }

        public AssetTypes AssetTypes { get; set; }

        public WorkGroupAssetType()
        {
        }

        /// <summary>
        /// Stores the three arguments as given, and nulls are not rejected.
        /// </summary>
        public WorkGroupAssetType(string _Code, AssetTypes _AssetTypes, WorkGroup _WorkGroup): this()
        {
            this.Code = _Code;
            this.AssetTypes = _AssetTypes;
            this.WorkGroup = _WorkGroup;
        }
    }
}
