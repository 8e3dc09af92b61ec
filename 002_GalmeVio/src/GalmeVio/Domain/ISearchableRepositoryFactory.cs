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
        ISearchableRepositoryFactory Create(G.Entities entity);
    }
}
