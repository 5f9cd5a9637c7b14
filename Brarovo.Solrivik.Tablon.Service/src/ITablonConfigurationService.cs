using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Tablon.Service.Model;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Brarovo.Solrivik.Tablon.Service
{
	/// <summary>
	/// Configuration reads for the welcome screen and the language, country and currency lists.
	/// </summary>
	public interface ITablonConfigurationService
	{
		/// <summary>
		/// Return the welcome configuration
		/// </summary>
		/// <param name="serviceConfiguration">Service configuration</param>
		Task<Welcome> GetWelcomeConfigurationAsync(ServiceConfiguration serviceConfiguration = null);

		/// <summary>
		/// Return the image URL of the welcome
		/// </summary>
		/// <param name="imageId">imageid propety on Image object to Welcome</param>
		string GetWelcomeImageURL(string imageId);

		/// <summary>
		/// Languages come back as plain strings, not model objects.
		/// </summary>
		Task<List<string>> GetAvailableLanguagesAsync(ServiceConfiguration serviceConfiguration = null);

		Task<List<Country>> GetAllCountriesAsync(ServiceConfiguration serviceConfiguration = null);

		Task<List<Currency>> GetAllCurrenciesAsync(ServiceConfiguration serviceConfiguration = null);

	}
}
