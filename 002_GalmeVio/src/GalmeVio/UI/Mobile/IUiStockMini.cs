/*
 * Compact stock record with type, product, supplier and alternate codes and a list of
 * UiStockItemMini entries, plus an IsUseIntegers bool.
 */
using System.Collections.Generic;

namespace GalmeVio.UI.Mobile
{
    public interface IUiStockMini
    {
        string Code { get; set; }
        string Description { get; set; }
        string Barcode { get; set; }
        string StockTypeCode { get; set; }
        string ProductCode { get; set; }
        string SupplierCode { get; set; }
        string AlternateCode { get; set; }
        List<UiStockItemMini> StockItems { get; set; }
        bool IsUseIntegers { get; set; }
    }
}
