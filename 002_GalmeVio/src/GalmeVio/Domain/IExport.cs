/*
 * Declares an export definition on ICodeEntity: description, output path, custom and filter
 * switches, a saved search, area and source entity kinds, a report scope and a filter expression
 * list.
 */
using GalmeVio.Model;
using System.Collections.Generic;

namespace GalmeVio.Domain
{
    public interface IExport : ICodeEntity
    {
        string Description { get; set; }
        G.Entities AreaType { get; set; }
        G.Entities SourceType { get; set; }
        string OutputFullPath { get; set; }
        bool IsCustom { get; set; }
        bool IsAllowedDataFilters { get; set; }
        SavedSearch Search { get; set; }
        G.Entities SearchAreaType { get; set; }
        G.ReportScope DataSource { get; set; }
        List<ExpressionNode> FilterExpression { get; set; }
    }
}
