using System;
using System.Xml.Serialization;
using GalmeVio.Domain;

namespace GalmeVio.Model
{
    /// <summary>
    /// Additional data recorded against an entity
    /// </summary>
    public class PresetResponse : IPresetResponse
    {
        /// <summary>
        /// The type string from the record tblSelfPreps
        /// </summary>
        [DataMapping("S_Type")]
        public string Type { get; set; }

        /// <summary>
        /// The code or GUID referencing the token record tblSelfPreps
        /// </summary>
        [DataMapping("S_Code")]
        public string Code { get; set; }

        /// <summary>
        /// The item code -- tblSelfPreps:S_Item
        /// </summary>
        [DataMapping("S_Item")]
        public string Item { get; set; }

        /// <summary>
        /// String data
        /// </summary>
        [DataMapping("S_DataText")]
        public string DataText { get; set; }

        /// <summary>
        /// Long Date
        /// </summary>
        [DataMapping("D_DataDate")]
        public DateTime? DataDate { get; set; }

        /// <summary>
        /// Time Value
        /// </summary>
        [DataMapping("T_DataTime")]
        public DateTime? DataTime { get; set; }

        /// <summary>
        /// Integer/Long value
        /// </summary>
        [DataMapping("L_DataLong")]
        public int? DataLong { get; set; }

        /// <summary>
        /// Double value
        /// </summary>
        [DataMapping("F_DataDouble")]
        public double? DataDouble { get; set; }

        /// <summary>
        /// Currency value
        /// </summary>
        [DataMapping("M_DataCurrency")]
        public decimal? DataCurrency { get; set; }

        /// <summary>
        /// GPS value
        /// </summary>
        [DataMapping("G_DataGPS")]
        public double? DataGPS { get; set; }

        /// <summary>
        /// Period of time value
        /// </summary>
        [DataMapping("P_DataPeriod")]
        public int? DataPeriod { get; set; }

        /// <summary>
        /// The TypeKey field for the linked records
        /// </summary>
        [DataMapping("S_TypeKey")]
        public string TypeKey { get; set; }
    }
}
