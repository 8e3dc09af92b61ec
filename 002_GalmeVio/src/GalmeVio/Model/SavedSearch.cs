/*
 * Defines a saved search header and SavedSearchMatchOn, which holds one match condition of a
 * search. SavedSearchMatchOn exposes its relative date settings both as raw ints and as enum names
 * derived from them.
 */
using System;
using GalmeVio.Domain;
using static GalmeVio.G;

namespace GalmeVio.Model
{
	/// <summary>
	/// Model class that represents a single globally or user saved search.
	/// This is the richest saved search that is consumed by both server and client code.
	/// </summary>
	public class SavedSearch : ISavedSearch, ICodeEntity
    {
        /// <summary>
        /// Every string property except Code starts as "", so consumers can read them without null
        /// checks; Code stays null until it is assigned.
        /// </summary>
        public SavedSearch()
        {
			Description = "";
			Type = "";
			PresetClass = "";
			PresetClassName = "";
			Area = "";
			Owner = "";
			OwnerName = "";
			GridOptionsString = "";
		}

		[DataMapping("S_Code", true)]
		public string Code { get; set; }

		[DataMapping("S_Description", true)]
		public string Description { get; set; }

		[DataMapping("S_Context", true)]
		public string Type { get; set; }

		[DataMapping("S_PresetClass", true)]
		public string PresetClass { get; set; }

		/// <summary>
		/// PresetClassName and OwnerName carry no DataMapping, so they are not tied to a source
		/// field the way PresetClass and Owner are.
		/// </summary>
		public string PresetClassName { get; set; }

		[DataMapping("S_SearchArea", true)]
		public string Area { get; set; }
		
		[DataMapping("S_Owner", true)]
		public string Owner { get; set; }
		
		public string OwnerName { get; set; }

		[DataMapping("Y_Global", true)]
		public bool IsGlobal { get; set; }
		
		/// <summary>
		/// IsDefaultSearch and GridOptionsString are likewise unmapped.
		/// </summary>
		public bool IsDefaultSearch { get; set; }
		public string GridOptionsString { get; set; }
   }

   /// <summary>
   /// One condition of a saved search, giving the field, operator, From/To bounds, the parent
   /// search Code, and the relative date and boolean settings.
   /// </summary>
   public class SavedSearchMatchOn : ISavedSearchMatchOn, ICodeEntity
   {
      public string Code { get; set; }
      public string FieldName { get; set; }
      public string FieldAlias { get; set; }
      public int MatchScope { get; set; }
      public string OperatorName { get; set; }
      public string OperatorAlias { get; set; }
      public object From { get; set; }
      public object To { get; set; }
      public string ParentCode { get; set; }
      public int DataType { get; set; }
      public string DataTypeName { get; set; }
      public int IncludeBelow { get; set; }
      public int RelativeDateScope { get; set; }

      /// <summary>
      /// Enum.Parse accepts the numeric text of the int, so a value with no named member returns
      /// the number itself; for example 99 yields "99" rather than throwing.
      /// </summary>
      public string RelativeDateScopeName
      {
       get
       {
        G.RelativeDateScope l_enum = (G.RelativeDateScope) Enum.Parse(typeof (G.RelativeDateScope), this.RelativeDateScope.ToString());
        return l_enum.ToString();
       } 
      }

      public int RelativeDateType { get; set; }
      public int RelativeValue { get; set; }
      public string RelativeDateTypeName
      {
        get
        {
          // Works the same way as RelativeDateScopeName, using the RelativeDateType enum.
          G.RelativeDateType l_enum = (G.RelativeDateType) Enum.Parse(typeof (G.RelativeDateType), this.RelativeDateType.ToString());
          return l_enum.ToString();
            
        } 
      }      

      /// <summary>
      /// A char that defaults to '\0' when never set; BooleanTypeName is stored separately and is
      /// not derived from it.
      /// </summary>
      public char BooleanType { get; set; }
      public string BooleanTypeName { get; set; }
      public int CriteriaType { get; set; }
      public bool IncludeClause { get; set; }
   }
}
