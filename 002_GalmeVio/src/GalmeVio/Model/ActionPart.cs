/*
 * Holds one part line on an action, with item, product and stock descriptions, quantities and
 * cost. Most properties carry DataMapping attributes that ColumnName and ShortColumnName read by
 * reflection. Unmarked ones, such as Description, fall back to their own property names there.
 */
using System;
using GalmeVio.Domain;

namespace GalmeVio.Model
{
    public class ActionPart: IActionPart
    {
        /// <summary>
        /// Starts four of the nullable numbers at zero instead of null, while ActualPartsCost stays
        /// null until it is set.
        /// </summary>
        public ActionPart()
        {
            UnitCost = default(decimal);
            Quantity = default(double);
            QuantityInStore = default(double);
            QuantityUsed = default(double);
        }
        [DataMapping("S_Code", true)]
        public string Code { get; set; }
        public string Description { get; set; }

        [DataMapping("S_ParentId", true)]
        public string ActionCode { get; set; }

        [DataMapping("C_SourceType")]
        public Char SourceTypeCode { get; set; }

        [DataMapping("S_Type")]
        public string SourceType { get; set; }

        [DataMapping("S_ItemCode")]
        public string ItemCode { get; set; }

        [DataMapping("S_ProductDescription")]
        public string ProductDescription { get; set; }

        [DataMapping("S_StockItemDescription")]
        public string StockItemDescription { get; set; }

        [DataMapping("F_Quantity")]
        public double? Quantity { get; set; }

        [DataMapping("M_UnitCost")]
        public decimal? UnitCost { get; set; }

        public double? QuantityInStore { get; set; }

        public decimal? ActualPartsCost { get; set; }

        public double? QuantityUsed { get; set; }

        public string LocationCode { get; set; }

        public string Location { get; set; }

        public string UserItemCode { get; set; }

        public string UniqueId { get; set; }
    }
}
