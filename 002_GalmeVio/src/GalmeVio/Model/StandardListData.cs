/*
 * Represents one entry of a standard list, with its code, owning list code, description and sort
 * order mapped to source fields.
 */
using GalmeVio.Domain;

namespace GalmeVio.Model
{
   /// <summary>
   /// Model class that represents a single standard list item.
   /// </summary>
   public class StandardListData : IStandardList, ICodeEntity
   {
      /// <summary>
      /// DisplayColour and IsGlobal carry no DataMapping and are not tied to a source field.
      /// </summary>
      public string DisplayColour { get; set; }
      [DataMapping("S_Code")]
      public string Code { get; set; }
      public bool IsGlobal { get; set; }
      [DataMapping("S_StdListCode")]
      public string StdListCode { get; set; }
      [DataMapping("S_Description")]
      public string Description { get; set; }
      [DataMapping("I_Order")]
      public int Order { get; set; }
   }
}
