/*
 * Declares a currency record on ICodeEntity with a description, a currency code and a symbol.
 */
namespace GalmeVio.Domain
{
    public interface IHcCurrency : ICodeEntity
    {
        string Description { get; set; }
        string CurrencyCode { get; set; }
        string Symbol { get; set; }
    }
}
