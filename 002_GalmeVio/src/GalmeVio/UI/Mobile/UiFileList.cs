using GalmeVio.Domain;
using System.Collections.Generic;

namespace GalmeVio.UI.Mobile
{
    /// <summary>
    /// HcType and Files stay null until set, as does Code.
    /// </summary>
    public class UiFileList : ICodeEntity
    {
        public string HcType { get; set; }

        /// <summary>
        /// Files property: List of UiFileMini
        /// </summary>
        public List<UiFileMini> Files { get; set; }

        #region Members of ICodeEntity

        /// <summary>
        /// Code property: the unique code of the entity
        /// </summary>
        public string Code { get; set; }

        #endregion
    }

    /// <summary>
    /// FileSize is an int here but a string in UIFile. As an int it holds at most 2,147,483,647
    /// bytes.
    /// </summary>
    public class UiFileMini
    {
        public UiFileMini()
        {
        }

        /// <summary>
        /// FileId property: Unique id of the file
        /// </summary>
        public int FileId { get; set; }

        /// <summary>
        /// FileSize property: Size of the file in bytes
        /// </summary>
        public int FileSize { get; set; }

        /// <summary>
        /// Description property: Description of the file
        /// </summary>
        public string Description { get; set; }
    }
}
