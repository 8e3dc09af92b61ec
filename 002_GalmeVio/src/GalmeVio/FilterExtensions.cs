/*
 * Turns reflected DataMapping attributes into FilterInfo descriptors, and turns a flat list of UI
 * filter rows into a tree of ExpressionNode values. The non-OR rows form a single chain in which
 * each node holds the next one in its Children. The OR rows sit together as the children of the
 * last node in that chain. When there are no non-OR rows, the OR rows become top-level nodes
 * instead.
 */
using GalmeVio.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GalmeVio
{
    using static GalmeVio.G;
    using GalmeVio.Model;

    public static class FilterExtensions
    {
        public static List<FilterInfo> GetFilters(this Type type)
        {
            // Only public properties that carry a DataMapping attribute are included, and each
            // one's column name becomes the Where value.
            return type.GetProperties().Where(m => m.HasDataMappingAttribute()).Select(m => new FilterInfo { PropertyName = m.Name, Where = m.ColumnName(), Type = m.PropertyType }).ToList();
        }

        public static List<FilterInfo> GetEnumFilters(this Type type)
        {
            // Works like GetFilters but reads public fields, so it can be used on enum types whose
            // members carry the attribute.
            return type.GetFields().Where(m => m.HasDataMappingAttribute()).Select(m => new FilterInfo { PropertyName = m.Name, Where = m.ColumnName(), Type = m.FieldType }).ToList();
        }

        public static List<ExpressionNode> FiltersToExpression(this List<ListFilterItem> rows )
        {
            List<ExpressionNode> nodes = new List<ExpressionNode>();
            ExpressionNode node = null;
            // A null or empty list yields an empty node list.
            if (rows != null)
            {
                if (rows.Any())
                {
                    // child always points at the list the next node goes into: first the top-level
                    // list, then the Children of the node just added.
                    List<ExpressionNode> child = nodes;
                    //Inseted  an accurate method to grab the filters with OR.
                    var filtersOr = rows.Where(m => m.IsOrFilter).ToList();
                    var filters = rows.Where(m => !m.IsOrFilter).ToList();
                    if (filters.Any())
                    {
                        for (int i = 0; i < filters.Count; i++)
                        {
                            var row = filters[i];
                            // The operator text is converted with FilterOperators.Equal passed as
                            // the fallback value.
                            node = new ExpressionNode
                            {
                                Property = row.Property,
                                Operator = row.Operator.ToEnum<G.FilterOperators>(G.FilterOperators.Equal),
                                value = row.Value,
                                value2 = row.Value2
                            };
                            // OR rows are attached only under the last non-OR node. If there are
                            // no OR rows, that node's Children is left as constructed.
                            if (i == filters.Count - 1)
                            {
                                List<ExpressionNode> nestedOrChildren = new List<ExpressionNode>();
                                if (filtersOr.Any())
                                {
                                    foreach (var filterOr in filtersOr)
                                    {
                                        var nestedOrChild = new ExpressionNode
                                        {
                                            Property = filterOr.Property,
                                            Operator = filterOr.Operator.ToEnum<G.FilterOperators>(G.FilterOperators.Equal),
                                            value = filterOr.Value, value2 =
                                            filterOr.Value2
                                        };

                                        nestedOrChildren.Add(nestedOrChild);
                                    }
                                    node.Children = nestedOrChildren;
                                }
                            }

                            child.Add(node);
                            // Example: non-OR rows A and B with OR rows C and D give nodes = [A],
                            // A.Children = [B] and B.Children = [C, D].
                            child = node.Children;
                        }
                    }
                    else if (filtersOr.Any())
                    {
                        // Without any non-OR rows, the OR rows are added as siblings in the
                        // top-level list.
                        foreach (var filterOr in filtersOr)
                        {
                            var filterNode = new ExpressionNode
                            {
                                Property = filterOr.Property,
                                Operator = filterOr.Operator.ToEnum<G.FilterOperators>(G.FilterOperators.Equal),
                                value = filterOr.Value,
                                value2 = filterOr.Value2
                            };
                            child.Add(filterNode);
                        }
                    }
                }
            }
            return nodes;
        }
    }
}
