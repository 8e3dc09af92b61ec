/*
 * Declares an action part as settable fields on top of ICodeEntity: descriptions, action and item
 * codes, code-and-name pairs for source type and location, and nullable quantities and costs where
 * null means no value was given.
 */
namespace GalmeVio.Domain
{
    public interface IActionPart : ICodeEntity
    {

        string Description { get; set; }

        string ActionCode { get; set; }

        char SourceTypeCode { get; set; }

        string SourceType { get; set; }

        string ItemCode { get; set; }

        string ProductDescription { get; set; }

        string StockItemDescription { get; set; }

        double? Quantity { get; set; }

        double? QuantityUsed { get; set; }

        string LocationCode { get; set; }

        string Location { get; set; }

        string UserItemCode { get; set; }

        string UniqueId { get; set; }

        decimal? UnitCost { get; set; }

        double? QuantityInStore { get; set; }

        decimal? ActualPartsCost { get; set; }

    }
}
