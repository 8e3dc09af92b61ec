using GalmeVio.Domain;

namespace GalmeVio.Model
{
    /// <summary>
    /// Locations are a bit special.
    /// </summary>
    public class LocationFloor : IGarveviaStatus, ICodeEntity
    {
        /// <summary>
        /// Item status.
        /// </summary>
        public string Code { get; set; }
        
        /// <summary>
        /// Item description,
        /// </summary>
        public string Description { get; set; }
    }
}
