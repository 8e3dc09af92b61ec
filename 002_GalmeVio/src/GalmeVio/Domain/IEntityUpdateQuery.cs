/*
 * Declares the query shape of an entity update on ICodeEntity, with actual and processed moments
 * split into separate date and time strings rather than one combined value.
 */
namespace GalmeVio.Domain
{
    public interface IEntityUpdateQuery : ICodeEntity
    {
        string EntityType { get; set; }

        string PhoneCode { get; set; }

        string EntityCode { get; set; }

        string PellerelAction { get; set; }

        string User { get; set; }

        string LastError { get; set; }

        string ActualDate { get; set; }

        string ActualTime { get; set; }

        string ProcessedDate { get; set; }

        string ProcessedTime { get; set; }

        string StatusCode { get; set; }

    }
}
