using System;
using PelleRel.Common.LocalModel;

namespace PelleRel.Common.Interfaces;

/// <summary>
/// Interface for the Asset object
/// </summary>
public interface IAsset : IAssetSummary, ISummaryListItem, IMoreText, IAssetAuditSummary, IExtraDetails
{
    /// <summary>
    /// Gets or sets the product code
    /// </summary>
    string ProductCode { get; set; }

    /// <summary>
    /// Gets or sets the asset type code
    /// </summary>
    string AssetTypeCode { get; set; }

    /// <summary>
    /// Gets or sets the cost centre code
    /// </summary>
    string CostCentreCode { get; set; }

    /// <summary>
    /// Gets or sets the default location code
    /// </summary>
    string DefLocationCode { get; set; }

    /// <summary>
    /// Gets or sets the presets code
    /// </summary>
    string PresetsCode { get; set; }

    /// <summary>
    /// Gets or sets the location code
    /// </summary>
    string LocationCode { get; set; }

    /// <summary>
    /// Gets or sets the location latitude
    /// </summary>
    double LocationLatitude { get; set; }

    /// <summary>
    /// Gets or sets the location longitude
    /// </summary>
    double LocationLongitude { get; set; }

    /// <summary>
    /// Gets or sets the latitude
    /// </summary>
    double Latitude { get; set; }

    /// <summary>
    /// Gets or sets the longitude
    /// </summary>
    double Longitude { get; set; }

    /// <summary>
    /// Gets or sets the user key 1
    /// </summary>
    string UserKey1 { get; set; }

    /// <summary>
    /// Gets or sets the user key 2
    /// </summary>
    string UserKey2 { get; set; }

    /// <summary>
    /// Gets or sets the user date 1
    /// </summary>
    DateTimeOffset? UserDate1 { get; set; }

    /// <summary>
    /// Gets or sets the user date 2
    /// </summary>
    DateTimeOffset? UserDate2 { get; set; }

    /// <summary>
    /// Gets or sets the supplier code
    /// </summary>
    string SupplierCode { get; set; }

    /// <summary>
    /// Gets or sets whether the RFID tag is hex/ascii encoded
    /// </summary>
    bool IsRFIDASCII { get; set; }
}
