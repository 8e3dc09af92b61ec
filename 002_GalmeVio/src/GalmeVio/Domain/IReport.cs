/*
 * Declares a settable ICodeEntity contract holding date bounds, a SavedSearch and a list of
 * ExpressionNode filters.
 */
using System;
using System.Collections.Generic;
using GalmeVio.Model;
namespace GalmeVio.Domain
{
    public interface IReport:ICodeEntity
    {
        string Description { get; set; }
        G.Entities AreaType { get;  set; }
        G.Entities CustomAreaType { get; set; }
        G.Entities SourceType { get; set; }
        Boolean RequireDateRange { get; set; }
        string OutputFullPath { get; set; }
        Boolean IsCustom { get; set; }
        /// <summary>
        /// Both bounds are nullable, so the range can be half-open or absent even when
        /// RequireDateRange is true; the contract does not enforce a range.
        /// </summary>
        DateTime? StartDate { get; set; }
        DateTime? EndDate { get; set; }
        SavedSearch Search { get; set; }
        G.ReportScope DataSource { get; set; }
        List<ExpressionNode> FilterExpression { get; set; }
    }
}
