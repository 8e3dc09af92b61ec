/*
 * Base shape shared by UI models: a code and a description.
 */
namespace GalmeVio.UI.Mobile
{
    public interface IUIModelBase
    {
        string Code { get; set; }
        string Description { get; set; }
    }
}
