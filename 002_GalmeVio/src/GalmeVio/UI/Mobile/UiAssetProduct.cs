/*
 * Product summary type that adds no members to UIModel.
 */
namespace GalmeVio.UI.Mobile
{
    public class UIAssetProduct : UIModel
    {
    }
}
