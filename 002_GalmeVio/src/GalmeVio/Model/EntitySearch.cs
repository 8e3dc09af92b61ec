/*
 * Holds the settings of one entity search: data type, filter items, order-by text, paging, author
 * and custom-search options. The constructor fills the defaults: author from
 * G.DefaultSearchAuthor, an empty filter list and order text, and page 1. A null filter list is
 * recreated on read, and Code and IsSearchOrderAscending are recomputed on each read.
 */
using System;
using System.Collections.Generic;

using GalmeVio.Domain;

namespace GalmeVio.Model
{
    [Serializable()]
    public class EntitySearch : IEntitySearch
    {
        private string code;        
        private List<ListFilterItem> searchFilterExpression;
        private string searchOrderByExpression;

        public EntitySearch() 
        { 
            AuthorCode = G.DefaultSearchAuthor;
            searchFilterExpression = new List<ListFilterItem>();
            searchOrderByExpression = "";
            PageNumber = 1;
            CustomSearchId = "";
        }

        public G.Entities DataType { get; set; }
        
        public List<ListFilterItem> SearchFilterExpression
        {
            get { return searchFilterExpression ?? (searchFilterExpression = new List<ListFilterItem>()); }
            set { searchFilterExpression = value; }
        } 

        public string Code
        {
            get
            {
                // Rebuilt on every read, so a value passed to the setter is overwritten; the month
                // and day are unpadded, so Asset, 3 November and two filters give "Asset_113_2",
                // and 13 January gives "113" too.
                code = this.DataType.ToString() + "_" + string.Format("{0}", DateCreated.Month)
                    + string.Format("{0}", DateCreated.Day) + "_" + this.Count.ToString();
                return code;
            }
            set { code = value; }
        }

        public DateTime DateCreated { get; set; }

        public string SearchOrderByExpression
        {
            get { return searchOrderByExpression; }
            set { searchOrderByExpression = value; }
        }

        public string SearchOrderByField { get; set; }

        public string SearchOrderDirection { get; set; }

        public int Count
        {
            get
            {
                if (this.SearchFilterExpression == null) return 0;
                else return this.SearchFilterExpression.Count;
            }
        }

        public string AuthorCode { get; set; }

        public int PageNumber { get; set; }

        public bool IsSearchOrderAscending
        {
            get
            {
                // Empty order text counts as ascending; otherwise the text is split on whitespace,
                // and any token equal to DESC in any letter case, as in "Name desc", makes the
                // result false.
                if (string.IsNullOrEmpty(searchOrderByExpression)) return true;

                string[] tokens = searchOrderByExpression.Split();
                foreach (String token in tokens)
                    if (token.ToUpper().Equals("DESC")) return false;

                return true;
            }
            set { }
        }

        public bool IsCustomSearch { get; set; }

        public string CustomSearchId { get; set; }

        public string WorkGroupCode { get; set; }

        public int MaxRecords { get; set; }
    }
}
