/*
 * Holds one purchase order invoice as mapped auto-properties with no logic. Dates and times of
 * authorisation and processing are kept in separate nullable DateTime fields. The Authorised and
 * Processed flags are plain bools.
 */
using System;
using GalmeVio.Domain;

namespace GalmeVio.Model
{
	/// <summary>
	/// Model class that represents a single purchase order invoice.
	/// This is the richest purchase order invoice that is consumed by both server and client code.
	/// </summary>
	public class PurchaseOrderInvoice : IPurchaseOrderInvoice, ICodeEntity
	{
		[DataMapping("S_Code")]
		public string Code { get; set; }

		[DataMapping("S_Description")]
		public string Description { get; set; }

		/// <summary>
		/// DateAuthorised and TimeAuthorised come from separate D_ and T_ fields, so a full
		/// timestamp has to be put together from both.
		/// </summary>
		[DataMapping("D_DateAuthorised")]
		public DateTime? DateAuthorised { get; set; }

		[DataMapping("D_DateProcessed")]
		public DateTime? DateProcessed { get; set; }

		[DataMapping("D_DueDate")]
		public DateTime? DueDate { get; set; }

		[DataMapping("D_EnteredDate")]
		public DateTime? EnteredDate { get; set; }

		[DataMapping("D_InvoiceDate")]
		public DateTime? InvoiceDate { get; set; }

		/// <summary>
		/// A string here, unlike the nullable double of the same mapping name on PurchaseOrder, so
		/// moving a rate between the two types requires parsing.
		/// </summary>
		[DataMapping("F_ExchangeRate")]
		public string ExchangeRate { get; set; }

		[DataMapping("M_AmountInvoiced")]
		public decimal? AmountInvoiced { get; set; }

		[DataMapping("M_FreightAmt")]
		public decimal? FreightAmt { get; set; }

		[DataMapping("M_FreightTaxAmt")]
		public decimal? FreightTaxAmt { get; set; }

		/// <summary>
		/// InvoiceAmt and AmountInvoiced map to different fields and are kept independently.
		/// </summary>
		[DataMapping("M_InvoiceAmt")]
		public decimal? InvoiceAmt { get; set; }

		[DataMapping("M_TaxAmt")]
		public decimal? TaxAmt { get; set; }

		[DataMapping("S_AuthorisedBy")]
		public string AuthorisedBy { get; set; }

		[DataMapping("S_Currency")]
		public string Currency { get; set; }

		[DataMapping("S_CurrencyDesc")]
		public string CurrencyDesc { get; set; }

		[DataMapping("S_InvoiceNumber")]
		public string InvoiceNumber { get; set; }

		[DataMapping("S_Po")]
		public string Po { get; set; }

		[DataMapping("S_ProcessReference")]
		public string ProcessReference { get; set; }

		[DataMapping("S_Reference")]
		public string Reference { get; set; }

		[DataMapping("T_TimeAuthorised")]
		public DateTime? TimeAuthorised { get; set; }

		[DataMapping("T_TimeProcessed")]
		public DateTime? TimeProcessed { get; set; }

		/// <summary>
		/// Not nullable, so an invoice whose flag was never set reads as false rather than unknown.
		/// </summary>
		[DataMapping("Y_Authorised")]
		public bool Authorised { get; set; }

		[DataMapping("Y_Processed")]
		public bool Processed { get; set; }
	}
}
