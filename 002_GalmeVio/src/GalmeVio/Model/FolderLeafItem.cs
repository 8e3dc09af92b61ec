using GalmeVio.Domain;

namespace GalmeVio.Model
{
    /// <summary>
    /// A search result that points to a folder, with code, barcode and description.
    /// </summary>
    public class FolderLeafItem : ISearchResults, ICodeEntity
    {
        /// <summary>
        /// The item's Code.
        /// </summary>
        public string Code { get; set; }
        
        /// <summary>
        /// The barcode, if there is one.
        /// </summary>
        public string Barcode { get; set; }
        
        /// <summary>
        /// The item's description.
        /// </summary>
        public string Description { get; set; }
    }
}
