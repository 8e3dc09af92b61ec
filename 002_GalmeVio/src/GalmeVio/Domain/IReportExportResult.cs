/*
 * Declares a settable result contract, not an ICodeEntity, holding a success flag, identifying
 * strings, an output path, detail text, and nullable start and end times.
 */
using System;

namespace GalmeVio.Domain
{
    /// <summary>
    /// IReportExportResult
    /// </summary>
    public interface IReportExportResult
    {
        string GUID { get; set; }
        string FileGUID { get; set; }
        bool Success { get; set; }
        string Code { get; set; }
        string Description { get; set; }
        string OutputFullPath { get; set; }
        string ProcessDetails { get; set; }
        DateTime? StartDate { get; set; }
        DateTime? EndDate { get; set; }
    }
}
