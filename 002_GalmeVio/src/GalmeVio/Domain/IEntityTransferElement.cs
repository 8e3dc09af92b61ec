/*
 * Declares one transfer element: the item being moved, given by code, barcode, serial, name, stock
 * item and quantities; its source and destination, each given by type, display name, code and
 * name; and the transaction date and time.
 */
using System;

namespace GalmeVio.Domain
{
	public interface IEntityTransferElement 
	{
		/// <summary>
		/// EntityType has only a getter, unlike SourceType and DestType, so implementations fix it
		/// themselves.
		/// </summary>
		G.Entities EntityType { get; }
		string EntityCode { get; set; }
		string EntityBarcode { get; set; }
		string EntitySerialNumber { get; set; }
		string EntityName { get; set; }
		string StockItemCode { get; set; }
		double Quantity { get; set; }
		double AvailableQuantity { get; set; }
		G.Entities SourceType { get; set; }
		string SourceTypeDisplayName { get; set; }
		string SourceCode { get; set; }
		string SourceName { get; set; }
		G.Entities DestType { get; set; }
		string DestTypeDisplayName { get; set; }
		string DestCode { get; set; }
		string DestName { get; set; }
		DateTime? TransDate { get; set; }
		DateTime? TransTime { get; set; }
		/// <summary>
		/// Audit, prompt answer and approver values travel with the element, along with flags for
		/// moving attached entities, optionally recursively.
		/// </summary>
		bool IsBarcodeAuditRequired { get; set; }
		string AuditReference { get; set; }
		string LastPromptAnswer { get; set; }
		DateTime? Date1 { get; set; }
		DateTime? Date2 { get; set; }
		/// <summary>
		/// The person-based move flags sit beside strings that keep the original attached location
		/// and cost centre.
		/// </summary>
		bool IsMoveAssetLocationByPerson { get; set; }
		bool IsMoveAssetCostCentreByPerson { get; set; }
		string OriginalPersonAttachedLocation { get; set; }
		string OriginalPersonAttachedCostCentre { get; set; }
		bool IsMovingAttachedEntities { get; set; }
		bool IsMovingAttachedEntitiesRecursively { get; set; }
		string ReponderChildEntitiyCodes { get; set; }
		string ApproverCode { get; set; }
	}
}
