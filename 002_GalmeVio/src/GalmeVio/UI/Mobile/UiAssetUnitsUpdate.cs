using System.Collections.Generic;

namespace GalmeVio.UI.Mobile
{
    public class UiAssetUnitsUpdate
    {
        public UiAssetUnitsUpdate()
        {
            // Starts as an empty list so callers can add units without a null check. The setter
            // can still replace it with null.
            AssetUnits = new List<UIAssetUnits>();
        }


        #region Members of ICodeEntity

        /// <summary>
        /// Code property: key of entity to update
        /// </summary>
        public string Code { get; set; }

        #endregion

        #region Members of IUiAssetUnitsUpdate

        /// <summary>
        /// AssetUnits property: List of IUiAssetUnits
        /// </summary>
        public IList<UIAssetUnits> AssetUnits { get; set; }

        #endregion

        #region Members of IMetaDataBase

        /// <summary>
        /// ActualDateTime property: <see cref="string">string</see> date
        /// </summary>
        public string ActualDateTime { get; set; }

        #endregion
    
        public string ApiClientReference { get; set; }
    }
}
