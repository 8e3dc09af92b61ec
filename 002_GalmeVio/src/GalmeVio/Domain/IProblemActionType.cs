/*
 * Declares an ICodeEntity contract that adds only four settable string properties.
 */
namespace GalmeVio.Domain
{
    public interface IProblemActionType:ICodeEntity {
        string Description { get; set; }
        string PresetClassCode { get; set; }
        string PresetClass { get; set; }
        string ActionTypeGroup { get; set; }
    }
}
