/*
 * Pairs a report area with a report source type, both G.Entities values.
 */
namespace GalmeVio.Model
{
    public class AllowedCustomReportTypes
    {
        public G.Entities reportArea { get; set; }
        public G.Entities reportSourceType { get; set; }
   }
}
