namespace GalmeVio.UI.Mobile
{
    /// <summary>
    ///  This is a Model implementation of an asset status.
    /// </summary>
    public class UIAssetStatus : UIModel
    {
        public UIAssetStatus()
        {
            // DisplayColour starts as "(0,0,0)" rather than null. Order is left at 0 until a
            // caller sets it, and a caller can still set DisplayColour to null.
            DisplayColour = "(0,0,0)";
        }


        #region Members of IUIAssetStatus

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
