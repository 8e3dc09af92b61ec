/*
 * Marks purchase order components as code entities and adds no members.
 */
namespace GalmeVio.Domain
{
    public interface IPurchaseOrderComponents : ICodeEntity
    {
    }
}
