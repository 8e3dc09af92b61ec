/*
 * Holds the fields of a problem shown in a list. Unlike UiProblemMini, it carries LocationName and
 * AssetBarcode instead of the asset code, and no presets, files or actions.
 */
namespace GalmeVio.UI.Mobile
{
    /// <summary>
    /// Summary of a problem for the problem list.
    /// </summary>
    public class UiProblemSummaryMini : IUiProblemSummaryMini
    {
        public UiProblemSummaryMini()
        {
        }

        #region Public properties

        public string Code { get; set; }

        public string Description { get; set; }

        public string StatusCode { get; set; }

        public string PriorityCode { get; set; }

        /// <summary>
        /// Dates and times are text, in separate date and time parts.
        /// </summary>
        public string RequiredDate { get; set; }

        public string TimeRequired { get; set; }

        public string LocationCode { get; set; }

        public string LocationName { get; set; }

        public string AssetBarcode { get; set; }

        public string DateRaised { get; set; }

        public string TimeRaised { get; set; }

        #endregion
    }
}
