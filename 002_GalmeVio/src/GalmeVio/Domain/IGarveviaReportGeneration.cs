/*
 * Declares custom and fixed report printing; both methods return errors through an out string.
 */
namespace GalmeVio.Domain
{
    public interface IGarveviaReportGeneration
    {
        void PrintCustomReport(IReport report, out string lastError);

        void PrintFixedReport(IReport report, out string lastError);
    }
}
