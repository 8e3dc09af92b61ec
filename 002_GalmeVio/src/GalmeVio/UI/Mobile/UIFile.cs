namespace GalmeVio.UI.Mobile
{
    /// <summary>
    /// UIFile class
    /// </summary>
    public class UIFile : IUIModelBase
    {
        /// <summary>
        /// FileCode property: the file code on the server
        /// </summary>
        public int FileCode { get; set; }

        /// <summary>
        /// Filename property: The name of the file
        /// </summary>
        public string Filename { get; set; }

        /// <summary>
        /// FileSize property: The size of the file on the webservices file system
        /// </summary>
        public string FileSize { get; set; }

        /// <summary>
        /// FileUri property: uniform resource identifier
        /// </summary>
        public string FileUri { get; set; }

        #region Members of IEntityCode

        /// <summary>
        /// Code property: the unique code of the entity
        /// </summary>
        public string Code { get; set; }

        #endregion

        #region Members of ICodeDescription

        /// <summary>
        /// Description property: The descriptive text of the entity
        /// </summary>
        public string Description { get; set; }

        #endregion
    }
}
