// Stand-in for Xamarin.Essentials Geolocation: the phone stands at one fixed position.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Geolocation
    {
        /// <summary>
        /// Every request gets this one position, whatever its accuracy; Xamarin.Essentials asks the
        /// device and may return null or throw.
        /// </summary>
        private static readonly Location s_Position = new Location(-33.8688, 151.2093) { Altitude = 58 };

        public static Task<Location> GetLocationAsync(GeolocationRequest request) => Task.FromResult(s_Position);

        public static Task<Location> GetLastKnownLocationAsync() => Task.FromResult(s_Position);
    }

    public class Location
    {
        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }
        public double Longitude { get; }
        public double? Altitude { get; set; }
    }

    public class GeolocationRequest
    {
        public GeolocationRequest(GeolocationAccuracy accuracy)
        {
            DesiredAccuracy = accuracy;
        }

        public GeolocationAccuracy DesiredAccuracy { get; }
    }

    public enum GeolocationAccuracy { Best = 5 }

    public class FeatureNotSupportedException : NotSupportedException { }

    public class FeatureNotEnabledException : InvalidOperationException { }

    public class PermissionException : UnauthorizedAccessException { }
}
