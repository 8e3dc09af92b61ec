namespace PelleRel.Common.Presentation
{
    /// <summary>
    /// The field types of the edit screen's presentation fields, by name
    /// </summary>
    public enum FieldTypes
    {
        /// <summary>
        /// The only declared member, so its underlying value is 0.
        /// </summary>
        FieldType_Actions
    }
}
