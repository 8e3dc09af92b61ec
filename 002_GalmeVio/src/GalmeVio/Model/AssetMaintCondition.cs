/*
 * Holds a code and description pair, neither with mapping attributes.
 */
using GalmeVio.Domain;

namespace GalmeVio.Model
{
    public class AssetMaintCondition:IGarveviaStatus, ICodeEntity
    {
        public string Code { get; set; }
        public string Description { get; set; }
    }
}
