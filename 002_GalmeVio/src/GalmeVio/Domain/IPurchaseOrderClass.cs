/*
 * Marks purchase order classes as code entities and adds no members.
 */
namespace GalmeVio.Domain
{
    public interface IPurchaseOrderClass : ICodeEntity
    {
    }
}
