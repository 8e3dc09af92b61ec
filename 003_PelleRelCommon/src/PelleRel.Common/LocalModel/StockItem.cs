/*
 * Keeps the quantity of one stock in one stock area as a Realm object. The object is built either
 * from a server summary row or from an entity update sent from the phone. UpdateEntity applies the
 * fields of such an update: area type and code only when they are non-empty, and a new quantity
 * worked out from the update's action. Quantity and QuantityOnHand always receive the same new
 * value, and both are left alone when no number can be worked out.
 */
using System;
using System.Globalization;
using PelleRel.Common.Interfaces;
using Realms;

#nullable disable

namespace PelleRel.Common.LocalModel
{
    /// <summary>
    /// The quantity of a stock held in one stock area
    /// </summary>
    [Preserve(AllMembers = true, Conditional = false)]
    public class StockItem : RealmObject, IStockItem, IUpdatable
    {
        /// <summary>
        /// Primary key: adding another item with the same Code and update enabled replaces the
        /// stored one.
        /// </summary>
        [PrimaryKey]
        [Preserve]
        public string Code { get; set; }
        /// <summary>
        /// Indexed because it holds the primary key of the Stock, which the update constructor
        /// looks up.
        /// </summary>
        [Indexed]
        [Preserve]
        public string StockCode { get; set; }
        [Preserve]
        public string StockAreaType { get; set; }
        [Preserve]
        public string StockAreaCode { get; set; }
        [Preserve]
        public string StockAreaDescription { get; set; }
        [Preserve]
        public double QuantityOnHand { get; set; }
        [Preserve]
        public double Quantity { get; set; }
        [Preserve]
        public Stock Stock { get; set; }

        [Preserve]
        public StockItem()
        {
        }

        /// <summary>
        /// Copies a server row field by field. Stock is not linked here, so it stays null unless
        /// set later.
        /// </summary>
        public StockItem(GalmeVio.UI.Mobile.UiStockItemMini _UiStockItemMini)
        {
            Code = _UiStockItemMini.Code;
            StockCode = _UiStockItemMini.StockCode;
            StockAreaType = _UiStockItemMini.StockAreaTypeCode;
            StockAreaCode = _UiStockItemMini.StockAreaCode;
            StockAreaDescription = _UiStockItemMini.ItemDescription;
            QuantityOnHand = _UiStockItemMini.QuantityOnHand;
            Quantity = _UiStockItemMini.Quantity;
        }

        /// <summary>
        /// Find returns null when no Stock has this code, so Stock can be null. Quantity is still 0
        /// when UpdateEntity runs, so a stock take with only Additional "4" gives 0 + 4 = 4.
        /// </summary>
        public StockItem(GalmeVio.UI.Mobile.UiEntityUpdate _UiEntityUpdate, Realm _Realm)
        {
            Code = _UiEntityUpdate.PhoneCode;
            StockCode = _UiEntityUpdate.EntityCode;
            Stock = _Realm.Find<Stock>(StockCode);
            UpdateEntity(_UiEntityUpdate, _Realm);
        }

        public void UpdateEntity(GalmeVio.UI.Mobile.UiEntityUpdate _UiEntityUpdate, Realm _Realm)
        {
            string lValue;

            // A missing key leaves lValue null, so a missing or empty value keeps the current area
            // type. The next call resets lValue, so no value carries over from one key to the
            // next.
            _UiEntityUpdate.Items.TryGetValue("StockAreaType", out lValue);
            if (!String.IsNullOrEmpty(lValue))
            {
                StockAreaType = lValue;
            }

            _UiEntityUpdate.Items.TryGetValue("StockAreaCode", out lValue);
            if (!String.IsNullOrEmpty(lValue))
            {
                StockAreaCode = lValue;
            }

            // Gives NaN for a missing key or text that won't parse. Parsing uses the invariant
            // culture, so "2.5" reads as 2.5 whatever the phone's locale. Example move: Quantity
            // 10 and moved "3" give 10 - 3 = 7.
            double Number(string _Key) => _UiEntityUpdate.Items.TryGetValue(_Key, out string lNumber) && double.TryParse(lNumber, NumberStyles.Float, CultureInfo.InvariantCulture, out double lResult) ? lResult : double.NaN;
            // a move takes the moved quantity from the source; a stock take sets the total counted (Total, else Quantity, else on hand + Additional)
            double quantity = _UiEntityUpdate.PellerelAction == GalmeVio.G.PelleRelAction.StockMove.ToString() ? Quantity - Number("Quantity")
                : !double.IsNaN(Number("Total")) ? Number("Total") : !double.IsNaN(Number("Quantity")) ? Number("Quantity") : Quantity + Number("Additional");
            // NaN marks that no number was found, for example a move without Quantity, or a take
            // with none of Total, Quantity or Additional. In that case both quantities keep their
            // old values.
            if (!double.IsNaN(quantity))
            {
                Quantity = quantity;
                QuantityOnHand = quantity;
            }
        }
    }
}
