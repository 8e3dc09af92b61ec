/*
 * One audit report row for an asset: code, barcode, description and a 64-bit count.
 */
using GalmeVio.Domain;

namespace GalmeVio.Model
{
    public class AssetAuditReport: IAssetAuditReport
    {
        public string Code { get; set; }

        public string Barcode { get; set; }

        public string Description { get; set; }

        public long Count { get; set; }
    }
}
