/*
 * Tracks an update to one entity, tagged with the user, phone code, entity type and entity code,
 * with its last error and processed time.
 */
namespace GalmeVio.UI.Mobile
{
    public interface IEntityUpdateStatus
    {
        string Code { get; set; }
        string UserId { get; set; }
        string EntityType { get; set; }
        string PhoneCode { get; set; }
        string EntityCode { get; set; }
        string LastError { get; set; }
        string ProcessedDateTime { get; set; }

        /// <summary>
        /// These three are read-only here, so callers cannot set them through this interface.
        /// </summary>
        string JobStatusCode { get; }
        bool IsProcessed { get; }
        string ActionCode { get; }

        string PellerelAction { get; set; }
        string UpdatedEntity { get; set; }
    }
}
