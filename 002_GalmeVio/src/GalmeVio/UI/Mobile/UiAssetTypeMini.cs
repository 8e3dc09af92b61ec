/*
 * Compact asset type that adds estimated life, preset class code and folder code, all as strings,
 * to UIModel.
 */
namespace GalmeVio.UI.Mobile
{
    public class UiAssetTypeMini : UIModel, IUiAssetTypeMini
    {
        public UiAssetTypeMini()
        {
        }

        #region Public members

        public string EstimatedLife { get; set; }

        public string PresetClassCode { get; set; }

        public string FolderCode { get; set; }


        #endregion
    }
}
