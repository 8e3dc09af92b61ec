namespace GalmeVio.UI.Mobile
{
    /// <summary>
    /// A preset of an entity: its question and its response.
    /// </summary>
    public class UIPreset
    {
        /// <summary>
        /// Question and Response both start null until assigned, so check them before reading.
        /// </summary>
        public UIPreset()
        {
        }

        #region Public properties

        public string HcType { get; set; }

        public UIPresetQuestion Question { get; set; }

        public UIPresetResponse Response { get; set; }

        #endregion
    }
}
