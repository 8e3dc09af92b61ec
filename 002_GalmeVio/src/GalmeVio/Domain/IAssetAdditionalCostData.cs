/*
 * Declares a record with an inherited Code, descriptive strings and nullable Date, Quantity and
 * CostAmount, each of which may be left unset.
 */
using System;

namespace GalmeVio.Domain
{
	public interface IAssetAdditionalCostData : ICodeEntity
	{
		string Description { get; set; }
		string AssetCode { get; set; }
		string AssetDescription { get; set; }
		string FromType { get; set; }
		string FromCode { get; set; }
		DateTime? Date { get; set; }
		int? Quantity { get; set; }
		decimal? CostAmount { get; set; }
		string CostType { get; set; }
	}
}
