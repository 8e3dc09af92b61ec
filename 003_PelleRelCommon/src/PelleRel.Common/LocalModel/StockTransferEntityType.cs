/*
 * Keeps a fixed list of four entity kinds in Realm. Each entry answers the listable-entity members
 * with its display text, and InitialiseTable replaces the stored list.
 */
using System;
using PelleRel.Common.Diagnostics;
using Realms;

#nullable disable

namespace PelleRel.Common.LocalModel
{
    [Preserve(AllMembers = true, Conditional = false)]
    public class StockTransferEntityType : RealmObject, BRARENEX.MobileBase.Interface.IListableEntity, BRARENEX.MobileBase.Interface.IEntity
    {
        public const string ShortListType = "StockTransferEntityType";
        [PrimaryKey]
        [Preserve]
        public string Code { get; set; }
        [Preserve]
        public string Data { get; set; }

        [Preserve]
        public StockTransferEntityType()
        {
        }

        public StockTransferEntityType(string _Entity)
        {
            Code = _Entity;
            // Only CostCentre gets a spaced label. For example, "People" is stored with Data
            // "People", while "CostCentre" shows as "Cost Centre".
            Data = _Entity == nameof(GalmeVio.G.Entities.CostCentre) ? @"Cost Centre" : _Entity;
        }

        public override string ToString() => Data;

        public static void InitialiseTable(Realm _Realm)
        {
            try
            {
                using (var localTransaction = _Realm.BeginWrite())
                {
                    // Clearing and re-adding inside one write transaction replaces the table as a
                    // unit. If anything throws before Commit, disposing the transaction rolls the
                    // changes back.
                    _Realm.RemoveAll<StockTransferEntityType>();
                    _Realm.Add(new StockTransferEntityType(nameof(GalmeVio.G.Entities.Location)));
                    _Realm.Add(new StockTransferEntityType(nameof(GalmeVio.G.Entities.People)));
                    _Realm.Add(new StockTransferEntityType(nameof(GalmeVio.G.Entities.CostCentre)));
                    _Realm.Add(new StockTransferEntityType(nameof(GalmeVio.G.Entities.Asset)));
                

                    localTransaction.Commit();
                }
            }
            catch (Exception localException)
            {
                Log.Exception(localException);
                // Rethrown after logging so callers still see the failure.
                throw;
            }
        }

        public string DisplayName => Data;
        public string Description => Data;
        public string HierarchyName => Data;
        public string Barcode => string.Empty;
        public bool IsSelectable => true;
        /// <summary>
        /// PhoneCode reads and writes the primary key Code itself.
        /// </summary>
        public string PhoneCode { get => Code; set => Code = value; }
        public string EntityTypeAbbr { get => ShortListType; }
    }
}
