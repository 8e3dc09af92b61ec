using GalmeVio.Domain;
using System;
using System.Collections.Generic;

namespace GalmeVio.Model
{
    /// <summary>
    /// Garvevia Chart.
    /// </summary>
    public class HcChart : IHcChart, ICodeEntity
    {
        /// <summary>
        /// (S_Code) - Chart Code.
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// (S_Area) - Database Area Type.
        /// </summary>
        public string Area { get; set; }

        /// <summary>
        /// The type of the map for the chart. Deserialise with Google.Maps.MapBaseType.
        /// </summary>
        public string MapType { get; set; }

        /// <summary>
        /// (Y_ChartAxisGrids) - Axis Grids.
        /// </summary>
        public bool ChartAxisGrids { get; set; }

        /// <summary>
        /// (Y_ChartAxisTicks) - Axis ticks.
        /// </summary>
        public bool ChartAxisTicks { get; set; }

        /// <summary>
        /// (Y_ChartColour) - Colour Chart.
        /// </summary>
        public bool ChartColour { get; set; }

        /// <summary>
        /// (I_ChartStyle) - Style of chart.
        /// </summary>
        public int ChartStyle { get; set; }

        /// <summary>
        /// The chart style name.
        /// </summary>
        public string ChartStyleName { get; set; }

        /// <summary>
        /// (I_ChartType) The type of chart.
        /// </summary>
        public int ChartType { get; set; }

        /// <summary>
        /// The type of chart name.
        /// </summary>
        public string ChartTypeName { get; set; }

        /// <summary>
        /// (S_Description) - Same as Code.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// (S_GroupBy) - If grouping by field alias.
        /// </summary>
        public string GroupBy { get; set; }

        /// <summary>
        /// (I_RelativeDateType) The relative date type.
        /// </summary>
        public int RelativeDateType { get; set; }

        /// <summary>
        /// (S_Search) The XML search.
        /// </summary>
        public string Search { get; set; }

        /// <summary>
        /// (I_ShowTop) How many need be shown.
        /// </summary>
        public int ShowTop { get; set; }

        /// <summary>
        /// (S_SumField) Belongs to the associated log format.
        /// </summary>
        public string SumField { get; set; }

        /// <summary>
        /// (S_Type) One of: COUNT | SUM | AVERAGE.
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// The left Y axis title.
        /// </summary>
        public string LeftTitle { get; set; }

        /// <summary>
        /// The lower X axis title.
        /// </summary>
        public string BottomTitle { get; set; }

        /// <summary>
        /// A label, value collection.
        /// </summary>
        public Dictionary<string, double> Points { get; set; }

        /// <summary>
        /// Full path and filename for the generated chart, if there is one.
        /// </summary>
        /// <remarks>Used by FendaVo.</remarks>
        public string OutputFullPath { get; set; }
    }
}
