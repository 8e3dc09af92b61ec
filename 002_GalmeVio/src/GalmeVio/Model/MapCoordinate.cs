/*
 * Holds one map position as decimal latitude and longitude values.
 */
namespace GalmeVio.Model
{
    public class MapCoordinate
    {
        public decimal Latitude { get; set; }
        public decimal Longitude { get; set; }
    }
}
