using GalmeVio.Model;
namespace GalmeVio.Domain
{
    /// <summary>
    /// IReportSearchRepository
    /// </summary>
    public interface IReportSearchRepository
    {
        /// <summary>
        /// SaveReportSearch
        /// </summary>
        bool SaveReportSearch(ReportSearch reportSearch);
    }
}
