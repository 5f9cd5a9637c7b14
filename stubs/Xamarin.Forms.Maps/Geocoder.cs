// Stand-in for Xamarin.Forms.Maps (not served here): Geocoder, which asks whatever plays the device's geocoding service.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Forms.Maps
{
    /// <summary>
    /// There is no geocoding service here. The program that plays the phone sets
    /// PositionsForAddress; while it is unset every address finds nothing, as an address the
    /// service does not know.
    /// </summary>
    public class Geocoder
    {
        public static Func<string, Task<IEnumerable<Position>>> PositionsForAddress { get; set; }

        public Task<IEnumerable<Position>> GetPositionsForAddressAsync(string address)
        {
            var lookup = PositionsForAddress;
            return lookup != null ? lookup(address) : Task.FromResult(Enumerable.Empty<Position>());
        }
    }
}
