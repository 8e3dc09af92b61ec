/*
 * Flat record for an item held in a folder. It carries the folder id and folder code, barcode,
 * asset and stock type codes, engineer, user keys, an API client reference and a foreign key.
 */
namespace GalmeVio.UI.Mobile
{
    public interface IUIFolderLeaf
    {
        string HcType { get; set; }
        string Barcode { get; set; }
        /// <summary>
        /// The folder is given both as a numeric long id and as a string code.
        /// </summary>
        long FolderId { get; set; }
        string FolderCode { get; set; }
        string PresetClassCode { get; set; }
        string UserKey1 { get; set; }
        string UserKey2 { get; set; }
        string EngineerCode { get; set; }
        string AssetTypeCode { get; set; }
        string StockTypeCode { get; set; }
        string ActualDateTime { get; set; }
        string ApiClientReference { get; set; }
        string Code { get; set; }
        string Description { get; set; }
        string ForeignKey { get; set; }
        bool StockTypeIsUseIntegers { get; set; }
    }
}
