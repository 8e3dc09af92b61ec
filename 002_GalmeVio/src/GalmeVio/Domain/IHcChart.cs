using System.Collections.Generic;

namespace GalmeVio.Domain
{
    public interface IHcChart : ICodeEntity
    {
        string Area { get; set; }
        string MapType { get; set; }
        bool ChartAxisGrids{ get; set; }
        bool ChartAxisTicks { get; set; }
        bool ChartColour { get; set; }
        int ChartStyle { get; set; }
        string ChartStyleName { get; set; }
        /// <summary>
        /// ChartStyle and ChartType are each an int with a separate name string, and nothing here
        /// keeps a number and its name in step.
        /// </summary>
        int ChartType { get; set; }
        string ChartTypeName { get; set; }
        string Description { get; set; }
        string GroupBy { get; set; }

        int RelativeDateType { get; set; }
        string Search { get; set; }
        /// <summary>
        /// An int with no bound here, so zero or negative values are not rejected by this type.
        /// </summary>
        int ShowTop { get; set; }
        string SumField { get; set; }
        string Type { get; set; }
        string LeftTitle { get; set; }
        string BottomTitle { get; set; }

        /// <summary>
        /// Once populated from GroupBy field, then after the chart is printed, we output this dictionary to an [HcChart] table
        /// for use later by GoogleChart.
        /// </summary>
        Dictionary<string, double> Points { get; set; }

        string OutputFullPath { get; set; }
    }
}
