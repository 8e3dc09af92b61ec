namespace GalmeVio.UI.Mobile
{
    /// <summary>
    /// An item of a stock record: the quantity held in one stock area.
    /// </summary>
    public class UiStockItemMini : IUiStockitemMini
    {
        public UiStockItemMini()
        {
        }

        #region Public properties

        public string Code { get; set; }

        public string StockCode { get; set; }

        public string StockAreaTypeCode { get; set; }

        public string StockAreaCode { get; set; }

        public string ItemDescription { get; set; }

        /// <summary>
        /// Quantity and QuantityOnHand are doubles, so fractional amounts are kept; both read 0
        /// when unset.
        /// </summary>
        public double Quantity { get; set; }

        public double QuantityOnHand { get; set; }

        #endregion
    }
}
