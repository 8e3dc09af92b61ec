/*
 * Declares a coded record with its own int Key, tied to an asset by AssetCode, holding nullable
 * unit counts as doubles and a separate nullable edit date and time.
 */
using System;

namespace GalmeVio.Domain
{
	public interface IAssetUnits : ICodeEntity
	{
		int Key { get; set; }
		string AssetCode { get; set; }
		double? CurrentUnits { get; set; }
		DateTime? CurrentUnitsEditDate { get; set; }
		DateTime? CurrentUnitsEditTime { get; set; }
		double? CurrentUnitsEndOfLifeUnits { get; set; }
		string UnitTypeCode { get; set; }
		string UnitType { get; set; }
	}
}
