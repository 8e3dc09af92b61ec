/*
 * Realm-persisted link pairing one supplier with one work group. Code is indexed for lookups but
 * is not a primary key, so Realm does not reject two links sharing a code.
 */
using Realms;

namespace PelleRel.Common.LocalModel
{
    public class WorkGroupSupplier : RealmObject
    {
        [Preserve]
        [Indexed]
        public string Code { get; set; }
        [Preserve]
        public WorkGroup WorkGroup { get; set; }
        [Preserve]
        public Suppliers Supplier { get; set; }

        [Preserve]
        public WorkGroupSupplier()
        {

        }

        public WorkGroupSupplier(string _Code,Suppliers _Supplier ,WorkGroup _WorkGroup)
        {
            Code = _Code;
            Supplier = _Supplier;
            WorkGroup = _WorkGroup;
        }
    }
}
