/*
 * Common folder-based record: code, description, barcode, its own and parent folder codes, HcType,
 * preset class and an ActualDateTime string.
 */
namespace GalmeVio.UI.Mobile
{
    public interface IUiFolderBaseMini
    {
        string PresetClassCode { get; set; }
        string Code { get; set; }
        string Description { get; set; }
        string Barcode { get; set; }
        string FolderCode { get; set; }
        string ParentFolderCode { get; set; }
        string HcType { get; set; }
        
        string ActualDateTime { get; set; }
    }
}
