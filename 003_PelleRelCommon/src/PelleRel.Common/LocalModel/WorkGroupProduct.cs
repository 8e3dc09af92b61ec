/*
 * Realm record linking one WorkGroup to one Products object, found by its indexed Code.
 */
using PelleRel.Common.LocalModel;
using Realms;

namespace PelleRel.Common.LocalModel
{
    public class WorkGroupProduct : RealmObject
    {
        [Indexed] public string Code { get; set; }
        public WorkGroup WorkGroup { get; set; }
        public Products Products { get; set; }
        public WorkGroupProduct()
        {
        }
        /// <summary>
        /// Builds an unmanaged object; it is persisted only after being added to a Realm in a write
        /// transaction.
        /// </summary>
        public WorkGroupProduct
             (
            string _Code
            , Products _Products
            , WorkGroup _WorkGroup)
        {
            Code = _Code;
            Products = _Products;
            WorkGroup = _WorkGroup;
        }
    }
}
