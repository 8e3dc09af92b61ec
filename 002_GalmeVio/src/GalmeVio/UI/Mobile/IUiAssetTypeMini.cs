/*
 * Compact asset type: code, description, estimated life as a string, preset class and folder.
 */
namespace GalmeVio.UI.Mobile
{
    public interface IUiAssetTypeMini
    {
        string Code { get; set; }
        string Description { get; set; }
        string EstimatedLife { get; set; }
        string PresetClassCode { get; set; }
        string FolderCode { get; set; }

    }
}
