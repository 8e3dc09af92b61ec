using System.Collections.Generic;

namespace GalmeVio.UI.Mobile
{
    /// <summary>
    /// A preset class with its questions.
    /// </summary>
    public class UiPresetClass : UIModel
    {
        public UiPresetClass()
        {
        }

        #region Public properties

        /// <summary>
        /// IsGlobal defaults to false, and Questions stays null until a list is assigned.
        /// </summary>
        public bool IsGlobal { get; set; }

        public List<UiPresetQuestionMini> Questions { get; set; }

        #endregion
    }
}
