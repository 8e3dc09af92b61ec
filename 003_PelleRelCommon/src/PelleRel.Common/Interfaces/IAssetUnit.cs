using System;
using PelleRel.Common.LocalModel;

namespace PelleRel.Common.Interfaces;

/// <summary>
/// Assets Unit interface object
/// </summary>
public interface IAssetUnit
{
    /// <summary>
    /// Gets or sets the current units
    /// </summary>
    double CurrentUnits { get; set; }   

    /// <summary>
    /// Gets or sets the current units sometimes referred to as Operating Capacity
    /// </summary>
    double CurrentUnitsEndOfLifeUnits { get; set; }

    /// <summary>
    /// Gets or sets the current units edit date time
    /// </summary>
    DateTimeOffset CurrentUnitsEditDateTime { get; set; }

    /// <summary>
    /// Gets or sets the unit type of the asset
    /// </summary>
    UnitTypes UnitType { get; set; }
}
