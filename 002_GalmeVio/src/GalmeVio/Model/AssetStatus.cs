/*
 * Holds a code and description pair with no mapping attributes.
 */
using GalmeVio.Domain;

namespace GalmeVio.Model
{
    public class AssetStatus:IGarveviaStatus, ICodeEntity
    {
        public string Code { get; set; }
        public string Description { get; set; }
    }
}
