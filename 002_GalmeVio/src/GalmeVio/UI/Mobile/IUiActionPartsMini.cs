/*
 * One part used on an action, with the quantity used held as a string.
 */
namespace GalmeVio.UI.Mobile
{
    public interface IUiActionPartsMini
    {
        string SourceType { get; set; }
        string ActionCode { get; set; }
        string ItemCode { get; set; }
        string QuantityUsed { get; set; }
    }
}
