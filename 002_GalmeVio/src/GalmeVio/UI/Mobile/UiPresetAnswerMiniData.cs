namespace GalmeVio.UI.Mobile
{
    /// <summary>
    /// The answer of a preset question of an entity.
    /// </summary>
    public class UiPresetAnswerMiniData : IUiPresetAnswerMiniData
    {
        public UiPresetAnswerMiniData()
        {
        }

        #region Public properties

        public string Code { get; set; }

        public string EntityCode { get; set; }

        /// <summary>
        /// Data holds every answer as text, whatever the question's DataType is.
        /// </summary>
        public string Data { get; set; }

        #endregion
    }
}
