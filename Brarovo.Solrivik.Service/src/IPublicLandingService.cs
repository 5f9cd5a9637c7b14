using System.Threading.Tasks;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Service
{
    /// <summary>
    /// Public landing, about-us and quiz content.
    /// </summary>
    public interface IPublicLandingService
    {
        Task<PublicContent> GetPublicContent();

        Task<PublicAboutUsContent> GetAboutUsContent();

        Task<PublicQuizContent> GetQuizContent();

        /// <summary>
        /// The stores of a chain in a country whose name, town or address contain the search term,
        /// a page of count stores from offset.
        /// </summary>
        Task<PublicStorePage> GetStoresAsync(string brandId, string countryId, string searchTerm, int offset, int count);
    }
}
