using GalmeVio.Domain;

namespace GalmeVio.Model
{
    /// <summary>
    /// A single linear asset segment, possibly contiguous.
    /// </summary>
    public class LinearAssetSegment : ILinearAssetSegment, ICodeEntity
    {
        /// <summary>
        /// The segment code.
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// Flag.
        /// </summary>
        public bool Contiguous { get; set; }
        
        /// <summary>
        /// The segment description.
        /// </summary>
        public string Description { get; set; }
        
        /// <summary>
        /// The segment ending GPS latitude coordinate.
        /// </summary>
        public double? EndLatitude { get; set; }
        
        /// <summary>
        /// The segment ending GPS longitude coordinate.
        /// </summary>
        public double? EndLongitude { get; set; }
        
        /// <summary>
        /// The segment ending GPS altitude.
        /// </summary>
        public double? EndAltitude { get; set; }
        
        /// <summary>
        /// The segment entity code.
        /// </summary>
        public string EntityCode { get; set; }

        /// <summary>
        /// The segment entity description.
        /// </summary>
        public string EntityDescription { get; set; }        
        
        /// <summary>
        /// The segment order in the list.
        /// </summary>
        public int Order { get; set; }
        
        /// <summary>
        /// The segment starting GPS latitude coordinate.
        /// </summary>
        public double? StartLatitude { get; set; }

        /// <summary>
        /// The segment starting GPS longitude coordinate.
        /// </summary>
        public double? StartLongitude { get; set; }
        
        /// <summary>
        /// The segment starting GPS altitude.
        /// </summary>
        public double? StartAltitude { get; set; }
    }
}
