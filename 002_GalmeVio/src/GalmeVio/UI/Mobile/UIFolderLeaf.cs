/*
 * Holds one leaf of a folder tree and has no logic. It carries the folder id and code, the
 * entity's code, description and barcode, and related codes. Unset strings stay null, FolderId
 * stays 0 and the flag stays false.
 */
namespace GalmeVio.UI.Mobile
{
    /// <summary>
    /// An item (leaf) of a folder tree.
    /// </summary>
    public class UIFolderLeaf : IUIFolderLeaf
    {
        public UIFolderLeaf()
        {
        }

        #region Public properties

        public string HcType { get; set; }

        public string Barcode { get; set; }

        public long FolderId { get; set; }

        public string FolderCode { get; set; }

        public string PresetClassCode { get; set; }

        public string UserKey1 { get; set; }

        public string UserKey2 { get; set; }

        public string EngineerCode { get; set; }

        public string AssetTypeCode { get; set; }

        public string StockTypeCode { get; set; }

        /// <summary>
        /// Held as text, not as a DateTime; nothing here checks its format.
        /// </summary>
        public string ActualDateTime { get; set; }

        public string ApiClientReference { get; set; }

        public string Code { get; set; }

        public string Description { get; set; }

        public string ForeignKey { get; set; }

        public bool StockTypeIsUseIntegers { get; set; }

        #endregion
    }
}
