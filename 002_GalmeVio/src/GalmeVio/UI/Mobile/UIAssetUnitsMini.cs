using System.Collections.Generic;

namespace GalmeVio.UI.Mobile
{
    /// <summary>
    /// UIAssetUnitsMini class
    /// </summary>
    public class UIAssetUnitsMini : IUIAssetUnitsMini
    {
        /// <summary>
        /// Units is not initialised and stays null until set, unlike UiAssetUnitsUpdate, which
        /// starts with an empty list.
        /// </summary>
        public UIAssetUnitsMini()
        {
        }


        /// <summary>
        /// Code property: Asset Code
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// Units property: List of IUiAssetUnits
        /// </summary>
        public List<UIAssetUnits> Units { get; set; }
    }
}
