using System;
using GalmeVio.Domain;

namespace GalmeVio.Model
{
    /// <summary>
    /// Date is a string while Time is a nullable DateTime. Comparing or sorting readings by Date
    /// therefore compares text, not calendar order, unless the value is parsed first. Asset reads
    /// S_AssetCode and AssetName reads S_AssetDescription, so search by column name rather than
    /// property name.
    /// </summary>
    public class UnitsHistory : IUnitsHistory
    {
        /// <summary>
        /// Gets or sets Code.
        /// </summary>
        [DataMapping("S_Code")]
        public string Code { get; set; }

        /// <summary>
        /// Gets or sets  Date.
        /// </summary>
        [DataMapping("D_Date")]
        public string Date { get; set; } // can't update with a Date. Needs a datetime

        /// <summary>
        /// Gets or sets Units.
        /// </summary>
        [DataMapping("F_Units")]
        public double? Units { get; set; }


        /// <summary>
        /// Gets or sets Asset.
        /// </summary>
        [DataMapping("S_AssetCode")]
        public string Asset { get; set; }


        /// <summary>
        /// Gets or sets AssetName.
        /// </summary>
        [DataMapping("S_AssetDescription")]
        public string AssetName { get; set; }

        /// <summary>
        /// Gets or sets Description.
        /// </summary>
        [DataMapping("S_Description")]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets UnitsTypeCode.
        /// </summary>
        [DataMapping("S_UnitType")]
        public string UnitsTypeCode { get; set; }

        /// <summary>
        /// Gets or sets UnitsType.
        /// </summary>
        [DataMapping("S_UnitTypeDescription")]
        public string UnitsType { get; set; }


        /// <summary>
        /// Gets or sets Time.
        /// </summary>
        [DataMapping("T_Time")]
        [PreferredUiDisplay("selecttime")]
        public DateTime? Time { get; set; } // can't update with a Time. Needs a datetime value
    }
}
