/*
 * Problem summary built on code and description. It adds the raised and last-action dates and
 * times as separate strings, plus location, asset, priority and status codes.
 */
namespace GalmeVio.UI.Mobile
{
    public interface IUIHubProblemSummary : IUIModelBase
    {
        string DateRaised { get; set; }
        string TimeRaised { get; set; }
        string LocationCode { get; set; }
        string AssetCode { get; set; }
        string PriorityCode { get; set; }
        string LastActionDate { get; set; }
        string LastActionTime { get; set; }
        string StatusCode { get; set; }
    }
}
