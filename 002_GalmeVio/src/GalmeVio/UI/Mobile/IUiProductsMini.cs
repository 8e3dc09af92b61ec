/*
 * Compact product record. It refers to the asset type, supplier, alternate supplier, stock type
 * and folder by code, and adds a warranty string and a preset class.
 */
namespace GalmeVio.UI.Mobile
{
    public interface IUiProductsMini
    {
        string Code { get; set; }
        string AssetTypeCode { get; set; }
        string Barcode { get; set; }
        string Description { get; set; }
        string SupplierCode { get; set; }
        string AltSupplierCode { get; set; }
        string PresetClassCode { get; set; }
        string Warranty { get; set; }
        string FolderCode { get; set; }
        string StockTypeCode { get; set; }
    }
}
