using GalmeVio.Model;
using System.Collections.Generic;
namespace GalmeVio.Domain
{
    /// <summary>
    /// ISaveableRepository
    /// </summary>
    public interface ISaveableRepository
    {
        /// <summary>
        /// SaveSearch
        /// </summary>
        void SaveSearch(List<ExpressionNode> filters, G.Entities type);
    }
}
