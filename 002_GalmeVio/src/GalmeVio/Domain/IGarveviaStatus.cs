/*
 * Declares a status record: an ICodeEntity with a description.
 */
namespace GalmeVio.Domain
{
    public interface IGarveviaStatus : ICodeEntity
    {
        string Description { get; set; }
    }
}
