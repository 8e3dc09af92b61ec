/*
 * Minimal entity exposing only a Code mapped to the S_Code column.
 */
using GalmeVio.Domain;

namespace GalmeVio.Model
{
    public class CodeEntity : ICodeEntity
    {
        [DataMapping("S_Code")]
        public string Code { get; set; }
    }
}
