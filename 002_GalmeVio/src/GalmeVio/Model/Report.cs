/*
 * Describes one report request: its identity, the entity areas it covers, an optional date window,
 * the saved search and filter expression that select its data, and where its output file goes. All
 * members are plain auto-properties.
 */
using System;
using System.Collections.Generic;
using GalmeVio.Domain;
using static GalmeVio.G;

namespace GalmeVio.Model
{
   /// <summary>
   /// An object representing a reporting header or summary detail.
   /// Stored in the Report Export Queue.
   /// </summary>
   public class Report : IReport, ICodeEntity
   {
      public string OutputFileName { get; set; }
      public List<ExpressionNode> FilterExpression { get; set; }

      public string Code { get; set; }

      public string Description { get; set; }

      /// <summary>
      /// AreaType and CustomAreaType are independent Entities values and neither is filled from the
      /// other.
      /// </summary>
      public Entities AreaType { get; set; }
      public Entities CustomAreaType { get; set; }

      public Entities SourceType { get; set; }

      public bool RequireDateRange { get; set; }
      public bool IsCustom { get; set; }
      public string OutputFullPath { get; set; }
      /// <summary>
      /// StartDate and EndDate are nullable, so RequireDateRange alone does not guarantee that
      /// either date is set.
      /// </summary>
      public DateTime? StartDate { get; set; }
      public DateTime? EndDate { get; set; }
      public SavedSearch Search { get; set; }
      public ReportScope DataSource { get; set; }
   }
}
