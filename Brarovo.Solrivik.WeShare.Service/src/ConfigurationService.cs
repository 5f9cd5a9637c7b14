/*
 * Wraps the read-only configuration endpoints of the WeShare backend. Each Get...Async method
 * pairs a path constant with a response type and hands both to the inherited GetAsync. The two URL
 * methods only build addresses through PrepareUrl and send nothing. When the caller passes no
 * ServiceConfiguration, the async methods substitute one with UseCache set, so repeated calls may
 * be answered from the base class cache.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.WeShare.Service.Model;

namespace Brarovo.Solrivik.WeShare.Service
{
    public class ConfigurationService : WeShareBaseService, IConfigurationService
    {
        readonly string WELCOME_CONFIGURATION = "/api/welcome";
        readonly string WELCOME_IMAGE = "/res/images/welcome/";
        readonly string DOCUMENT = "/res/pdf/legaladvice/";
        readonly string LANGUAGES = "/api/enums/languages";
        readonly string COUNTRIES = "/api/countries/all";
        readonly string CURRENCIES = "/api/currencies/all";
        readonly string LOAD_USER_DATA = "/api/credentials";

        public Task<Welcome> GetWelcomeConfigurationAsync(ServiceConfiguration serviceConfiguration = null)
        {
            var url = WELCOME_CONFIGURATION;
            // A caller-supplied configuration is used exactly as given, so it does not get
            // UseCache unless the caller sets it.
            var configuration = serviceConfiguration ?? new ServiceConfiguration { UseCache = true };
            return GetAsync<Welcome>(url, serviceConfiguration: configuration);
        }

        public string GetWelcomeImageURL(string imageId)
        {
            // A null or empty id returns the literal "x.png" without going through PrepareUrl, so
            // in that case the result is not an absolute address.
            if (string.IsNullOrEmpty(imageId))
                return "x.png";
            else
                return PrepareUrl($"{WELCOME_IMAGE}{imageId}");

        }

        public Task<List<string>> GetAvailableLanguagesAsync(ServiceConfiguration serviceConfiguration = null)
        {
            var url = LANGUAGES;
            var configuration = serviceConfiguration ?? new ServiceConfiguration { UseCache = true };
            return GetAsync<List<string>>(url, serviceConfiguration: configuration);
        }

        public Task<List<Country>> GetAllCountriesAsync(ServiceConfiguration serviceConfiguration = null)
        {
            var url = COUNTRIES;
            var configuration = serviceConfiguration ?? new ServiceConfiguration { UseCache = true };
            return GetAsync<List<Country>>(url, serviceConfiguration: configuration);
        }

        public Task<WeshareUser> GetUserDataAsync(ServiceConfiguration serviceConfiguration = null)
        {
            var url = LOAD_USER_DATA;
            var configuration = serviceConfiguration ?? new ServiceConfiguration { UseCache = true };
            return GetAsync<WeshareUser>(url, serviceConfiguration: configuration);
        }

        public string GetLegalDocumentUrl(string documentName)
        {
            // documentName is not checked: a null value interpolates as an empty string, which
            // yields the directory address itself.
            return PrepareUrl($"{DOCUMENT}{documentName}");
        }
    }
}
