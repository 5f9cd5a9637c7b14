/*
 * Loads public landing content, store listings, about-us content and quiz content through the
 * public base service, with the Inet OAuth flag off on every call. The three content methods pick
 * a Spanish or English URL from the Public configuration and append the app version timestamp as a
 * t parameter. They choose the Spanish URL when the current language, upper-cased, equals "ES".
 * Only GetPublicContent catches failures, and it returns null instead of throwing. The store
 * search passes its filters and paging as request parameters.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service.Model;
using static System.String;

namespace Brarovo.Solrivik.Service
{
    public class PublicLandingService : BasePublicService, IPublicLandingService
    {
        public async Task<PublicContent> GetPublicContent()
        {
            try
            {
                // "es" upper-cases to "ES" and picks the Spanish URL, while any other language,
                // such as "en" or "ca", falls back to the EN URL.
                var urlSpain = LocalizeService.GetLanguage().ToUpperCase().Equals("ES");
                var url = urlSpain ? ConfigurationFacade.Configuration.Public["getPublicLandingContentES"].ToString() : 
                    ConfigurationFacade.Configuration.Public["getPublicLandingContentEN"].ToString();
				// The t value follows the app version timestamp, so a new app version requests a
				// different URL for the same content.
				url += "?t=" + RouterUtils.GetAppVersionTimestamp();
				// Backend, general and popup exception handling are all turned off for this
				// request, and any exception that reaches this method is caught below.
				return await GetAsync<PublicContent>(url, null, new ServiceConfiguration
                {
                    AvoidBackendExceptionHandling = true,
                    AvoidExceptionHandling = true,
                    AvoidPopupException = true,
                    OAuthInet = false
                });
            }
            catch (Exception)
            {
                // On any failure the caller gets null and must cope with missing landing content.
                return await Task.FromResult((PublicContent)null);
            }
        }

        public Task<PublicStorePage> GetStoresAsync(string brandId, string countryId, string searchTerm, int offset, int count)
        {
            var parameters = new Dictionary<string, string>
            {
                { "brandId", brandId },
                { "countryId", countryId },
                { "term", searchTerm },
                { "offset", offset.ToString() },
                { "count", count.ToString() }
            };
            // Offset and count are turned into strings with int.ToString, and the brand, country
            // and search term go into the dictionary as given.
            return GetAsync<PublicStorePage>(ConfigurationFacade.Configuration.Public["getStores"].ToString(), parameters, new ServiceConfiguration
            {
                OAuthInet = false
            });
        }

        public async Task<PublicAboutUsContent> GetAboutUsContent()
        {
            var urlSpain = LocalizeService.GetLanguage().ToUpperCase().Equals("ES");
            string url = urlSpain ? ConfigurationFacade.Configuration.Public["getAboutUsES"].ToString() : ConfigurationFacade.Configuration.Public["getAboutUsEN"].ToString();
			url += "?t=" + RouterUtils.GetAppVersionTimestamp();
			// Unlike GetPublicContent, this method and GetQuizContent use the overload without
			// parameters and let exceptions reach the caller.
			return await GetAsync<PublicAboutUsContent>(url, new ServiceConfiguration
            {
                OAuthInet = false
            });
        }

        public async Task<PublicQuizContent> GetQuizContent()
        {
            var urlSpain = LocalizeService.GetLanguage().ToUpperCase().Equals("ES");
            var url = urlSpain ? ConfigurationFacade.Configuration.Public["getQuizES"].ToString() : 
                ConfigurationFacade.Configuration.Public["getQuizEN"].ToString();
			url += "?t=" + RouterUtils.GetAppVersionTimestamp();
			return await GetAsync<PublicQuizContent>(url, new ServiceConfiguration
            {
                OAuthInet = false
            });
        }
    }
}
