/*
 * Declares a factory that returns an IPageableRepository for a given entity kind.
 */
namespace GalmeVio.Domain
{
    public interface IPageableRepostitoryFactory
    {
        IPageableRepository Create(G.Entities entity);
    }
}
