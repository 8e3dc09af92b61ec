namespace GalmeVio.Model
{
    /// <summary>
    /// A currency and currency code.
    /// </summary>
    public class HcCurrency
    {
        /// <summary>
        /// Description is the currency name.
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// Bu default, the same as Code.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// (S_CurrencySysIso) System assigned ISO code.
        /// </summary>
        public string CurrencyCode { get; set; }

        /// <summary>
        /// The character we can concatenate.
        /// </summary>
        public string Symbol { get; set; }
    }
}
