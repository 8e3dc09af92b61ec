/*
 * A coded preset answer that holds its data and an entity code.
 */
using GalmeVio.Domain;

namespace GalmeVio.UI.Mobile
{
    public interface IUiPresetAnswerMiniData : ICodeEntity
    {
        string Data { get; set; }
        string EntityCode { get; set; }
    }
}
