namespace GalmeVio.UI.Mobile
{
    /// <summary>
    /// A page of an entity serialised to a file of the disconnected export.
    /// </summary>
    public class UiSerialisedDbFile : IUiSerialisedDbFile
    {
        public UiSerialisedDbFile()
        {
        }

        #region Public properties

        public G.Entities Entity { get; set; }

        /// <summary>
        /// Entity and Page together pick out the page; Page defaults to 0 when it is not set.
        /// </summary>
        public int Page { get; set; }

        public string Filename { get; set; }

        public string TypeSuffix { get; set; }

        public bool IsCreated { get; set; }

        #endregion
    }
}
