/*
 * Defines three placeholder list rows for an error, for loading and for no matches, each filling
 * the summary and more-text interfaces. Each has a fixed Description and empty values elsewhere,
 * so a list can show a status message in the same row type as a real item. MoreText is the only
 * member a caller can change.
 */
using System.Drawing;
using PelleRel.Common.Interfaces;

namespace PelleRel.Common.LocalModel
{
    /// <summary>
    /// Stands in for results when a fetch failed; only the description tells it apart from the
    /// other two placeholders.
    /// </summary>
    public class ErrorListItem : ISummaryListItem, IMoreText
    {
        public string Description => "There was an error fetching!";
        public string Barcode => string.Empty;
        public string Code => string.Empty;
        public string RFID => string.Empty;
        public bool IsRFIDASCII => false;
        public string ConditionDisplay => string.Empty;
        /// <summary>
        /// default(Color) is the empty colour, whose IsEmpty is true, rather than an actual black
        /// or transparent value.
        /// </summary>
        public Color ConditionColour => default(Color);
        public string StatusDisplay => string.Empty;
        public Color StatusColour => default(Color);
        public string LocationDisplay => string.Empty;
        public string CostCentreDisplay => string.Empty;
        public string PriorityDisplay => string.Empty;
        public string DateTimeDisplay => string.Empty;
        /// <summary>
        /// Settable and starting empty, unlike every other member, so a caller can attach extra
        /// text such as error detail to the row.
        /// </summary>
        public string MoreText { get; set; } = string.Empty;
    } 
    
    /// <summary>
    /// Shown while results are pending and replaced once real items or another placeholder arrive.
    /// </summary>
    public class LoadingListItem : ISummaryListItem, IMoreText
    {
        public string Description => "Loading...";
        public string Barcode => string.Empty;
        public string Code => string.Empty;
        public string RFID => string.Empty;
        public bool IsRFIDASCII => false;
        public string ConditionDisplay => string.Empty;
        public Color ConditionColour => default(Color);
        public string StatusDisplay => string.Empty;
        public Color StatusColour => default(Color);
        public string LocationDisplay => string.Empty;
        public string CostCentreDisplay => string.Empty;
        public string PriorityDisplay => string.Empty;
        public string DateTimeDisplay => string.Empty;
        public string MoreText { get; set; } = string.Empty;
    } 
    
    /// <summary>
    /// Marks a query that returned nothing; member order differs from the other two classes but the
    /// values match their pattern.
    /// </summary>
    public class NoMatchListItem : ISummaryListItem, IMoreText
    {
        public string Description => "No items matched your query.";
        public string Barcode => string.Empty;
        public string RFID => string.Empty;
        public bool IsRFIDASCII => false;
        public string Code => string.Empty;
        public string ConditionDisplay => string.Empty;
        public Color ConditionColour => default(Color);
        public string StatusDisplay => string.Empty;
        public Color StatusColour => default(Color);
        public string LocationDisplay => string.Empty;
        public string CostCentreDisplay => string.Empty;
        public string PriorityDisplay => string.Empty;
        public string DateTimeDisplay => string.Empty;
        public string MoreText { get; set; } = string.Empty;
    }
}
