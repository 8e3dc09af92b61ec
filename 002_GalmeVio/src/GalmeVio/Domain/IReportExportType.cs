/*
 * Declares a settable ICodeEntity contract of four strings and four non-nullable Boolean flags, so
 * every flag always has a definite true or false value.
 */
using System;
using GalmeVio.Model;
namespace GalmeVio.Domain
{
    /// <summary>
    /// IReportExportType
    /// </summary>
    public interface IReportExportType :ICodeEntity
    {
        string DataType { get; set; }
        string SourceType { get; set; }
        string Description { get; set; }
        Boolean RequireDateRange { get; set; }
        Boolean IsReport { get; set; }
        Boolean IsAllowCustom { get; set; }
        Boolean IsAllowPredefined { get; set; }
        string SavedSearchCode { get; set; }
    }
}
