/*
 * Declares a single check that takes an IReport and answers whether custom results are allowed.
 */
using GalmeVio.Model;

namespace GalmeVio.Domain
{
    public interface IExportSourceTypes
    {
        bool AllowCustomResults(IReport report);
    }
}
