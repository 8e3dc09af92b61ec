/*
 * One barcode entry: a code, its barcode and an HcType string.
 */
namespace GalmeVio.UI.Mobile
{
    public interface IUIBarcodeList
    {
        string HcType { get; set; }
        string Code { get; set; }
        string Barcode { get; set; }
    }
}
