// Stand-in for Xam.Plugin.Geolocator (not served here): CrossGeolocator.Current, a geolocator whose fix the phone's player sets.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Plugin.Geolocator.Abstractions;

namespace Plugin.Geolocator
{
    public static class CrossGeolocator
    {
        public static IGeolocator Current { get; set; } = new GeolocatorImplementation();
    }

    /// <summary>
    /// The device's location as set by the program that plays the phone. Position is the current
    /// fix; null means location is off or there is no fix, and then IsGeolocationEnabled is false
    /// and GetPositionAsync returns null. Every fix set is remembered as LastKnownPosition.
    /// AddressesForPosition plays the reverse-geocoding service; unset, no address is found.
    /// </summary>
    public class GeolocatorImplementation : IGeolocator
    {
        private Position position;

        public Position Position
        {
            get => position;
            set
            {
                position = value;
                if (value != null)
                {
                    LastKnownPosition = value;
                }
            }
        }

        public Position LastKnownPosition { get; set; }

        public Func<Position, Task<IEnumerable<Address>>> AddressesForPosition { get; set; }

        public double DesiredAccuracy { get; set; } = 100;

        public bool IsGeolocationAvailable { get; set; } = true;

        public bool IsGeolocationEnabled => IsGeolocationAvailable && Position != null;

        public Task<Position> GetPositionAsync(TimeSpan? timeout = null, CancellationToken? token = null, bool includeHeading = false)
        {
            token?.ThrowIfCancellationRequested();
            return Task.FromResult(IsGeolocationEnabled ? Position : null);
        }

        public Task<Position> GetLastKnownLocationAsync() => Task.FromResult(LastKnownPosition);

        public Task<IEnumerable<Address>> GetAddressesForPositionAsync(Position position, string mapKey = null)
        {
            if (position == null)
            {
                throw new ArgumentNullException(nameof(position));
            }
            var lookup = AddressesForPosition;
            return lookup != null ? lookup(position) : Task.FromResult(Enumerable.Empty<Address>());
        }
    }
}
