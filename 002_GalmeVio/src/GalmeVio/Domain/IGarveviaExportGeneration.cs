/*
 * Declares export printing that reports failure through an out error string.
 */
namespace GalmeVio.Domain
{
    public interface IGarveviaExportGeneration
    {
        void PrintExport(IExport report, out string lastError);
    }
}
