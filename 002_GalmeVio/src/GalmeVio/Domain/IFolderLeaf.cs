/*
 * Declares a folder leaf on ICodeEntity carrying a description and a barcode.
 */
namespace GalmeVio.Domain
{
    public interface IFolderLeaf : ICodeEntity
    {
        string Description { get; set; }
        string Barcode { get; set; }
    }
}
