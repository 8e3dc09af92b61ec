/*
 * Holds one preset question as kept on the phone, built from and refreshed by the server's
 * UiPresetQuestionMini. The constructor fixes the identity fields first: the code, the owning
 * class code and the current user id. It then reuses UpdatePresetQuestion for every other value,
 * so a later refresh changes the content but not what the question belongs to.
 */
using GalmeVio.UI.Mobile;
using PelleRel.Common.Interfaces;
using Realms;

namespace PelleRel.Common.LocalModel
{
    /// <summary>
    /// A question of a preset class (Data is its prompt)
    /// </summary>
    [Preserve(AllMembers = true)]
    public class PresetQuestion : RealmObject, IPresetQuestion
    {
        public string Code { get; set; }
        public string Data { get; set; }
        public string DefaultText { get; set; }
        public bool IsRestrictedToStdList { get; set; }
        public string DataType { get; set; }
        public StandardList StandardList { get; set; }
        public bool IsReadOnly { get; set; }
        public string UserId { get; set; }
        public string PresetClassCode { get; set; }
        public int DisplaySequence { get; set; }

        public PresetQuestion()
        {

        }

        public PresetQuestion(UiPresetQuestionMini _PresetQuestion, string _PresetClassCode)
        {
            Code = _PresetQuestion.Code;
            PresetClassCode = _PresetClassCode;
            // Read from ApplicationState once, at construction; UpdatePresetQuestion never changes
            // it.
            UserId = ApplicationState.UserID;
            UpdatePresetQuestion(_PresetQuestion);
        }

        /// <summary>
        /// Takes the values of the question as the server sent it
        /// </summary>
        public void UpdatePresetQuestion(UiPresetQuestionMini _PresetQuestion)
        {
            Data = _PresetQuestion.Prompt;
            DefaultText = _PresetQuestion.DefaultText;
            IsRestrictedToStdList = _PresetQuestion.IsRestricted;
            DataType = _PresetQuestion.DataType;
            IsReadOnly = _PresetQuestion.IsReadOnly;
            // A missing or non-numeric sequence leaves displaySequence at 0, e.g. "3" gives 3 but
            // "" or "x" gives 0.
            int.TryParse(_PresetQuestion.DisplaySequence, out int displaySequence);
            DisplaySequence = displaySequence;
        }
    }
}
