/*
 * Declares a settable ICodeEntity contract of many string properties, plus nullable buy and sell
 * prices, a nullable warranty, and separate nullable date and time of last change. It also has a
 * non-nullable long FolderId and one non-nullable bool.
 */
using System;
namespace GalmeVio.Domain
{
    public interface IProduct : ICodeEntity { 
		long FolderId { get; set; }
		string Description { get; set; }
		string AssetTypeCode { get; set; }
		string AssetType { get; set; }
		string Barcode { get; set; }
		string Brand { get; set; }
		/// <summary>
		/// Prices are decimal? and carry no currency of their own; the currency is held in separate
		/// string members.
		/// </summary>
		decimal? BuyPrice { get; set; }
		string CurrencyCode { get; set; }
		string Currency { get; set; }
		string FolderCode { get; set; }
		string FolderDescription { get; set; }
		decimal? SellPrice { get; set; }
		/// <summary>
		/// A plain bool, so this flag has no unknown state, unlike the nullable members around it.
		/// </summary>
		bool SerialNumberRequired { get; set; }
		string StockTypeCode { get; set; }
		string StockType { get; set; }
		string SupplierCode { get; set; }
		string Supplier { get; set; }
		string SuppliersPartNumber { get; set; }
		string AlternateCode { get; set; }
		string Alternate { get; set; }
		string TaxCode1Code { get; set; }
		string TaxCode1 { get; set; }
		string TaxCode2Code { get; set; }
		string TaxCode2 { get; set; }
		int? Warranty { get; set; }
		string RFID { get; set; }
		string ParentFolderCode { get; set; }
		string ParentFolder { get; set; }
		DateTime? LastChangeDate { get; set; }
		DateTime? LastChangeTime { get; set; }
		string PresetClassCode { get; set; }
		string PresetClass { get; set; }
		string UserKey1 { get; set; }
		string UserKey2 { get; set; }
		string ImageName { get; set; }
		DateTime? CreateDate { get; set; }
		string CreateUser { get; set; }
		string LastChUser { get; set; }
	}
}
