using System;
using System.Collections.Generic;
using GalmeVio.Domain;

namespace GalmeVio.Model
{
    /// <summary>
    /// A data class that represents a single instance of the search results.
    /// </summary>
   public class SearchResults : IComparable<SearchResults>, ISearchResults, ICodeEntity
   {
      public SearchResults()
      {
         // Starting every string at "" lets a fresh instance be compared without a null reference.
         init();
      }

      public SearchResults(string code)
      {
         init();
         this.Code = code;
      }

      public int CompareTo(SearchResults other)
      {
         // String.CompareTo orders by the current culture. A null Code on this instance, or a null
         // other, throws NullReferenceException.
         return this.Code.CompareTo(other.Code);
      }           
      
      public string Code { get; set; }
      public string Barcode { get; set; }
      public string Description { get; set; }

      private void init()
      {
         this.Code   = "";
         this.Barcode = "";
         this.Description = "";
      }
   }

    /// <summary>
    /// A sorter class that enables the collection to be sorted by Code.
    /// </summary>
   public class SearchResultsSorterByCode : IComparer<SearchResults>
   {
      /// <summary>
      /// No null handling: null items or a null Code throw during sorting.
      /// </summary>
      public int Compare( SearchResults x, SearchResults y)
      { 
         return x.Code.CompareTo( y.Code );
      }
   }

   /// <summary>
   /// This type sorts by Barcode only when compared as SearchResultsByBarcode. In a
   /// List&lt;SearchResults&gt; the inherited Code comparison applies.
   /// </summary>
   public class SearchResultsByBarcode : SearchResults, IComparable<SearchResultsByBarcode>
   {
      public int CompareTo(SearchResultsByBarcode other)
      {
         return this.Barcode.CompareTo(other.Barcode);
      }
   }

    /// <summary>
    /// A sorter class that enables the collection to be sorted by Barcode.
    /// </summary>
   public class SearchResultsSorterByBarcode : IComparer<SearchResults>
   {
      public int Compare(SearchResults x, SearchResults y)
      {
         return x.Barcode.CompareTo(y.Barcode);
      }
   }

    /// <summary>
    /// A search result that compares itself by Description.
    /// </summary>
   public class SearchResultsByDescription : SearchResults, IComparable<SearchResultsByDescription>
   {
      /// <summary>
      /// As with the Barcode variant, Description ordering applies only when the element type is
      /// this subclass.
      /// </summary>
      public int CompareTo(SearchResultsByDescription other)
      {
         return this.Description.CompareTo(other.Description);
      }
   }

    /// <summary>
    /// A sorter class that enables the collection to be sorted by Description.
    /// </summary>
   public class SearchResultsSorterByDescription : IComparer<SearchResults>
   {
      public int Compare(SearchResults x, SearchResults y)
      {
         return x.Description.CompareTo(y.Description);
      }
   }
}
