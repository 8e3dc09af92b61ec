using System;
using System.Collections.Generic;
using GalmeVio.Domain;

namespace GalmeVio.Model
{
   /// <summary>
   /// An object representing a reporting completed results detail.
   /// Stored in the Report Export Result Message Queue.
   /// </summary>
   public class ReportExportResult : IReportExportResult
   {
      /// <summary>
      /// Both identifiers are plain strings, so nothing here checks that they hold a valid GUID
      /// format.
      /// </summary>
      public string GUID { get; set; }
      public string FileGUID { get; set; }
      public bool Success { get; set; }
      public string Code { get; set; }
      public string Description { get; set; }
      public string OutputFullPath { get; set; }
      public string ProcessDetails { get; set; }
      /// <summary>
      /// Either date may be null, for example while the export has not finished.
      /// </summary>
      public DateTime? StartDate { get; set; }
      public DateTime? EndDate { get; set; }
   }
}
