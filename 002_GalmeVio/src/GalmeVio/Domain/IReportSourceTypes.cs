namespace GalmeVio.Domain
{
    /// <summary>
    /// IReportSourceTypes
    /// </summary>
    public interface IReportSourceTypes
    {
        /// <summary>
        /// AllowCustomResults
        /// </summary>
        bool AllowCustomResults(IReport report);
    }
}
