/*
 * One stock item in a stock area, with Quantity and QuantityOnHand held as separate double values.
 */
namespace GalmeVio.UI.Mobile
{
    public interface IUiStockitemMini
    {
        string Code { get; set; }
        string StockCode { get; set; }
        string StockAreaTypeCode { get; set; }
        string StockAreaCode { get; set; }
        string ItemDescription { get; set; }
        double Quantity { get; set; }
        double QuantityOnHand { get; set; }
    }
}
