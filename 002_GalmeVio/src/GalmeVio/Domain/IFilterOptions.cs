/*
 * Declares a registry that records and returns filter operators per Type.
 */
using System;
using System.Collections.Generic;

namespace GalmeVio.Domain
{
    public interface IFilterOptions
    {
        void AddFilter(Type type, G.FilterOperators filterOperator);
        List<G.FilterOperators> GetFilters(Type type);

    }
}
