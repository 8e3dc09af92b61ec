/*
 * Pairs a code with a flag marking whether it is internal.
 */
using GalmeVio.Domain;

namespace GalmeVio.Model
{
    public class AssetAttached : ICodeEntity
    {
        public bool IsInternal { get; set; }
        public string Code { get; set; }
    }
}
