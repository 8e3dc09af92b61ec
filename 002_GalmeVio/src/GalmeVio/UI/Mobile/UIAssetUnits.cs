/*
 * Two plain string holders for a unit reading: UIAssetUnits carries the count, its edit date and
 * time, the end-of-life count and the unit type, and UIAssetUnitsItem adds AssetCode so a reading
 * can stand on its own without its asset.
 */
namespace GalmeVio.UI.Mobile
{

    public class UIAssetUnits
    {
        public string CurrentUnits { get; set; }

        public string CurrentUnitsEditDate { get; set; }

        public string CurrentUnitsEditTime { get; set; }

        public string CurrentUnitsEndOfLifeUnits { get; set; }

        public string UnitTypeCode { get; set; }

        public string UnitType { get; set; }

    }

    public class UIAssetUnitsItem
    {
        public string AssetCode { get; set; }

        public string CurrentUnits { get; set; }

        public string CurrentUnitsEditDate { get; set; }

        public string CurrentUnitsEditTime { get; set; }

        public string CurrentUnitsEndOfLifeUnits { get; set; }

        public string UnitTypeCode { get; set; }

        public string UnitType { get; set; }

    }
}
