namespace GalmeVio.UI.Mobile
{
    /// <summary>
    ///  This is a Model implementation of IEscalation.
    /// </summary>
    public class UIEscalation : UIModel
    {
        public UIEscalation()
        {
            // DisplayColour starts as "(0,0,0)" rather than null. Order stays at 0 until set, so
            // every unset escalation shares the same order value.
            DisplayColour = "(0,0,0)";
        }


        #region Members of IUIEscalation

        /// <summary>
        /// Order property: Escalation order within the work system
        /// </summary>
        public int Order { get; set; }

        /// <summary>
        /// DisplayColour property: Display colour of the Escalation
        /// </summary>
        public string DisplayColour { get; set; }

        #endregion
    }
}
