using Brarovo.Solrivik.Comun.Services;
using System.Collections.Generic;
using System.Threading.Tasks;
using Brarovo.Solrivik.Tablon.Service.Model;

namespace Brarovo.Solrivik.Tablon.Service
{
	/// <summary>
	/// Service provider.
	/// </summary>
	public class TablonConfigurationService : TablonBaseService, ITablonConfigurationService
	{
        private readonly string WELCOME_CONFIGURATION = "/api/welcome";
        /// <summary>
        /// Ends with a slash because the image id is concatenated directly after it.
        /// </summary>
        private readonly string WELCOME_IMAGE = "/res/images/welcome/";
        private readonly string LANGUAGES = "/api/enums/languages";
        private readonly string COUNTRIES = "/api/countries/all";
        private readonly string CURRENCIES = "/api/currencies/all";

		/// <summary>
		/// Gets the Welcome configuration.
		/// </summary>
		/// <returns>Welcome configuration.</returns>
		public Task<Welcome> GetWelcomeConfigurationAsync(ServiceConfiguration serviceConfiguration = null)
		{
            // Welcome, language, country and currency lists are cached by default unless the
            // caller passes its own configuration.
            return GetAsync<Welcome>(WELCOME_CONFIGURATION, null, serviceConfiguration ?? new ServiceConfiguration { UseCache = true });
		}

		/// <summary>
		/// Gets the welcome image URL.
		/// </summary>
		/// <returns>The welcome image URL.</returns>
		/// <param name="imageId">Image identifier.</param>
		public string GetWelcomeImageURL(string imageId)
		{
			// A null imageId gives just the folder path.
			var uri = string.Concat(WELCOME_IMAGE, imageId);
            return PrepareUrl(uri);
		}

		/// <summary>
		/// Gets the available languages async.
		/// </summary>
		/// <returns>The available languages async.</returns>
		/// <param name="serviceConfiguration">Service configuration.</param>
		public Task<List<string>> GetAvailableLanguagesAsync(ServiceConfiguration serviceConfiguration = null)
		{
			return GetAsync<List<string>>(LANGUAGES, null, serviceConfiguration ?? new ServiceConfiguration { UseCache = true });
		}

		/// <summary>
		/// Gets all countries async.
		/// </summary>
		/// <returns>The all countries async.</returns>
		/// <param name="serviceConfiguration">Service configuration.</param>
		public Task<List<Country>> GetAllCountriesAsync(ServiceConfiguration serviceConfiguration = null)
		{
			return GetAsync<List<Country>>(COUNTRIES, null, serviceConfiguration ?? new ServiceConfiguration { UseCache = true });
		}

		/// <summary>
		/// Gets all the currencies async.
		/// </summary>
		/// <returns>The all currencies async.</returns>
		/// <param name="serviceConfiguration">Service configuration.</param>
		public Task<List<Currency>> GetAllCurrenciesAsync(ServiceConfiguration serviceConfiguration = null)
		{
			return GetAsync<List<Currency>>(CURRENCIES, null, serviceConfiguration ?? new ServiceConfiguration { UseCache = true });
		}
	}
}
