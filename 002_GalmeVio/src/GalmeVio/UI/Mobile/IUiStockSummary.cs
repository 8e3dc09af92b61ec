/*
 * Stock summary whose related fields, StockType, Product, Supplier and Alternate, drop the Code
 * suffix used by the mini stock record.
 */
namespace GalmeVio.UI.Mobile
{
    public interface IUiStockSummary
    {
        string Code { get; set; }
        string Description { get; set; }
        string Barcode { get; set; }
        string StockType { get; set; }
        string Product { get; set; }
        string Supplier { get; set; }
        string Alternate { get; set; }
    }
}
