/*
 * Declares a floor as a code and a description, with its own Code property rather than extending
 * ICodeEntity.
 */
namespace GalmeVio.Domain
{
    public interface IHcFloor
    {
        string Code { get; set; }
        string Description { get; set; }
    }
}
