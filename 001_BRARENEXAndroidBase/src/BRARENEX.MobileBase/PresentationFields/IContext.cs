/*
 * Declares a context identified by a settable code and abbreviation.
 */
using BRARENEX.MobileBase.Interface;
using BRARENEX.MobileBase.TreePicker;
using MobileBase;

namespace BRARENEX.MobileBase.PresentationFields {
    public interface IContext {
        string Code { get; set; }
        string Abbr { get; set; }
    }
}
