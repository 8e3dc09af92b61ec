using GalmeVio.Domain;

namespace GalmeVio.Model
{
    /// <summary>
    /// Lease Period.
    /// </summary>
    public class LeasePeriod : IGarveviaStatus, ICodeEntity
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
