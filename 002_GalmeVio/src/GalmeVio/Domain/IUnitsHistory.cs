/*
 * Declares a units reading for an asset. Its date is a string while its time is a nullable
 * DateTime.
 */
using System;
using GalmeVio;
using GalmeVio.Domain;

namespace GalmeVio.Domain
{
    public interface IUnitsHistory : ICodeEntity
    {
        string Date { get; set; }
        double? Units { get; set; }
        string Asset { get; set; }
        string AssetName { get; set; }
        string Description { get; set; }
        string UnitsTypeCode { get; set; }
        string UnitsType { get; set; }
        DateTime? Time { get; set; }
    }
}
