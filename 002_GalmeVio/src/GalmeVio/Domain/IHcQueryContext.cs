using static GalmeVio.G;
namespace GalmeVio.Domain
{
    /// <summary>
    /// ParentContext is read-only while CurrentContext is settable, so a join can move the current
    /// context and leave the starting entity fixed.
    /// </summary>
    public interface IHcQueryContext
    {
        /// <summary>
        /// Which entity should this query operate from.
        /// </summary>
        G.Entities ParentContext { get; }

        /// <summary>
        /// Used when joining tables. Stores current context.
        /// </summary>
        G.Entities CurrentContext { get; set; }

        /// <summary>
        /// The name of the accessor class - can be null
        /// </summary>
        string AccessorName { get; set; }

        /// <summary>
        /// If true, then do not allow users to generate a query containing view or table names not on the relevant domain.
        /// </summary>
        bool UseDomainControl { get; }
    }
}
