namespace GalmeVio.Domain
{
    /// <summary>
    /// ISearchableRepositoryFactory
    /// </summary>
    public interface ISearchableRepositoryFactory
    {
        /// <summary>
        /// Create
        /// </summary>
        ISearchableRepository Create(G.Entities entity);
    }
}
