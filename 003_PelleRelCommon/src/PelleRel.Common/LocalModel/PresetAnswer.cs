using GalmeVio.UI.Mobile;
using PelleRel.Common.Interfaces;
using Realms;

namespace PelleRel.Common.LocalModel
{
    /// <summary>
    /// The answer an entity gives to a preset question (Data is the answer)
    /// </summary>
    [Preserve(AllMembers = true)]
    public class PresetAnswer : RealmObject, IPresetAnswer
    {
        /// <summary>
        /// Code holds the code of the question being answered. Together with EntityCode it
        /// identifies one answer. No primary key is declared.
        /// </summary>
        public string Code { get; set; }
        public string Data { get; set; }
        [Indexed]
        public string EntityCode { get; set; }
        /// <summary>
        /// Set for answers to the global preset class and clear for answers to the entity's own
        /// class.
        /// </summary>
        public bool IsGlobal { get; set; }

        public PresetAnswer()
        {

        }

        /// <summary>
        /// The answer of an entity to a question, starting from the question's default text
        /// </summary>
        public PresetAnswer(PresetQuestion _Question, string _EntityCode, bool _IsGlobal)
        {
            Code = _Question.Code;
            Data = _Question.DefaultText;
            EntityCode = _EntityCode;
            IsGlobal = _IsGlobal;
        }

        /// <summary>
        /// IsGlobal is chosen by the caller. The other three values are copied as received.
        /// </summary>
        public PresetAnswer(UiPresetAnswerMiniData _PresetAnswer, bool _IsGlobal)
        {
            Code = _PresetAnswer.Code;
            Data = _PresetAnswer.Data;
            EntityCode = _PresetAnswer.EntityCode;
            IsGlobal = _IsGlobal;
        }
    }
}
