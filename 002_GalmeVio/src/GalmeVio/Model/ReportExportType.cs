/*
 * Describes one kind of export, including whether it needs a date range, whether it is a report,
 * and whether custom or predefined variants are allowed.
 */
using GalmeVio.Domain;

namespace GalmeVio.Model
{
   /// <summary>
   /// An object representing a reporting type.
   /// </summary>
   public class ReportExportType : IReportExportType, ICodeEntity
   {
      public string DataType { get; set; }
      /// <summary>
      /// A string here, while Report.SourceType is an Entities value.
      /// </summary>
      public string SourceType { get; set; }
      public string Code { get; set; }
      public string Description { get; set; }
      public bool RequireDateRange { get; set; }
      public bool IsReport { get; set; }
      public bool IsAllowCustom { get; set; }
      public bool IsAllowPredefined { get; set; }
      public string SavedSearchCode { get; set; }
   }
}
