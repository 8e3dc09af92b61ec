/*
 * Result of a bulk operation on one entity type: the codes it covered, its error messages and an
 * output file path.
 */
using System.Collections.Generic;
using GalmeVio;

namespace GalmeVio.Model
{
    public interface IBulkResult
    {
        string Code { get; set; }
        List<string> EntityCodes { get; set; }
        G.Entities EntityType { get; set; }
        List<string> Errors { get; set; }
        string OutputFullPath { get; set; }
    }
}
