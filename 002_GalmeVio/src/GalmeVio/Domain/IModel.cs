/*
 * Declares a model record: an ICodeEntity with a description.
 */
namespace GalmeVio.Domain
{
    public interface IModel : ICodeEntity
    {
        string Description { get; set; }
    }
}
