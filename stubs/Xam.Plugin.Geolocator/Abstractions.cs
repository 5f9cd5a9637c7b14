// Stand-in for Xam.Plugin.Geolocator (not served here): the geolocator interface and the values it hands out.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Plugin.Geolocator.Abstractions
{
    public interface IGeolocator
    {
        double DesiredAccuracy { get; set; }

        bool IsGeolocationAvailable { get; }

        bool IsGeolocationEnabled { get; }

        Task<Position> GetPositionAsync(TimeSpan? timeout = null, CancellationToken? token = null, bool includeHeading = false);

        Task<Position> GetLastKnownLocationAsync();

        Task<IEnumerable<Address>> GetAddressesForPositionAsync(Position position, string mapKey = null);
    }

    public class Position
    {
        public Position(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        /// <summary>
        /// Read-only in this stub; in the plugin's Position, Latitude and Longitude can also be
        /// set.
        /// </summary>
        public double Latitude { get; }

        public double Longitude { get; }
    }

    public class Address
    {
        public string Thoroughfare { get; set; }

        public string Locality { get; set; }

        public string CountryName { get; set; }
    }
}
