using System;
using GalmeVio.Domain;

namespace GalmeVio.Model
{
   /// <summary>
   /// Model class that represents a single globally or user saved search.
   /// This is the richest saved search that is consumed by both server and client code.
   /// </summary>
   public class ReportSearch : ICodeEntity
   {
      /// <summary>
      /// The property names differ from their fields: UserName is filled from S_Description and
      /// Type from S_SearchArea.
      /// </summary>
      [DataMapping("S_Description")]
      public string UserName { get; set; }

      [DataMapping("S_SearchArea")]
      public string Type { get; set; }

      [DataMapping("S_Owner")]
      public string Owner { get; set; }

      /// <summary>
      /// Y_Global maps to a string here, not to the bool used for Y_ flags elsewhere.
      /// </summary>
      [DataMapping("Y_Global")]
      public string IsGlobal { get; set; }

      [DataMapping("S_Code")]
      public string Code { get; set; }
   }
}
