/*
 * Supplies a location built from a country code fetched over HTTP, and uses a default location
 * until that fetch completes. Init creates the default and starts the fetch on a background task
 * without awaiting it. GetCurrentLocation calls Init on first use and returns whichever location
 * exists at that moment.
 */
using System;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Brarovo.Solrivik.Comun.Services
{
    public class LocationService : BaseServiceDecorator, ILocationService
    {
        Location defaultLocation;
        Location location;

        public void Init()
        {
            defaultLocation = Location.CreateDefaultLocation();
            Task.Run(() => SetLocation());
        }

        public Location GetCurrentLocation()
        {
            // A non-null defaultLocation is the only initialized flag; location can still be null
            // while the fetch is running.
            if (!HasBeenInitialized())
            {
                Init();
            }
            return location ?? defaultLocation;
        }

        bool HasBeenInitialized()
        {
            return defaultLocation != null;
        }

        async Task SetLocation()
        {
            var countryCode = await GetCountryCode(new ServiceConfiguration
            {
                AvoidPopupException = true,
                RetryModal = false,
                RetryToast = false,
                BasicAuthInet = false
            });
            // location is replaced even when the country code comes back null.
            location = new Location(countryCode);
        }

        public async Task<string> GetCountryCode(ServiceConfiguration serviceConfiguration = null)
        {
            string url;
            var urlBase = (string)ConfigurationFacade.Configuration.General["inetmobileKey"];
            var countryCode = (string)ConfigurationFacade.Configuration.General["cn"];
            // The parts are joined with no separator: the base, then the configured cn value, then
            // the language's detection path.
            url = urlBase + countryCode + (string)ConfigurationFacade.Configuration.Language["urlLocationDetection"];

            var response = await GetAsync<JObject>(url, serviceConfiguration ?? new ServiceConfiguration { AvoidPopupException = true, BasicAuthInet = false });

            JToken country = null;
            // A null response or a missing "country_code" field leaves country null, so the method
            // returns null instead of throwing.
            response?.TryGetValue("country_code", out country);
            return country?.ToString();
        }
    }
}
