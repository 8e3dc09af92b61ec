/*
 * Holds one preset question: its prompt, default text, standard list, data type, ordering and
 * flags.
 */
namespace GalmeVio.UI.Mobile
{
    /// <summary>
    /// A question of a preset class.
    /// </summary>
    public class UiPresetQuestionMini : IUiPresetQuestionMini
    {
        public UiPresetQuestionMini()
        {
        }

        #region Public properties

        public string Code { get; set; }

        public string Prompt { get; set; }

        public string DefaultText { get; set; }

        public string StandardListCode { get; set; }

        public bool IsRestricted { get; set; }

        public string DataType { get; set; }

        /// <summary>
        /// Held as text, so a plain sort orders it ordinally: "10" comes before "9" unless it is
        /// parsed to a number first.
        /// </summary>
        public string DisplaySequence { get; set; }

        public bool IsReadOnly { get; set; }

        #endregion
    }
}
