namespace GalmeVio.UI.Mobile
{
    /// <summary>
    ///  This is a Model implementation of a condition.
    /// </summary>
    public class UICondition : UIModel
    {
        public UICondition()
        {
            // DisplayColour starts as "(0,0,0)" rather than null. Order stays at 0 unless set.
            DisplayColour = "(0,0,0)";
        }


        #region Members of IUICondition

        /// <summary>
        /// Order property: Set the order within a view
        /// </summary>
        public int Order { get; set; }

        /// <summary>
        /// DisplayColour property: Set the string colour of display text
        /// </summary>
        public string DisplayColour { get; set; }

        #endregion
    }
}
