using System.Collections.Generic;
using System.Linq;
using GalmeVio.Domain;

namespace GalmeVio.Model
{
    /// <summary>
    /// A model for bulk updating entities within Brarenex (CostCentres, Properties etc)
    /// </summary>
    public class BulkUpdateItem : IBulkUpdateItem
    {
        /// <summary>
        /// No constructor creates FieldList, so it stays null until assigned.
        /// </summary>
        public BulkUpdateItem()
        {
        }

        /// <summary>
        /// Used to support updates based on the first column of a saved search (for the given entity type).
        /// </summary>
        public SavedSearch Search { get; set; }

        public BulkUpdateItem(G.Entities type)
        {
            Type = type;
        }

        public BulkUpdateItem(G.Entities type, string code, string description)
        {
            Type = type;
            Code = code;
            Description = description;
        }

        /// <summary>
        /// Only used when creating an instance of a BulkUpdate from internal code to control the entityCodes to be changed.
        /// </summary>
        public List<string> EntityCodeListForUpdate { get; set; }

        public string Code { get; set; }
        public string Description { get; set; }
        public G.Entities Type { get; set; }
        public List<IBulkUpdateField> FieldList { get; set; }

        /// <summary>
        /// Matching uses the enum name strings. A null FieldList throws at this call. The query
        /// itself is lazy, so later changes to FieldList show up when the result is enumerated.
        /// </summary>
        public IEnumerable<IBulkUpdateField> GetFieldsMandatory()
        {
            var list = from l in FieldList
                where l.FieldType.ToString() == G.BulkUpdateFieldType.IsMandatory.ToString()
                select l;
            return list;
        }
        public IEnumerable<IBulkUpdateField> GetFieldsOptional()
        {
            var list = from l in FieldList
                where l.FieldType.ToString() == G.BulkUpdateFieldType.IsOptional.ToString()
                select l;
            return list;
        }

        public IEnumerable<IBulkUpdateField> GetFieldsHidden()
        {
            var list = from l in FieldList
                where l.FieldType.ToString() == G.BulkUpdateFieldType.IsHidden.ToString()
                select l;
            return list;
        }

        /// <summary>
        /// Selection uses the IsFixed flag and ignores FieldType, so a field can appear here and
        /// also in the mandatory, optional or hidden lists.
        /// </summary>
        public IEnumerable<IBulkUpdateField> GetFieldsFixed()
        {
            var list = from l in FieldList
                where l.IsFixed
                select l;
            return list;
        }
    }
}
