/*
 * Minimal stock summary: code, barcode, description and serial number.
 */
namespace GalmeVio.UI.Mobile
{
    public interface IUiStockSummaryMini
    {
        string Code { get; set; }
        string Barcode { get; set; }
        string Description { get; set; }
        string SerialNumber { get; set; }
    }
}
