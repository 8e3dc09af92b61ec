using GalmeVio.Domain;

namespace GalmeVio.Model
{
    /// <summary>
    /// Represents the simple lookup record structure used by services returning
    /// collections of simple lookup records.
    /// </summary>
    public class DcLookupItem : IDcLookupItem
    {
        /// <summary>
        /// Each property is filled from the column named in its DataMapping attribute; only Code
        /// passes true as the second argument.
        /// </summary>
        [DataMapping("S_Code", true)]
        public string Code { get; set; }

        [DataMapping("S_Area")]
        public string Area { get; set; }

        [DataMapping("S_ParentCode")]
        public string ParentCode { get; set; }

        [DataMapping("S_Type")]
        public string EntityType { get; set; }

        [DataMapping("S_EntityCode")]
        public string EntityCode { get; set; }
    }
}
