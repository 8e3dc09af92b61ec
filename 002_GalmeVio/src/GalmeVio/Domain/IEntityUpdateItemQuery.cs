/*
 * Declares one field-and-data row linked to a job code, on ICodeEntity.
 */
namespace GalmeVio.Domain
{
    public interface IEntityUpdateItemQuery : ICodeEntity
    {
        string JobCode { get; set; }

        string FieldName { get; set; }

        string Data { get; set; }
    }
}
