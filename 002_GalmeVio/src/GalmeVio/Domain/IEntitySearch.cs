/*
 * Declares a saved search over one data type, with ListFilterItem filters, ordering by expression
 * or field and direction, paging, a record cap, and custom-search, author and work group details.
 */
using System;
using System.Collections.Generic;
using GalmeVio.Model;

namespace GalmeVio.Domain
{
	public interface IEntitySearch : ICodeEntity 
	{
		G.Entities DataType { get; set; }
		DateTime DateCreated { get; set; }
		List<ListFilterItem> SearchFilterExpression { get; set; }
		string SearchOrderByExpression { get; set; }
		string SearchOrderByField { get; set; }
		string SearchOrderDirection { get; set; }
		/// <summary>
		/// Count has only a getter, so callers cannot set it and implementations supply it.
		/// </summary>
		int Count { get; }
		string AuthorCode { get; set; }
		int PageNumber { get; set; }
		bool IsSearchOrderAscending { get; set; }
		bool IsCustomSearch { get; set; }
		string CustomSearchId { get; set; }
		string WorkGroupCode { get; set; }
		int MaxRecords { get; set; }
	}
}
