namespace GalmeVio.UI.Mobile
{
    /// <summary>
    ///  Base model of the mobile UI classes: a code and its description.
    /// </summary>
    public class UIModel : IUIModelBase
    {
        /// <summary>
        /// Base of the mobile models. Both strings start null, so derived models that declare no
        /// members carry only these two values.
        /// </summary>
        public UIModel()
        {
        }

        #region Members of IUIModelBase

        /// <summary>
        /// Code property: the unique code of the entity
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// Description property: Descriptive text of the entity
        /// </summary>
        public string Description { get; set; }

        #endregion
    }
}
