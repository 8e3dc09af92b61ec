using GalmeVio.Domain;

namespace GalmeVio.Model
{
    /// <summary>
    /// Results for SearchManager.GetKeyVisibility.
    /// </summary>
    public class HcKeyVisibility : IHcKeyVisibility
    {
        /// <summary>
        /// Is user key 1 visible in the UI?
        /// </summary>
        public bool IsUserKey1Visible { get; set; }
        
        /// <summary>
        /// Is user key 2 visible in the UI?
        /// </summary>
        public bool IsUserKey2Visible { get; set; }
        
        /// <summary>
        /// Is currency key 1 visible in the UI?
        /// </summary>
        public bool IsCurrKey1Visible { get; set; }
        
        /// <summary>
        /// Is currency key 2 visible in the UI?
        /// </summary>
        public bool IsCurrKey2Visible { get; set; }
        
        /// <summary>
        /// Is userdate Key 1 visible in the UI?
        /// </summary>
        public bool IsDateKey1Visible { get; set; }
        
        /// <summary>
        /// Is userdate key 2 visible in the UI?
        /// </summary>
        public bool IsDateKey2Visible { get; set; }
    }
}
