/*
 * Unit readings recorded against an asset, with each mapped property tied to its column through
 * DataMapping.
 */
using System;
using GalmeVio.Domain;

namespace GalmeVio.Model
{
    public class AssetUnits : IAssetUnits
    {
        #region backing field
        /// <summary>
        /// Key is the only property in this class without a DataMapping attribute.
        /// </summary>
        public int Key { get; set; } // Key is not in the database (only for model).
        #endregion

        [DataMapping("S_Code")]
        public string Code { get; set; }

        [DataMapping("S_AssetCode")]
        public string AssetCode { get; set; }

        /// <summary>
        /// Current and end-of-life units are nullable doubles, so an unset reading stays distinct
        /// from zero.
        /// </summary>
        [DataMapping("F_CurrentUnits")]
        public double? CurrentUnits { get; set; }

        /// <summary>
        /// Edit date and edit time come from separate columns, and only the time property carries a
        /// UI hint.
        /// </summary>
        [DataMapping("D_EditDate")]
        public DateTime? CurrentUnitsEditDate { get; set; }

        [DataMapping("T_EditTime")]
        [PreferredUiDisplay("selecttime")]
        public DateTime? CurrentUnitsEditTime { get; set; }

        [DataMapping("F_EndOfLifeUnits")]
        public double? CurrentUnitsEndOfLifeUnits { get; set; }

        /// <summary>
        /// UnitTypeCode holds the code, and UnitType holds its description, read from a separate
        /// column.
        /// </summary>
        [DataMapping("S_UnitType")]
        public string UnitTypeCode { get; set; }

        [DataMapping("S_UnitTypeDescription")]
        public string UnitType { get; set; }
    }
}
