using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.WeShare.Service.Model;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Brarovo.Solrivik.WeShare.Service
{
    /// <summary>
    /// Configuration calls; the URL getters build strings only and make no request, so they are not
    /// async.
    /// </summary>
    public interface IConfigurationService
    {
        /// <summary>
        /// Get the supported languages by Brarovo COMUN COMPONENTS
        /// </summary>
        Task<List<string>> GetAvailableLanguagesAsync(ServiceConfiguration serviceConfiguration = null);

        /// <summary>
        /// Get All Countries 
        /// </summary>
        Task<List<Country>> GetAllCountriesAsync(ServiceConfiguration serviceConfiguration = null);

        /// <summary>
        /// Get Welcome Configuration Object
        /// </summary>
        Task<Welcome> GetWelcomeConfigurationAsync(ServiceConfiguration serviceConfiguration = null);

        /// <summary>
        /// Get Welcome Image
        /// </summary>
        string GetWelcomeImageURL(string imageId);

        /// <summary>
        /// Get Legal Document
        /// </summary>
        string GetLegalDocumentUrl(string documentName);

        /// <summary>
        /// Gets data about the logged in user.
        /// </summary>
        Task<WeshareUser> GetUserDataAsync(ServiceConfiguration serviceConfiguration = null);
    }
}
