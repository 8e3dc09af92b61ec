namespace PelleRel.Common.Interfaces;

/// <summary>
/// Interface for the stock item object
/// </summary>
public interface IStockItem
{
    /// <summary>
    /// Gets or sets the code
    /// </summary>
    string Code { get; set; }

    /// <summary>
    /// Gets or sets the stock code
    /// </summary>
    string StockCode { get; set; }

    /// <summary>
    /// Gets or sets the stock area type
    /// </summary>
    string StockAreaType { get; set; }

    /// <summary>
    /// Gets or sets the stock area code
    /// </summary>
    string StockAreaCode { get; set; }

    /// <summary>
    /// Gets or sets the description
    /// </summary>
    string StockAreaDescription { get; set; }

    /// <summary>
    /// Gets or sets the quantity on hand
    /// </summary>
    double QuantityOnHand { get; set; }

    /// <summary>
    /// Gets or sets the entered quantity
    /// </summary>
    double Quantity { get; set; }
}
