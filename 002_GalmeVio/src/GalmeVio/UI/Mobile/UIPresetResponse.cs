using System.Collections.Generic;

namespace GalmeVio.UI.Mobile
{
    /// <summary>
    /// The response of a preset, with the standard answers it may take.
    /// </summary>
    public class UIPresetResponse
    {
        public UIPresetResponse()
        {
        }

        #region Public properties

        public string Code { get; set; }

        public bool IsRestricted { get; set; }

        public string Data { get; set; }

        public string DefaultText { get; set; }

        /// <summary>
        /// StandardAnswers starts null, not empty, so check it before enumerating.
        /// </summary>
        public List<UIModel> StandardAnswers { get; set; }

        #endregion
    }
}
