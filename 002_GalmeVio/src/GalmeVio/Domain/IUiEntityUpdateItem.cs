/*
 * Declares a coded update item holding a job code and a data string.
 */
using GalmeVio;

namespace GalmeVio.Domain
{
    public interface IUiEntityUpdateItem : ICodeEntity
    {
        string S_JobCode { get; set; }
        string S_Data { get; set; }
    }
}
