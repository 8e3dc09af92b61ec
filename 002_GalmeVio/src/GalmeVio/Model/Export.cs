/*
 * Describes one data export: its scope, the entity types it covers, owner, code and description,
 * output file name and path, and optionally a saved search, a report data source and a list of
 * filter expression trees.
 */
using G = GalmeVio.G;
using GalmeVio.Domain;
using System.Collections.Generic;

namespace GalmeVio.Model
{
    public class Export:IExport, ICodeEntity
    {
        #region IExport
        public G.ExportScope DataScope { get; set;}
        public G.Entities AreaType { get; set;}
        public G.Entities SourceType { get; set;}
        public string Owner { get;set;}
        public string OutputFileName { get;set;}
        public string Code { get;set;}
        public string Description { get;set;}
        public bool IsCustom { get;set;}
        public bool IsAllowedDataFilters { get;set;}
        public string OutputFullPath { get; set;}
        #endregion

        public SavedSearch Search { get;set;}

        public G.ReportScope DataSource { get;set;}

        public G.Entities SearchAreaType { get;set;}

        /// <summary>
        /// Each node can be turned into condition text by ExpressionNode.Evaluate, which joins the
        /// nodes of a list with OR.
        /// </summary>
        public List<ExpressionNode> FilterExpression{get;set;}

    }
}
