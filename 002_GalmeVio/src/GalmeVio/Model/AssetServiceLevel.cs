/*
 * Code and description pair mapped to S_Code and S_Description, the names AssetData uses.
 */
using GalmeVio.Domain;

namespace GalmeVio.Model
{
    public class AssetServiceLevel : IAssetServiceLevel, ICodeEntity
    {
        [DataMapping("S_Code")]
        public string Code { get; set; }

        [DataMapping("S_Description")]
        public string Description { get; set; }
    }
}
