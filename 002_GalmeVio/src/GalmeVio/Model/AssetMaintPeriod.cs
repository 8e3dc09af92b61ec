/*
 * Bare code and description pair with no mapping attributes.
 */
using GalmeVio.Domain;

namespace GalmeVio.Model
{
    public class AssetMaintPeriod:IGarveviaStatus, ICodeEntity
    {
        public string Code { get; set; }
        public string Description { get; set; }
    }
}
