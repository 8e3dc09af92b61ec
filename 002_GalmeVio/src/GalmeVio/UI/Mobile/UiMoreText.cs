namespace GalmeVio.UI.Mobile
{
    /// <summary>
    /// The more text of an entity: HcType and Code name the entity, Description holds the text.
    /// </summary>
    public class UiMoreText : IUiMoreText
    {
        /// <summary>
        /// Nothing is set here; all three strings stay null until assigned.
        /// </summary>
        public UiMoreText()
        {
        }

        #region Public properties

        public string HcType { get; set; }

        public string Code { get; set; }

        public string Description { get; set; }

        #endregion
    }
}
