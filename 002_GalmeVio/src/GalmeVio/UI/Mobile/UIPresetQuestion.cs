namespace GalmeVio.UI.Mobile
{
    /// <summary>
    /// The question of a preset.
    /// </summary>
    public class UIPresetQuestion
    {
        /// <summary>
        /// Code and Prompt both start null; no default prompt is set.
        /// </summary>
        public UIPresetQuestion()
        {
        }

        #region Public properties

        public string Code { get; set; }

        public string Prompt { get; set; }

        #endregion
    }
}
