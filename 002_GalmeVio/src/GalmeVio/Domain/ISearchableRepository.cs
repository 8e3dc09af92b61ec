using System.Collections.Generic;
namespace GalmeVio.Domain
{
    /// <summary>
    /// ISearchableRepository
    /// </summary>
    public interface ISearchableRepository
    {
        /// <summary>
        /// FindAll
        /// </summary>
        IEnumerable<IGarveviaStatus> FindAll();
    }
}
