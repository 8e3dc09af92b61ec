using GalmeVio.Domain;

namespace GalmeVio.Model
{
    /// <summary>
    /// GarveviaStatus and Description.
    /// </summary>
    public class GarveviaOption : IGarveviaStatus, ICodeEntity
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
