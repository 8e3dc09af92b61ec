/*
 * Declares a settable ICodeEntity contract in which prices and values are decimal?, quantities are
 * double?, and SupplyTime, ShelfLife and Warranty are int?. It also has three non-nullable bools.
 * Nothing in the contract derives totals such as TotalValue from prices and quantities.
 */
using System;
namespace GalmeVio.Domain
{
    /// <summary>
    /// IStock
    /// </summary>
    public interface IStock : ICodeEntity {
		string ProductCode { get; set; }
		string Product { get; set; }
		string StockTypeCode { get; set; }
		string StockType { get; set; }
		string Description { get; set; }
		/// <summary>
		/// Last-change date and time are separate DateTime? members: LastChDate here, and
		/// LastChTime near the end of the interface.
		/// </summary>
		DateTime? LastChDate { get; set; }
		string SupplierCode { get; set; }
		string Supplier { get; set; }
		string AlternateCode { get; set; }
		string Alternate { get; set; }
		string SuppliersPartNumber { get; set; }
		string Barcode { get; set; }
		string Brand { get; set; }
		string Serial { get; set; }
		int? SupplyTime { get; set; }
		decimal? PurchasePrice { get; set; }
		string TaxCode1Code { get; set; }
		string TaxCode1 { get; set; }
		string TaxCode2Code { get; set; }
		string TaxCode2 { get; set; }
		decimal? SalePrice { get; set; }
		int? ShelfLife { get; set; }
		int? Warranty { get; set; }
		bool RestrictedItem { get; set; }
		/// <summary>
		/// Quantities are double? while prices are decimal?, so a product such as quantity times
		/// price needs an explicit cast.
		/// </summary>
		double? OrderUnits { get; set; }
		double? IssuePerOrder { get; set; }
		bool AutoReplenish { get; set; }
		/// <summary>
		/// The low, high and last purchase prices each pair with their own nullable date, and
		/// either half of a pair may be null.
		/// </summary>
		decimal? LowPurchasePrice { get; set; }
		DateTime? LowPurchaseDate { get; set; }
		decimal? HighPurchasePrice { get; set; }
		DateTime? HighPurchaseDate { get; set; }
		decimal? LastPurchasePrice { get; set; }
		DateTime? LastPurchaseDate { get; set; }
		double? QtyOnOrder { get; set; }
		string UserKey1 { get; set; }
		string UserKey2 { get; set; }
		string MoreText { get; set; }
		string StockTypeFolderCode { get; set; }
		string StockTypeFolder { get; set; }
		string ProductFolderCode { get; set; }
		string ProductFolder { get; set; }
		string ProductBarcode { get; set; }
		string SupplierBarcode { get; set; }
		double? QuantityAll { get; set; }
		double? QuantityOnHand { get; set; }
		decimal? AveragePrice { get; set; }
		decimal? TotalValue { get; set; }
		decimal? ValueOnHand { get; set; }
		decimal? ValueOnOrder { get; set; }
		string ProductParentFolderCode { get; set; }
		string ProductParentFolderName { get; set; }
		string StockTypeParentFolderCode { get; set; }
		string StockTypeParentFolderName { get; set; }
		DateTime? LastChTime { get; set; }
		string PresetClassCode { get; set; }
		string PresetClass { get; set; }
		/// <summary>
		/// A plain bool; nothing in this contract rounds the double? quantities when it is true.
		/// </summary>
		bool IsUseIntegers { get; set; }
	}
}
