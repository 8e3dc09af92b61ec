namespace GalmeVio.UI.Mobile
{
    /// <summary>
    /// A flat record of type, code and barcode. All three stay null until set, and nothing here
    /// checks them.
    /// </summary>
    public class UIBarcodeList : IUIBarcodeList
    {
        #region Members of IUIBarcodeMini

        /// <summary>
        /// HcType property: Stock integrity type
        /// </summary>
        public string HcType { get; set; }

        /// <summary>
        /// Code property: Stock integrity code
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// Barcode property: Barcode as a string
        /// </summary>
        public string Barcode { get; set; }

        #endregion
    }
}
