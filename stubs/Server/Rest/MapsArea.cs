// Stand-in for the app's back-ends: the maps service on the INET host (RouterUtils.GetBaseUrl() + the
// tablon.url* keys), answered in the Google Maps web service shapes the app reads, from the places of
// data/tablon-places.json ({id, name, address, lat, lng}):
//   /maps/place/autocomplete?input=       (008 PlacesBar) {predictions: [{description, place_id}]}: places
//                                         holding every word typed, in their name or address
//   /maps/place/details?placeid=          (008 Places.GetPlace) {result: {place_id, name, formatted_address,
//                                         geometry: {location: {lat, lng}}}, status}
//   /maps/directions?origin=lat,lng&destination=lat,lng   (019 MapService) one route of one straight leg:
//                                         distance, duration at 50 km/h, the nearest places' addresses, bounds
//                                         and the encoded polyline
//   /maps/staticmap?center=&zoom=&size=WxH&scale=&markers=  (010 GoogleMapsService) a PNG of that size with
//                                         the marker in the middle
//   /maps/geocode?address=                the device's geocoder (Xamarin.Forms.Maps Geocoder on the phone):
//                                         {results: [{formatted_address, place_id, geometry}], status}, the
//                                         places whose name is in the address, longest name first
// Like the web service they stand for, they ask for no user.

using System.Globalization;
using System.IO.Compression;
using System.Text;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Newtonsoft.Json.Linq;

namespace Solrivik.Server
{
    /// <summary>
    /// Serves the maps endpoints from the seeded place collection, which Places reads on each call.
    /// Text matching goes through Plain, which lowercases both sides and strips their accents.
    /// Directions joins Point, Distance, Nearest and Polyline into one leg. The static map is a PNG
    /// built in memory by Png and Chunk, with no map imagery.
    /// </summary>
    public sealed class MapsArea : IArea
    {
        public void Endpoints(IEndpointRouteBuilder app)
        {
            app.MapGet("/maps/place/autocomplete", (HttpContext http) =>
            {
                var words = Plain(http.Request.Query["input"].ToString()).Split(' ', ',').Where(w => w.Length > 0).ToList();
                // Typed words and each place's name plus address are compared after Plain, so
                // "malaga" finds "Málaga". Only seeded places can match, not Google's world-wide
                // predictions.
                var found = words.Count == 0 ? new List<JObject>() : Places(http).Where(p => words.All(Plain(Json.Str(p["name"]) + " " + Json.Str(p["address"])).Contains)).Take(5).ToList();
                return Rest.Json(new JObject
                {
                    ["predictions"] = new JArray(found.Select(p => new JObject { ["description"] = p["address"], ["place_id"] = p["id"] })),
                    ["status"] = found.Count > 0 ? "OK" : "ZERO_RESULTS"
                });
            });
            app.MapGet("/maps/place/details", (HttpContext http) =>
            {
                var place = Places(http).FirstOrDefault(p => Json.Str(p["id"]) == http.Request.Query["placeid"].ToString());
                return Rest.Json(place == null ? new JObject { ["status"] = "NOT_FOUND" } : new JObject { ["result"] = Result(place), ["status"] = "OK" });
            });
            app.MapGet("/maps/geocode", (HttpContext http) =>
            {
                var address = Plain(http.Request.Query["address"].ToString());
                var found = Places(http).Where(p => address.Contains(Plain(Json.Str(p["name"])))).OrderByDescending(p => Json.Str(p["name"]).Length).ToList();
                return Rest.Json(new JObject { ["results"] = new JArray(found.Select(Result)), ["status"] = found.Count > 0 ? "OK" : "ZERO_RESULTS" });
            });
            app.MapGet("/maps/directions", (HttpContext http) =>
            {
                var from = Point(http.Request.Query["origin"].ToString());
                var to = Point(http.Request.Query["destination"].ToString());
                // Only a bare "lat,lng" is read for origin and destination. Google's directions
                // service also takes addresses and place ids, which this stub answers with
                // INVALID_REQUEST.
                if (from == null || to == null)
                {
                    return Rest.Json(new JObject { ["routes"] = new JArray(), ["status"] = "INVALID_REQUEST" });
                }
                var metres = (int)Math.Round(Distance(from.Value, to.Value));
                // The route is a straight great-circle line at a fixed 50 km/h (about 13.9 m/s)
                // instead of Google's road routing: 10,000 m gives 720 s, shown as "10.0 km" and
                // "12 mins". Under a minute still shows "1 mins".
                var seconds = (int)Math.Round(metres / (50000.0 / 3600));
                var leg = new JObject
                {
                    ["distance"] = new JObject { ["text"] = (metres / 1000.0).ToString("0.0", CultureInfo.InvariantCulture) + " km", ["value"] = metres },
                    ["duration"] = new JObject { ["text"] = Math.Max(1, seconds / 60) + " mins", ["value"] = seconds },
                    ["start_address"] = Nearest(http, from.Value), ["end_address"] = Nearest(http, to.Value),
                    ["start_location"] = Location(from.Value), ["end_location"] = Location(to.Value),
                    ["traffic_speed_entry"] = new JArray(), ["via_waypoint"] = new JArray()
                };
                var route = new JObject
                {
                    ["bounds"] = new JObject
                    {
                        ["northeast"] = Location((Math.Max(from.Value.Lat, to.Value.Lat), Math.Max(from.Value.Lng, to.Value.Lng))),
                        ["southwest"] = Location((Math.Min(from.Value.Lat, to.Value.Lat), Math.Min(from.Value.Lng, to.Value.Lng)))
                    },
                    ["legs"] = new JArray(leg),
                    ["overview_polyline"] = new JObject { ["points"] = Polyline(from.Value, to.Value) },
                    ["summary"] = $"{leg["start_address"]} - {leg["end_address"]}", ["warnings"] = new JArray(), ["waypoint_order"] = new JArray()
                };
                return Rest.Json(new JObject { ["geocoded_waypoints"] = new JArray(), ["routes"] = new JArray(route), ["status"] = "OK" });
            });
            app.MapGet("/maps/staticmap", (HttpContext http) =>
            {
                var size = http.Request.Query["size"].ToString().Split('x');
                var scale = Math.Clamp(int.TryParse(http.Request.Query["scale"], out var s) ? s : 1, 1, 4);
                int Side(int i, int fallback) => Math.Clamp((size.Length == 2 && int.TryParse(size[i], out var n) ? n : fallback) * scale, 1, 2048);
                // The pin is drawn only when markers is exactly one bare "lat,lng". Google marker
                // values with a style prefix, an address or several "|"-separated points parse to
                // null here and give a plain street grid with no pin.
                return Results.Bytes(Png(Side(0, 364), Side(1, 150), Point(http.Request.Query["markers"].ToString()) != null), "image/png");
            });
        }

        static IEnumerable<JObject> Places(HttpContext http) => http.Store().Collection("tablon-places").OfType<JObject>();

        static JObject Result(JObject place) => new JObject
        {
            ["place_id"] = place["id"], ["name"] = place["name"], ["formatted_address"] = place["address"],
            ["geometry"] = new JObject { ["location"] = new JObject { ["lat"] = place["lat"], ["lng"] = place["lng"] } }
        };

        static JObject Location((double Lat, double Lng) p) => new JObject { ["lat"] = p.Lat, ["lng"] = p.Lng };

        static string Plain(string text) =>
            new string(text.ToLowerInvariant().Normalize(NormalizationForm.FormD).Where(c => CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark).ToArray());

        // "lat,lng", or null.
        static (double Lat, double Lng)? Point(string text)
        {
            var parts = (text ?? "").Split(',');
            return parts.Length == 2 && double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var lat)
                && double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var lng) ? (lat, lng) : null;
        }

        // Great-circle distance in metres.
        static double Distance((double Lat, double Lng) a, (double Lat, double Lng) b)
        {
            double Rad(double d) => d * Math.PI / 180;
            var h = Math.Pow(Math.Sin(Rad(b.Lat - a.Lat) / 2), 2) + Math.Cos(Rad(a.Lat)) * Math.Cos(Rad(b.Lat)) * Math.Pow(Math.Sin(Rad(b.Lng - a.Lng) / 2), 2);
            return 2 * 6371000 * Math.Asin(Math.Sqrt(h));
        }

        static string Nearest(HttpContext http, (double Lat, double Lng) p) =>
            Json.Str(Places(http).OrderBy(x => Distance(p, (Json.Double(x["lat"]) ?? 0, Json.Double(x["lng"]) ?? 0))).FirstOrDefault()?["address"]) ?? "";

        // Google's encoded polyline of the points.
        static string Polyline(params (double Lat, double Lng)[] points)
        {
            var text = new StringBuilder();
            long lastLat = 0, lastLng = 0;
            foreach (var p in points)
            {
                long lat = (long)Math.Round(p.Lat * 1e5), lng = (long)Math.Round(p.Lng * 1e5);
                foreach (var delta in new[] { lat - lastLat, lng - lastLng })
                {
                    var v = delta < 0 ? ~(delta << 1) : delta << 1;
                    for (; v >= 0x20; v >>= 5)
                    {
                        text.Append((char)((0x20 | (v & 0x1f)) + 63));
                    }
                    text.Append((char)(v + 63));
                }
                (lastLat, lastLng) = (lat, lng);
            }
            return text.ToString();
        }

        // A plain map picture: light ground, white streets every 32 pixels, a red marker in the middle.
        static byte[] Png(int width, int height, bool marker)
        {
            var raw = new MemoryStream();
            for (var y = 0; y < height; y++)
            {
                raw.WriteByte(0);
                for (var x = 0; x < width; x++)
                {
                    var pin = marker && Math.Abs(x - width / 2) < 6 && Math.Abs(y - height / 2) < 6;
                    raw.Write(pin ? new byte[] { 220, 40, 40 } : x % 32 < 3 || y % 32 < 3 ? new byte[] { 255, 255, 255 } : new byte[] { 232, 230, 220 });
                }
            }
            var packed = new MemoryStream();
            using (var z = new ZLibStream(packed, CompressionLevel.Fastest, true))
            {
                raw.WriteTo(z);
            }
            var png = new MemoryStream();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
            var header = new byte[13];
            System.Buffers.Binary.BinaryPrimitives.WriteInt32BigEndian(header, width);
            System.Buffers.Binary.BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), height);
            header[8] = 8;
            header[9] = 2;
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", packed.ToArray());
            Chunk(png, "IEND", Array.Empty<byte>());
            return png.ToArray();
        }

        static void Chunk(Stream png, string type, byte[] data)
        {
            var body = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            var number = new byte[4];
            System.Buffers.Binary.BinaryPrimitives.WriteInt32BigEndian(number, data.Length);
            png.Write(number);
            png.Write(body);
            uint crc = 0xFFFFFFFF;
            foreach (var b in body)
            {
                crc ^= b;
                for (var k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
                }
            }
            System.Buffers.Binary.BinaryPrimitives.WriteUInt32BigEndian(number, ~crc);
            png.Write(number);
        }
    }
}
