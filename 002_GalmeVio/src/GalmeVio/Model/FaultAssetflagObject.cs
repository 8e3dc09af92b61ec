/*
 * Pairs a scanned barcode with an asset maintenance condition code; marked serializable.
 */
using System;

namespace GalmeVio.Model
{
    [Serializable]
    public class FaultAssetFlag
    {
        public string ScannedBarcode { get; set; }
        public string AssetMaintenanceConditionCode { get; set; }
    }
}
