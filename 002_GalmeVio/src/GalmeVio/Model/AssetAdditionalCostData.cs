/*
 * Holds one additional cost entry against an asset: its source as FromType and FromCode, an
 * optional date and quantity, and a nullable amount with its cost type.
 */
using System;
using GalmeVio.Domain;

namespace GalmeVio.Model
{
    public class AssetAdditionalCostData : IAssetAdditionalCostData
    {
        public string Code { get; set; }

        public string Description { get; set; }

        public string AssetCode { get; set; }

        public string AssetDescription { get; set; }

        public string FromType { get; set; }

        public string FromCode { get; set; }

        public DateTime? Date { get; set; }

        public int? Quantity { get; set; }

        public decimal? CostAmount { get; set; }

        public string CostType { get; set; }
    }
}
