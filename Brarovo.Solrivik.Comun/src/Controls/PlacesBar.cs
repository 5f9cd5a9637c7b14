using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Factory;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    /// <summary>
    /// Entry for typing a place. The places found for the text typed are handed to
    /// PlacesRetrieved handlers.
    /// </summary>
    public class PlacesBar : BorderlessEntry
    {
        public event PlacesRetrievedEventHandler PlacesRetrieved;

        public PlacesBar()
        {
            TextChanged += async (sender, e) =>
            {
                if (!string.IsNullOrWhiteSpace(e.NewTextValue))
                {
                    var result = await Places.GetPredictions(e.NewTextValue);
                    // Only the answer for the text still typed is handed on.
                    if (result != null && e.NewTextValue == Text)
                    {
                        PlacesRetrieved?.Invoke(this, result);
                    }
                }
            };
        }
    }

    /// <summary>
    /// The places found for a text.
    /// </summary>
    public class AutoCompleteResult
    {
        public List<AutoCompletePrediction> AutoCompletePlaces { get; set; }
    }

    /// <summary>
    /// One place found: its full address and the id to ask for its details.
    /// </summary>
    public class AutoCompletePrediction
    {
        public string FullAddress { get; set; }

        public string Place_ID { get; set; }
    }

    /// <summary>
    /// A place with its position, read from its details (geometry.location).
    /// </summary>
    public class Place
    {
        public double Latitude { get; }

        public double Longitude { get; }

        public Place(JObject place)
        {
            var location = place?["geometry"]?["location"];
            Latitude = location?.Value<double>("lat") ?? 0;
            Longitude = location?.Value<double>("lng") ?? 0;
        }
    }

    /// <summary>
    /// The places service of the maps back-end: predictions for a text and a place's details.
    /// </summary>
    public static class Places
    {
        private static readonly IHttpClientFactory httpClientFactory = new HttpClientFactory();
        private static readonly Logger log = LoggerFactory.GetLogger(typeof(Places));

        public static async Task<Place> GetPlace(string placeId, string apiKey = null)
        {
            var answer = await GetAsync(ConfigurationKeys.TABLON_URL_PLACES, "placeid", placeId);
            return answer?["result"] is JObject result ? new Place(result) : null;
        }

        public static async Task<AutoCompleteResult> GetPredictions(string text)
        {
            var answer = await GetAsync(ConfigurationKeys.TABLON_URL_AUTOCOMPLETE, "input", text);
            if (answer == null)
            {
                return null;
            }
            return new AutoCompleteResult
            {
                AutoCompletePlaces = (answer["predictions"] as JArray ?? new JArray())
                    .Select(p => new AutoCompletePrediction { FullAddress = (string)p["description"], Place_ID = (string)p["place_id"] })
                    .ToList()
            };
        }

        private static async Task<JObject> GetAsync(string key, string parameter, string value)
        {
            try
            {
                var url = RouterUtils.GetBaseUrl() + ConfigurationFacade.Configuration.Tablon[key] + parameter + "=" + Uri.EscapeDataString(value);
                return JObject.Parse(await httpClientFactory.Default().GetStringAsync(url));
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
                return null;
            }
        }
    }
}
