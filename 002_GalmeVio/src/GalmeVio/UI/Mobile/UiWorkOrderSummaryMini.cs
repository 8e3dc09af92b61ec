/*
 * Keeps the fields a work order list row shows: it shares code, status, priority, dates and
 * location code with the full work order and adds LocationName and AssetBarcode, all plain strings
 * that start null.
 */
namespace GalmeVio.UI.Mobile
{
    /// <summary>
    /// Summary of a work order for the work order list.
    /// </summary>
    public class UiWorkOrderSummaryMini : IUiWorkOrderSummaryMini
    {
        public UiWorkOrderSummaryMini()
        {
        }

        #region Public properties

        public string Code { get; set; }

        public string Description { get; set; }

        public string StatusCode { get; set; }

        public string PriorityCode { get; set; }

        public string ServiceDate { get; set; }

        public string ServiceTime { get; set; }

        public string LocationCode { get; set; }

        public string LocationName { get; set; }

        public string AssetBarcode { get; set; }

        public string DateRaised { get; set; }

        #endregion
    }
}
