/*
 * Stores the meter readings of an asset in the local Realm database, where AssetUnits is keyed by
 * the asset code and holds one AssetUnit per unit type. Readings come either from the server,
 * parsed from text and linked to their UnitTypes record by code, or from an offline edit. For an
 * offline edit a blank reading is made for every stored UnitTypes record and then filled by
 * UpdateEntity. Numbers are parsed with the invariant culture, so a decimal point is expected
 * whatever the phone's language.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GalmeVio.UI.Mobile;
using PelleRel.Common.Interfaces;
using Realms;

namespace PelleRel.Common.LocalModel
{
    /// <summary>
    /// The units (meter readings) of an asset, one per unit type
    /// </summary>
    [Preserve(AllMembers = true)]
    public class AssetUnits : RealmObject, IUpdatable
    {
        #region Constructors
        [Preserve]
        public AssetUnits()
        {
        }

        // Object Constructor usable from code
        public AssetUnits(UIAssetUnitsMini _UIAssetUnitsMini, Realm _Realm)
        {
            Code = _UIAssetUnitsMini.Code;
            // A null Units list from the server gives an asset with no readings instead of an
            // exception.
            foreach (var unit in _UIAssetUnitsMini.Units ?? new List<UIAssetUnits>())
            {
                Units.Add(new AssetUnit(unit, _Realm));
            }
        }

        // Units captured on the phone while offline
        public AssetUnits(UiEntityUpdate _UiEntityUpdate, Realm _Realm)
        {
            Code = _UiEntityUpdate.EntityCode;
            // Every unit type on the phone gets a reading, so UpdateEntity below can set any of
            // them by its code.
            foreach (var unitType in _Realm.All<UnitTypes>())
            {
                Units.Add(new AssetUnit { UnitType = unitType });
            }
            UpdateEntity(_UiEntityUpdate, _Realm);
        }
        #endregion //Constructors

        #region Public Properties
        [PrimaryKey]
        public string Code { get; set; }

        public IList<AssetUnit> Units { get; }
        #endregion //Public Properties

        /// <summary>
        /// Takes the units of the update (one item per unit type code)
        /// </summary>
        public void UpdateEntity(UiEntityUpdate _UiEntityUpdate, Realm _Realm)
        {
            // Readings without a unit type are skipped. A reading changes only when the update
            // holds a value for its type code that parses as a number: "12.5" sets 12.5 and stamps
            // the edit time, while "abc" or a missing key leaves the old value and time.
            foreach (var unit in Units.Where(u => u.UnitType != null))
            {
                if (_UiEntityUpdate.Items.TryGetValue(unit.UnitType.Code, out string value)
                    && double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out double units))
                {
                    unit.CurrentUnits = units;
                    unit.CurrentUnitsEditDateTime = DateTimeOffset.Now;
                }
            }
        }
    }

    /// <summary>
    /// The reading of one unit type of an asset
    /// </summary>
    [Preserve(AllMembers = true)]
    public class AssetUnit : RealmObject, IAssetUnit
    {
        #region Constructors
        [Preserve]
        public AssetUnit()
        {
        }

        public AssetUnit(UIAssetUnits _UIAssetUnits, Realm _Realm)
        {
            // A value that does not parse becomes 0, and a date and time that does not parse
            // becomes DateTimeOffset.MinValue.
            double.TryParse(_UIAssetUnits.CurrentUnits, NumberStyles.Float, CultureInfo.InvariantCulture, out double currentUnits);
            CurrentUnits = currentUnits;
            double.TryParse(_UIAssetUnits.CurrentUnitsEndOfLifeUnits, NumberStyles.Float, CultureInfo.InvariantCulture, out double endOfLifeUnits);
            CurrentUnitsEndOfLifeUnits = endOfLifeUnits;
            DateTimeOffset.TryParse($"{_UIAssetUnits.CurrentUnitsEditDate} {_UIAssetUnits.CurrentUnitsEditTime}", out DateTimeOffset editDateTime);
            CurrentUnitsEditDateTime = editDateTime;
            UnitType = _Realm.Find<UnitTypes>(_UIAssetUnits.UnitTypeCode);
        }
        #endregion //Constructors

        #region Implement IAssetUnit
        public double CurrentUnits { get; set; }
        public double CurrentUnitsEndOfLifeUnits { get; set; }
        public DateTimeOffset CurrentUnitsEditDateTime { get; set; }
        public UnitTypes UnitType { get; set; }
        #endregion
    }
}
