/*
 * Describes one field in a bulk update or import: its code, mapped column and property, aliases,
 * default value and UI hints.
 */
using System;
using GalmeVio.Domain;

namespace GalmeVio.Model
{
    public class BulkUpdateField : IBulkUpdateField
    {
        public string HcFieldCode { get; set; }
        /// <summary>
        /// BulkUpdateItem's GetFieldsMandatory, GetFieldsOptional and GetFieldsHidden split
        /// FieldList by this value.
        /// </summary>
        public G.BulkUpdateFieldType FieldType { get; set; }
        public string MapField { get; set; }
        public string Property { get; set; }
        public string DescriptionFieldName { get; set; }
        public string Alias { get; set; }
        public string DescriptionAliase { get; set; }
        /// <summary>
        /// GetFieldsFixed selects on this flag alone, whatever the FieldType.
        /// </summary>
        public bool IsFixed { get; set; }
        public bool IsBlankAllowed { get; set; }
        public object DefaultValue { get; set; }
        public string UiClass { get; set; }
        public string UiChildType { get; set; }
        public Type UiUnderlyingType { get; set; }

        public string TempDefaultValue { get; set; }
        public bool IncludeField { get; set; }
    }
}
