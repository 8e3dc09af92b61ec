/*
 * A coded text entry with a description, tagged with an HcType string.
 */
namespace GalmeVio.UI.Mobile
{
    public interface IUiMoreText
    {
        string HcType { get; set; }
        string Code { get; set; }
        string Description { get; set; }
    }
}
