using GalmeVio.Domain;

namespace GalmeVio.Model
{
    /// <summary>
    /// Codes and descriptions for Folders.
    /// </summary>
    public class FolderCodeEntity : ICodeEntity
    {
        /// <summary>
        /// (S_FolderCode) The item Code (may be full folder path).
        /// </summary>
        [DataMapping("S_FolderCode")]
        public string Code { get; set; }
    }
}
