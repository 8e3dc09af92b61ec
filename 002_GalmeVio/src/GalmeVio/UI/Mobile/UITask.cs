namespace GalmeVio.UI.Mobile
{
    /// <summary>
    /// A task with its service and safety notes.
    /// </summary>
    public class UITask : UIModel
    {
        public UITask()
        {
        }

        #region Public properties

        /// <summary>
        /// Both notes start null; the code and description come from UIModel.
        /// </summary>
        public string ServiceNotes { get; set; }

        public string SafetyNotes { get; set; }

        #endregion
    }
}
