namespace GalmeVio.Model
{
    /// <summary>
    /// Meta data for a search query.
    /// </summary>
    public class HcMetaData
    {
        /// <summary>
        /// Field name.
        /// </summary>
        public string Name { get; set; }
        
        /// <summary>
        /// Field ODBC type.
        /// </summary>
        public string ColType { get; set; }

        /// <summary>
        /// Field .NET type name.
        /// </summary>
        public string ColTypeName { get; set; }

        /// <summary>
        /// Meaningful field name.
        /// </summary>
        public string QueryFieldName { get; set; }

        /// <summary>
        /// Param6 is the width.
        /// </summary>
        public int ColumnLength { get; set; }
    }
}
