/*
 * Async contract for observation data: country, brand and subcategory lists filtered by a tag id,
 * plus a changemaker count, a summary and popular observations.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using Brarovo.Solrivik.BoostTheChange.Service.Model;

namespace Brarovo.Solrivik.BoostTheChange.Service.Services
{
    public interface IObservationService
    {
        Task<List<BCCountry>> GetCountries(string tagId);

        Task<List<BCBrand>> GetBrands(string tagId);

        Task<List<BCSubcategory>> GetSubcategories(string tagId);

        Task<BCChangemakersCount> GetChangemakersCount();

        Task<BCSummary> GetSummary();

        Task<List<BCJasonBaseItem>> GetPopularObservations();
    }
}
