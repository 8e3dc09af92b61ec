/*
 * Lets callers check whether the text resources have been loaded.
 */
namespace GalmeVio.Domain
{
    public interface ITextResources
    {
        bool IsLoaded { get; }
    }
}
