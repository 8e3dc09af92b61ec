using System.Collections.Generic;

namespace GalmeVio.UI.Mobile
{
    public interface IUiPresetQuestionMini
    {
        string Code { get; set; }
        string Prompt { get; set; }
        string DefaultText { get; set; }

        /// <summary>
        /// Foreign key to Standard List entity GalmeVio.UI.Mobile.UiMoreText
        ///    applied via HC lookup made PellerelExport stdToDevice()
        /// </summary>
        string StandardListCode { get; set; }
        bool IsRestricted { get; set; }
        string DataType { get; set; }
        /// <summary>
        /// DisplaySequence is a string, so it orders as text unless parsed; for example, "10" sorts
        /// before "9".
        /// </summary>
        string DisplaySequence { get; set; }
        bool IsReadOnly { get; set; }
    }
}
