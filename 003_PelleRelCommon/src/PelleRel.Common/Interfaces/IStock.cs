namespace PelleRel.Common.Interfaces;

/// <summary>
/// Interface for the stock object
/// </summary>
public interface IStock
{
    /// <summary>
    /// Gets or sets the code
    /// </summary>
    string Code { get; set; }

    /// <summary>
    /// Gets or sets the barcode
    /// </summary>
    string Barcode { get; set; }

    /// <summary>
    /// Gets or sets the description
    /// </summary>
    string Description { get; set; }

    /// <summary>
    /// Gets or sets the serial number
    /// </summary>
    string SerialNumber { get; set; }

    /// <summary>
    /// Gets or sets the alternate code
    /// </summary>
    string AlternateCode { get; set; }

    /// <summary>
    /// Gets or sets the product code
    /// </summary>
    string ProductCode { get; set; }

    /// <summary>
    /// Gets or sets the stock type code
    /// </summary>
    string StockTypeCode { get; set; }

    /// <summary>
    /// Gets or sets the supplier
    /// </summary>
    string SupplierCode { get; set; }
}
