/*
 * Holds a stock record, its product and supplier codes, and the list of its items, each holding a
 * quantity in one stock area.
 */
using System.Collections.Generic;

namespace GalmeVio.UI.Mobile
{
    /// <summary>
    /// Mobile model of a stock record and its items.
    /// </summary>
    public class UiStockMini : IUiStockMini
    {
        public UiStockMini()
        {
        }

        #region Public properties

        public string Code { get; set; }

        public string Description { get; set; }

        public string Barcode { get; set; }

        public string StockTypeCode { get; set; }

        public string ProductCode { get; set; }

        public string SupplierCode { get; set; }

        public string AlternateCode { get; set; }

        /// <summary>
        /// Null until assigned. Item quantities are doubles whatever IsUseIntegers holds, and
        /// nothing here rounds them.
        /// </summary>
        public List<UiStockItemMini> StockItems { get; set; }

        public bool IsUseIntegers { get; set; }

        #endregion
    }
}
