using System;

namespace GalmeVio.Model
{
    /// <summary>
    /// An attribute for a property defining the desired UI control
    /// </summary>
    public class PreferredUiDisplay : Attribute
    {
        /// <summary>
        /// A desired UI control
        /// </summary>
        public PreferredUiDisplay()
        {
            // A null class name means no preferred control is requested.
            UiDisplayClass = null;
        }
        /// <summary>
        /// A defined UI control class name
        /// </summary>
        /// <param name="uiClassName"></param>
        public PreferredUiDisplay(string uiClassName)
        {
            // Any string is stored as given. The documented values are selecttime, selectdate,
            // selectFolder and selectlist.
            UiDisplayClass = uiClassName;
        }

        /// <summary>
        /// UiClass = selecttime, selectdate, selectFolder, selectlist
        /// </summary>
        public string UiDisplayClass { get; set; }
    }
}
