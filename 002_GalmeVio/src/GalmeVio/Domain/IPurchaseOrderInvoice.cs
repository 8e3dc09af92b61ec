/*
 * Declares a settable ICodeEntity contract with nullable amounts and dates, string references, and
 * two non-nullable bools, Authorised and Processed. Each of these two flags has its own separate
 * nullable date and time members.
 */
using System;
namespace GalmeVio.Domain
{
    public interface IPurchaseOrderInvoice : ICodeEntity
    {
        decimal? AmountInvoiced { get; set; }
        bool Authorised { get; set; }
        string AuthorisedBy { get; set; }
        string Currency { get; set; }
        string CurrencyDesc { get; set; }
        DateTime? DateAuthorised { get; set; }
        DateTime? DateProcessed { get; set; }
        string Description { get; set; }
        DateTime? DueDate { get; set; }
        DateTime? EnteredDate { get; set; }
        /// <summary>
        /// ExchangeRate is a string here, so any arithmetic on it needs parsing first, and parsing
        /// can fail on empty or non-numeric text.
        /// </summary>
        string ExchangeRate { get; set; }
        decimal? FreightAmt { get; set; }
        decimal? FreightTaxAmt { get; set; }
        decimal? InvoiceAmt { get; set; }
        DateTime? InvoiceDate { get; set; }
        string InvoiceNumber { get; set; }
        string Po { get; set; }
        bool Processed { get; set; }
        string ProcessReference { get; set; }
        string Reference { get; set; }
        decimal? TaxAmt { get; set; }
        DateTime? TimeAuthorised { get; set; }
        DateTime? TimeProcessed { get; set; }
    }
}
