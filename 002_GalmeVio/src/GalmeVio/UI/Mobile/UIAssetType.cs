//  This is a Model implementation of IassetType.


namespace GalmeVio.UI.Mobile
{
    /// <summary>
    ///  This is a Model implementation of IassetType.
    /// </summary>
    public class UIAssetType : UIModel
    {
        public UIAssetType()
        {
        }

        /// <summary>
        /// Copies field by field. HcType is not copied and stays null in the new object. toCopy
        /// must not be null. UIAssetTypeBatch relies on this constructor running first so that
        /// ActualDateTime is filled before it is parsed.
        /// </summary>
        public UIAssetType(UIAssetType toCopy)
        {
            Code = toCopy.Code;
            Description = toCopy.Description;

            FolderId = toCopy.FolderId;
            FolderCode = toCopy.FolderCode;

            PresetClassCode = toCopy.PresetClassCode;
            PresetClass = toCopy.PresetClass;

            ActualDateTime = toCopy.ActualDateTime;
            ApiClientReference = toCopy.ApiClientReference;
        }

        public string HcType { get; set; }

        /// <summary>
        /// FolderId property: Set the folder for an asset type
        /// </summary>
        public long FolderId { get; set; }

        public string FolderCode { get; set; }

        public string PresetClassCode { get; set; }

        public string PresetClass { get; set; }

        public string ActualDateTime { get; set; }

        public string ApiClientReference { get; set; }
    }
}
