/*
 * Declares a settable ICodeEntity contract: amounts are decimal?, ExchangeRate is double?,
 * ActionsTime is int?, the two dates are DateTime?, and every other member is a string. The
 * contract relates none of the amounts to one another, so nothing here keeps totals consistent
 * with their parts.
 */
using System;
namespace GalmeVio.Domain
{
    public interface IPurchaseOrder : ICodeEntity
    {
        decimal? ActionLabourCost { get; set; }
        decimal? ActionPartsCost { get; set; }
        decimal? ActionsCost { get; set; }
        int? ActionsTime { get; set; }
        decimal? ActualPartsCost { get; set; }
        decimal? AmountInvoiced { get; set; }
        decimal? AmountOrdered { get; set; }
        decimal? AmountOrderedExFreight { get; set; }
        /// <summary>
        /// Amounts appear in overlapping forms, such as AmountInvoiced and AmtInvoiced, or
        /// FreightAmount and FreightAmt. The contract does not tie these pairs together, so an
        /// implementer must set each one it relies on.
        /// </summary>
        decimal? AmtInvoiced { get; set; }
        string Currency { get; set; }
        string CurrencyDesc { get; set; }
        DateTime? DeliverDate { get; set; }
        string DeliverTo { get; set; }
        string DeliverToFolderCode { get; set; }
        string DeliverToFolderName { get; set; }
        string DeliverToName { get; set; }
        string DeliverToParentFolderCode { get; set; }
        string DeliverToParentFolderName { get; set; }
        string DeliveryMode { get; set; }
        string DeliveryModeName { get; set; }
        string DelStatus { get; set; }
        string DelStatusCode { get; set; }
        string EnteredBy { get; set; }
        string EnteredByName { get; set; }
        /// <summary>
        /// The only double? member; combining it with the decimal? amounts needs an explicit
        /// conversion in C#.
        /// </summary>
        double? ExchangeRate { get; set; }
        decimal? FreightAmount { get; set; }
        decimal? FreightAmt { get; set; }
        decimal? FreightTaxAmount { get; set; }
        string InvStatus { get; set; }
        string InvStatusCode { get; set; }
        DateTime? OrderDate { get; set; }
        string OrderStatus { get; set; }
        string OrderStatusCode { get; set; }
        decimal? OrderValue { get; set; }
        decimal? PartsCost { get; set; }
        string Person { get; set; }
        string PersonFolderCode { get; set; }
        string PersonFolderName { get; set; }
        string PersonName { get; set; }
        string PersonParentFolderCode { get; set; }
        string PersonParentFolderName { get; set; }
        string PresetClass { get; set; }
        string PresetClassName { get; set; }
        string SalesTaxNo { get; set; }
        string Supplier { get; set; }
        string SupplierFolderCode { get; set; }
        decimal? TaxAmt { get; set; }
        decimal? TotalTaxAmount { get; set; }
        /// <summary>
        /// Version is a string, so comparisons between values are textual unless the caller parses
        /// it first.
        /// </summary>
        string Version { get; set; }
    }
}
