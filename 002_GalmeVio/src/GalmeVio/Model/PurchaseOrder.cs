/*
 * Holds one purchase order as a flat set of auto-properties with no behaviour of its own. Each
 * property carries a DataMapping name that pairs it with a source field. Amounts, dates, rates and
 * counts are nullable, so null means that no value was supplied and is not the same as zero.
 */
using System;
using GalmeVio.Domain;

namespace GalmeVio.Model
{
	/// <summary>
	/// Model class that represents a single purchase order.
	/// This is the richest purchase order that is consumed by both server and client code.
	/// </summary>
	public class PurchaseOrder : IPurchaseOrder, ICodeEntity
	{
		/// <summary>
		/// The single property that ICodeEntity is built around on this type; it maps to S_Code.
		/// </summary>
		[DataMapping("S_Code")]
		public string Code { get; set; }

		/// <summary>
		/// Holds the C_ status field, while DelStatus further down holds the S_ field of the same
		/// stem, so an order can carry two delivery status values side by side.
		/// </summary>
		[DataMapping("C_DelStatus")]
		public string DelStatusCode { get; set; }

		[DataMapping("C_InvStatus")]
		public string InvStatusCode { get; set; }

		[DataMapping("C_OrderStatus")]
		public string OrderStatusCode { get; set; }

		[DataMapping("D_DeliverDate")]
		public DateTime? DeliverDate { get; set; }

		[DataMapping("D_OrderDate")]
		public DateTime? OrderDate { get; set; }

		/// <summary>
		/// A double here, while every money amount in this class is a decimal, so arithmetic that
		/// mixes the rate with an amount needs an explicit conversion.
		/// </summary>
		[DataMapping("F_ExchangeRate")]
		public double? ExchangeRate { get; set; }

		/// <summary>
		/// Kept as a string even though its mapping name has the I_ prefix that PartsCost-style
		/// fields do not use.
		/// </summary>
		[DataMapping("I_Version")]
		public string Version { get; set; }

		[DataMapping("M_ActionLabourCost")]
		public decimal? ActionLabourCost { get; set; }

		[DataMapping("M_ActionPartsCost")]
		public decimal? ActionPartsCost { get; set; }

		[DataMapping("M_ActionsCost")]
		public decimal? ActionsCost { get; set; }

		[DataMapping("M_ActualPartsCost")]
		public decimal? ActualPartsCost { get; set; }

		/// <summary>
		/// AmountInvoiced and AmtInvoiced map to different source fields, so they are two separate
		/// values; changing one never changes the other.
		/// </summary>
		[DataMapping("M_AmountInvoiced")]
		public decimal? AmountInvoiced { get; set; }

		[DataMapping("M_AmountOrdered")]
		public decimal? AmountOrdered { get; set; }

		[DataMapping("M_AmountOrderedExFreight")]
		public decimal? AmountOrderedExFreight { get; set; }

		[DataMapping("M_AmtInvoiced")]
		public decimal? AmtInvoiced { get; set; }

		/// <summary>
		/// FreightAmount and FreightAmt are likewise two distinct mappings and are not
		/// synchronised.
		/// </summary>
		[DataMapping("M_FreightAmount")]
		public decimal? FreightAmount { get; set; }

		[DataMapping("M_FreightAmt")]
		public decimal? FreightAmt { get; set; }

		[DataMapping("M_FreightTaxAmount")]
		public decimal? FreightTaxAmount { get; set; }

		[DataMapping("M_OrderValue")]
		public decimal? OrderValue { get; set; }

		[DataMapping("M_PartsCost")]
		public decimal? PartsCost { get; set; }

		[DataMapping("M_TaxAmt")]
		public decimal? TaxAmt { get; set; }

		[DataMapping("M_TotalTaxAmount")]
		public decimal? TotalTaxAmount { get; set; }

		[DataMapping("P_ActionsTime")]
		public int? ActionsTime { get; set; }

		/// <summary>
		/// The currency code and its description are separate fields, and neither is derived from
		/// the other.
		/// </summary>
		[DataMapping("S_Currency")]
		public string Currency { get; set; }

		[DataMapping("S_CurrencyDesc")]
		public string CurrencyDesc { get; set; }

		/// <summary>
		/// The DeliverTo group holds a code, a display name, a folder code and name, and a parent
		/// folder code and name, each mapped on its own.
		/// </summary>
		[DataMapping("S_DeliverTo")]
		public string DeliverTo { get; set; }

		[DataMapping("S_DeliverToFolderCode")]
		public string DeliverToFolderCode { get; set; }

		[DataMapping("S_DeliverToFolderName")]
		public string DeliverToFolderName { get; set; }

		[DataMapping("S_DeliverToName")]
		public string DeliverToName { get; set; }

		[DataMapping("S_DeliverToParentFolderCode")]
		public string DeliverToParentFolderCode { get; set; }

		[DataMapping("S_DeliverToParentFolderName")]
		public string DeliverToParentFolderName { get; set; }

		[DataMapping("S_DeliveryMode")]
		public string DeliveryMode { get; set; }

		[DataMapping("S_DeliveryModeName")]
		public string DeliveryModeName { get; set; }

		[DataMapping("S_DelStatus")]
		public string DelStatus { get; set; }

		[DataMapping("S_EnteredBy")]
		public string EnteredBy { get; set; }

		[DataMapping("S_EnteredByName")]
		public string EnteredByName { get; set; }

		[DataMapping("S_InvStatus")]
		public string InvStatus { get; set; }

		[DataMapping("S_OrderStatus")]
		public string OrderStatus { get; set; }

		/// <summary>
		/// The Person fields follow the same pattern of code, name, folder and parent folder as the
		/// DeliverTo group.
		/// </summary>
		[DataMapping("S_Person")]
		public string Person { get; set; }

		[DataMapping("S_PersonFolderCode")]
		public string PersonFolderCode { get; set; }

		[DataMapping("S_PersonFolderName")]
		public string PersonFolderName { get; set; }

		[DataMapping("S_PersonName")]
		public string PersonName { get; set; }

		[DataMapping("S_PersonParentFolderCode")]
		public string PersonParentFolderCode { get; set; }

		[DataMapping("S_PersonParentFolderName")]
		public string PersonParentFolderName { get; set; }

		[DataMapping("S_PresetClass")]
		public string PresetClass { get; set; }

		[DataMapping("S_PresetClassName")]
		public string PresetClassName { get; set; }

		[DataMapping("S_SalesTaxNo")]
		public string SalesTaxNo { get; set; }

		/// <summary>
		/// Only the supplier code and its folder code are mapped for the supplier.
		/// </summary>
		[DataMapping("S_Supplier")]
		public string Supplier { get; set; }

		[DataMapping("S_SupplierFolderCode")]
		public string SupplierFolderCode { get; set; }
	}
}
