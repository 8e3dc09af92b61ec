/*
 * Maps a property type to the filter operators that may be offered for it. The table starts with
 * fixed lists for strings, dates, bytes, ints, booleans, chars and two model types. The
 * constructor then reuses the int list for nullable int, decimal, nullable decimal, double and
 * nullable double. AddFilter extends the table and GetFilters reads it, falling back to Equal
 * alone for a type with no entry.
 */
using Global = GalmeVio.G;
using GalmeVio.Domain;	
using System.Collections.Generic;
using System;

namespace GalmeVio.Model
{	
	public class FilterOptions : IFilterOptions
	{
		/// <summary>
		/// The field initializer has already run, so the int entry exists here. These five keys
		/// share the very same list object as int, not a copy, so an operator added to any of them
		/// through AddFilter appears for all six.
		/// </summary>
		public FilterOptions()
		{			
			_filters.Add(typeof(int?), _filters[typeof(int)]);
			_filters.Add(typeof(decimal), _filters[typeof(int)]);
			_filters.Add(typeof(decimal?), _filters[typeof(int)]);
			_filters.Add(typeof(double), _filters[typeof(int)]);
			_filters.Add(typeof(double?), _filters[typeof(int)]);
		}

		private readonly Dictionary<Type,List<Global.FilterOperators>> _filters = new Dictionary<Type,List<Global.FilterOperators>>()
		{														
			{ typeof(string),new List<Global.FilterOperators>(){ Global.FilterOperators.Equal,Global.FilterOperators.NotEqual,Global.FilterOperators.Contains,Global.FilterOperators.NotContains,Global.FilterOperators.IsWithinTheRange,Global.FilterOperators.IsOutsideTheRange}},
			{ typeof(DateTime),new List<Global.FilterOperators>(){ Global.FilterOperators.DateIsEqualTo,Global.FilterOperators.DateIsNotEqualTo,Global.FilterOperators.IsWithinTheRange,Global.FilterOperators.IsOutsideTheRange,Global.FilterOperators.DateIsWithinTheRelativeRange,Global.FilterOperators.DateIsOutsideTheRelativeRange}},
			{ typeof(DateTime?),new List<Global.FilterOperators>(){ Global.FilterOperators.DateIsEqualTo,Global.FilterOperators.DateIsNotEqualTo,Global.FilterOperators.IsWithinTheRange,Global.FilterOperators.IsOutsideTheRange,Global.FilterOperators.DateIsWithinTheRelativeRange,Global.FilterOperators.DateIsOutsideTheRelativeRange}},
			{ typeof(byte),new List<Global.FilterOperators>(){ Global.FilterOperators.Equal,Global.FilterOperators.NotEqual,Global.FilterOperators.IsWithinTheRange,Global.FilterOperators.IsOutsideTheRange}},
			{ typeof(ModelSelection),new List<Global.FilterOperators>(){ Global.FilterOperators.Equal,Global.FilterOperators.NotEqual,Global.FilterOperators.Contains,Global.FilterOperators.NotContains}},
			{ typeof(int),new List<Global.FilterOperators>(){ Global.FilterOperators.Equal,Global.FilterOperators.NotEqual,Global.FilterOperators.IsWithinTheRange,Global.FilterOperators.IsOutsideTheRange}},
			{ typeof(bool),new List<Global.FilterOperators>(){ Global.FilterOperators.Equal,Global.FilterOperators.NotEqual}},
			{ typeof(SpecialCaseFilter),new List<Global.FilterOperators>(){ Global.FilterOperators.Contains,Global.FilterOperators.NotContains}},			
			{ typeof(char),new List<Global.FilterOperators>(){ Global.FilterOperators.Equal,Global.FilterOperators.NotEqual}},			
		};

		/// <summary>
		/// Appends without checking for duplicates; a type with no entry gets a new list holding
		/// just this operator.
		/// </summary>
		public void AddFilter(Type type,Global.FilterOperators filterOperator)
		{
			if(_filters.ContainsKey(type))
			{
				_filters[type].Add(filterOperator);
			}
			else
			{
				_filters[type] = new List<Global.FilterOperators>(){ filterOperator};
			}
		}

		/// <summary>
		/// Returns the stored list itself, so a caller that changes it changes the table; the
		/// Equal-only fallback is a fresh list on each call and is not stored.
		/// </summary>
		public List<Global.FilterOperators> GetFilters(Type type)
		{
			if(_filters.ContainsKey(type))
			{
				return _filters[type];
			}
			return new List<Global.FilterOperators>(){ Global.FilterOperators.Equal };
		}
	}
}
