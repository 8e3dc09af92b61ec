/*
 * Declares an ICodeEntity contract that adds only the string members Barcode and Description.
 */
namespace GalmeVio.Domain
{
    /// <summary>
    /// ISearchResults
    /// </summary>
    public interface ISearchResults : ICodeEntity
    {
        string Barcode { get; set; }
        string Description { get; set; }
    }
}
