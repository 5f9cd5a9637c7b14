// Stand-in for Android's location services as the app meets them: the geocoder behind Xamarin.Forms.Maps' Geocoder
// (an address -> its positions, asked of the maps service: the server's /maps/geocode) and the device's location
// behind Plugin.Geolocator (the fix and its address, set by the phone's `locate` command).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using Xamarin.Forms.Maps;

namespace Solrivik.Phone.Droid
{
    static class Geocoding
    {
        static readonly HttpClient Client = new HttpClient();

        public static void Register(Phone phone)
        {
            Geocoder.PositionsForAddress = address => PositionsForAddress(phone.ServerUrl, address);
            CrossGeolocator.Current = new GeolocatorImplementation();
        }

        static async Task<IEnumerable<Xamarin.Forms.Maps.Position>> PositionsForAddress(string server, string address)
        {
            if (string.IsNullOrEmpty(server) || string.IsNullOrWhiteSpace(address))
            {
                return Enumerable.Empty<Xamarin.Forms.Maps.Position>();
            }
            var answer = JObject.Parse(await Client.GetStringAsync(server.TrimEnd('/') + "/maps/geocode?address=" + Uri.EscapeDataString(address)));
            // Every location in the answer becomes a position, with no cap on their number;
            // Xamarin.Forms.Maps' Android geocoder asks the platform for at most five addresses.
            return ((answer["results"] as JArray) ?? new JArray())
                .Select(r => r["geometry"]?["location"])
                .Where(l => l != null)
                .Select(l => new Xamarin.Forms.Maps.Position((double)l["lat"], (double)l["lng"]))
                .ToList();
        }

        // `locate <lat> <lng> [street, locality, country]`: the device's fix (and the address found for it);
        // `locate off`: location off.
        public static string Locate(string args)
        {
            var geolocator = (GeolocatorImplementation)CrossGeolocator.Current;
            if (args.Trim() == "off")
            {
                geolocator.Position = null;
                return "location off";
            }
            var words = args.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length < 2
                || !double.TryParse(words[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var latitude)
                || !double.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var longitude))
            {
                return "usage: locate <lat> <lng> [street, locality, country] | locate off";
            }
            var parts = words.Length > 2 ? words[2].Split(',').Select(p => p.Trim()).ToArray() : new string[0];
            var address = parts.Length == 0 ? null : new Address
            {
                Thoroughfare = parts.ElementAtOrDefault(0),
                Locality = parts.ElementAtOrDefault(1),
                CountryName = parts.ElementAtOrDefault(2)
            };
            var position = new Plugin.Geolocator.Abstractions.Position(latitude, longitude);
            geolocator.Position = position;
            // An address comes back only for the exact coordinates set by this command, and any
            // other position gets none. Plugin.Geolocator instead reverse-geocodes whatever
            // position it is asked about through the platform's geocoder.
            geolocator.AddressesForPosition = asked => Task.FromResult<IEnumerable<Address>>(
                address != null && asked.Latitude == position.Latitude && asked.Longitude == position.Longitude ? new[] { address } : new Address[0]);
            return "located at " + latitude.ToString(CultureInfo.InvariantCulture) + ", " + longitude.ToString(CultureInfo.InvariantCulture)
                + (address == null ? "" : " (" + string.Join(", ", parts) + ")");
        }
    }
}
