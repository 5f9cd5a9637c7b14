/*
 * Keeps a map from routes to friendly URLs for analytics. Init loads the map persisted in
 * preferences, but drops it when the stored environment differs from the current one.
 * UpdateFriendlyUrlsAsync replaces the map with a JSON object read from the configuration field of
 * a content item fetched over GraphQL, and saves it both in memory and in preferences. The lookup
 * methods then translate routes, falling back to the route itself when no entry matches.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service;
using Brarovo.Solrivik.Service.Model.ContentGraphQL;
using Brarovo.Solrivik.Service.Request;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Services
{
    public class FriendlyUrlsGoogleAnalyticsService : BaseQLService, IFriendlyUrlsGoogleAnalyticsService
    {
        /// <summary>
        /// FRIENDLY_URLS_NODE is the GraphQL node for the content item; CONFIGURATION_PATH is the
        /// content field path whose value holds the JSON map.
        /// </summary>
        private readonly string FRIENDLY_URLS_NODE = "content";
        private readonly string CONFIGURATION_PATH = "configuration";

        public Dictionary<string, string> FriendlyUrlsMap { get; private set; }

        public void Init(EnvironmentEnum env)
        {
            //Get Configuration
            var friendlyUrls = PreferencesServiceFacade.GetKey<Dictionary<string, string>>(PreferencesServiceFacade.Enviroment, PreferencesKeys.FRIENDLY_URLS);
            //Check Enviroment
            var prevEnv = PreferencesServiceFacade.GetKey<string>(PreferencesServiceFacade.Enviroment, PreferencesKeys.ENVIRONMENT);
            // The cached map is dropped only when a previously stored environment differs from the
            // current one; on a first run with no stored environment, any cached map is kept.
            // Dropping happens in memory only, and the persisted map stays in preferences until
            // the next save overwrites it.
            if (prevEnv != null && !prevEnv.Equals(env.ToString()))
            {
                friendlyUrls = null;
            }
            PreferencesServiceFacade.SetKey(PreferencesServiceFacade.Enviroment, PreferencesKeys.ENVIRONMENT, env.ToString());
            FriendlyUrlsMap = friendlyUrls != null ? friendlyUrls : new Dictionary<string, string>();
        }

        public async Task UpdateFriendlyUrlsAsync()
        {
            // The content id comes from the FriendlyUrls configuration section, which must be a
            // Dictionary<string, object> with a contentId entry.
            var contentId = Convert.ToString(((Dictionary<string, object>)ConfigurationFacade.Configuration.FriendlyUrls)["contentId"]);
            var request = new FriendlyUrlsGoogleAnalyticsRequest(contentId);

            ServiceConfiguration serviceConfiguration = new ServiceConfiguration()
            {
                AvoidPopupException = true,
                RetryModal = false,
                RetryToast = false
            };
            var response = await PostAsync<FriendlyUrlsResponse>(request, FRIENDLY_URLS_NODE, serviceConfiguration);
            // The first configuration field with a non-null first value is used and ends the
            // method. A configuration field without a value is tracked as an error and the loop
            // continues. If no field matches, the current map stays as it is.
            foreach (ContentField content in response.Content.ContentFields)
            {
                if (content != null && !string.IsNullOrEmpty(content.Path) && content.Path.Equals(CONFIGURATION_PATH))
                {
                    var configurationGraphQL = content.Value?.FirstOrDefault();
                    if (configurationGraphQL != null)
                    {
                        // The value is read as a JSON object whose members are all strings; a JSON
                        // null here saves an empty map.
                        var friendlyUrlsMap = JsonConvert.DeserializeObject<Dictionary<string, string>>(configurationGraphQL);
                        SaveConfiguration(friendlyUrlsMap);
                        return;
                    }
                    else
                    {
						Tracker.TrackError(new ErrorTrace(new Exception(), new Dictionary<string, string> {
							{ "Method Inetgeco FriendlyUrls ", FRIENDLY_URLS_NODE },
							{ "ContentId FriendlyUrls ", contentId },
							{ "Username ", CredentialsService.Username },
							{ "Configuration", "null" }
						}));
                    }
                }
            }
        }

		private void SaveConfiguration(Dictionary<string, string> friendlyUrlsMap)
		{
			//Memory
			FriendlyUrlsMap = friendlyUrlsMap != null ? friendlyUrlsMap : new Dictionary<string, string>();
			//Persist
			PreferencesServiceFacade.SetKey(PreferencesServiceFacade.Enviroment, PreferencesKeys.FRIENDLY_URLS, FriendlyUrlsMap);
		}

		public string FindFriendUrlByRoute(string route)
		{
            string result = route;
            // With a null map, result stays as route. When the key is missing, TryGetValue sets
            // result to null and the ?? turns it back into route, so an unknown route maps to
            // itself.
            FriendlyUrlsMap?.TryGetValue(route, out result);
            return result ?? route;
		}

        public bool ContainsFriendUrlByRoute(string route)
        {
            // Reads the map without a null check, so Init must have run first.
            return FriendlyUrlsMap.ContainsKey(route);
        }

        /// <summary>
        /// An exact match wins. Otherwise the first similar route found in the map gives its
        /// friendly URL plus "/" and the title; for example, a similar route mapped to "news" with
        /// the title "item" gives "news/item". With no match, equalRoute is returned unchanged.
        /// similarRoutes must not be null.
        /// </summary>
        public string GetFriendUrlByRoutes(string equalRoute, List<string> similarRoutes, string title)
        {
            if (ContainsFriendUrlByRoute(equalRoute))
            {
                return FindFriendUrlByRoute(equalRoute);
            }

            foreach (string similarRoute in similarRoutes)
            {
                if (ContainsFriendUrlByRoute(similarRoute))
                {
                    return FindFriendUrlByRoute(similarRoute) + "/" + title;
                }
            }

            return equalRoute;
        }

        /// <summary>
        /// Sends only the general site header, with no admin scope, unlike BoardsServices.
        /// </summary>
        protected override IDictionary<string, string> GetServiceHeaders()
        {
            return new Dictionary<string, string>
            {
                {SiteHeadersGlobals.Name, SiteHeadersGlobals.InetValue}
            };
        }
    }
}
