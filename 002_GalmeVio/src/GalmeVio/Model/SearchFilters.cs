/*
 * Carries one search filter condition together with the UI details needed to show it, such as the
 * preferred control, option and operator lists, mask, length and folder settings. The constructor
 * presets the UI type to textbox and both Entities-related members to None.
 */
using System;
using System.Collections.Generic;
using GalmeVio.Domain;
using static GalmeVio.G;

namespace GalmeVio.Model
{
    /// <summary>
    /// Sends extended search filter info to the UI in addition to query conditions.
    /// </summary>
    [Serializable]
   public class SearchFilterExtended : ISearchFilterExtended, IListFilterItem
   {
      public SearchFilterExtended()
      {
         // Stores the enum name as a string, here "textbox".
         this.PreferredUi = UiClass.textbox.ToString();
         this.OptionList = new List<ShortListItem>();
         this.FilterOperatorsList = new List<ShortListItem>();
         this.ChildFolderType = Entities.None;
         // The same None value is held twice, as an enum in ChildFolderType and as its name in
         // ChildModelType; the constructor sets both, but later assignments are not kept in step.
         this.ChildModelType = Entities.None.ToString();
      }

      public string FieldValueFormatted { get; set; }
      public string FieldValueFormatted2 { get; set; }
      public string FieldAlias { get; set; }
      public string PreferredUi { get; set; }
      public string MapField { get; set; }
      public string ChildModelType { get; set; }
      public bool AllowFolderTree { get; set; }
      public string EditMask { get; set; }

      public int DisplayIndex { get; set; }
      public List<ShortListItem> FilterOperatorsList { get; set; }
      public List<ShortListItem> OptionList { get; set; }
      public int MaxLength { get; set; }
      public bool IsMandatory { get; set; }
      /// <summary>
      /// Not created by the constructor, unlike the two ShortListItem lists, so it is null until
      /// assigned.
      /// </summary>
      public List<string> ChildFolderCodes { get; set; }
      public bool HasMetaData { get; set; }
      public bool IsAllowOrderBy { get; set; }
      public bool IsIncludeClause { get; set; }
      public string FilterUserKey { get; set; }

      public string Id { get; set; }
      /// <summary>
      /// Operator, Property, Value, Value2 and IsOrFilter form the filter condition itself; Value
      /// and Value2 are untyped objects.
      /// </summary>
      public string Operator { get; set; }
      public string Property { get; set; }
      public object Value { get; set; }
      public object Value2 { get; set; }
      /// <summary>
      /// The relative date settings are strings here, whereas SavedSearchMatchOn holds them as
      /// ints.
      /// </summary>
      public string RelativeDateScope { get; set; }
      public string RelativeDateType { get; set; }
      public int ReletiveDateInterval { get; set; }
      public Entities ChildFolderType { get; set; }
      public bool IsOrFilter { get; set; }
      public string SelTypeName { get; set; }
      public string ChildTypeDisplayName { get; set; }

      public int IncludeBelow { get; set; }
   }
}
