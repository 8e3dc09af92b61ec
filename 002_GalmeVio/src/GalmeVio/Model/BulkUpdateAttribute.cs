/*
 * Attribute carrying three optional strings for bulk update: a description element name, a child
 * model type name and a UI display class.
 */
using System;

namespace GalmeVio.Model
{
    public class BulkUpdateAttribute : Attribute
    {
        /// <summary>
        /// Leaves all three values null.
        /// </summary>
        public BulkUpdateAttribute()
        {
            DescriptionElementName = null;
            ChildModelTypeName = null;
            UiDisplayClass = null;
        }
        /// <summary>
        /// Stores the arguments in order, and uiDisplayClassName lands in UiDisplayClass.
        /// </summary>
        public BulkUpdateAttribute(string descriptionElementName, string childModelTypeName, string uiDisplayClassName)
        {
            DescriptionElementName = descriptionElementName;
            ChildModelTypeName = childModelTypeName;
            UiDisplayClass = uiDisplayClassName;
        }

        public string DescriptionElementName { get; set; }
        public string ChildModelTypeName { get; set; }
        public string UiDisplayClass { get; set; }
    }
}
