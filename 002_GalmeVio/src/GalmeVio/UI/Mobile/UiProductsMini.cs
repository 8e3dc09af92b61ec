/*
 * Holds a product: its code, barcode and description, its asset type, supplier and alternate
 * supplier, preset class, folder and stock type codes, and its warranty.
 */
namespace GalmeVio.UI.Mobile
{
    /// <summary>
    /// Mobile model of a product.
    /// </summary>
    public class UiProductsMini : IUiProductsMini
    {
        public UiProductsMini()
        {
        }

        #region Public properties

        public string Code { get; set; }

        public string AssetTypeCode { get; set; }

        public string Barcode { get; set; }

        public string Description { get; set; }

        public string SupplierCode { get; set; }

        public string AltSupplierCode { get; set; }

        public string PresetClassCode { get; set; }

        /// <summary>
        /// Held as text; nothing here checks its form.
        /// </summary>
        public string Warranty { get; set; }

        public string FolderCode { get; set; }

        public string StockTypeCode { get; set; }

        #endregion
    }
}
