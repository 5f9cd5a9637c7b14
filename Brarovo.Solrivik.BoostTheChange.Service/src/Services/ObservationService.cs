/*
 * Reads observation statistics and lookup lists from REST endpoints under /contents. Every method
 * calls GetAsync with a fixed path, a query dictionary that holds either one tag value or nothing,
 * and a new ServiceConfiguration. That configuration turns off the retry modal and toast, avoids
 * popup exceptions and skips authentication handling. There is no header override here, so headers
 * come from BCBaseService.
 */
using Brarovo.Solrivik.BoostTheChange.Service.Model;
using System.Collections.Generic;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Services;

namespace Brarovo.Solrivik.BoostTheChange.Service.Services
{
    public class ObservationService : BCBaseService, IObservationService
    {
        /// <summary>
        /// Adds nothing to the base constructor; the endpoint strings below are instance fields set
        /// up when the object is created.
        /// </summary>
        public ObservationService()
            : base()
        {
        }

        /// <summary>
        /// Relative path for each endpoint. TAG is the query key shared by the three lookups
        /// filtered by tag.
        /// </summary>
        readonly string COUNTRIES = "/contents/countries";
        readonly string BRANDS = "/contents/business-units";
        readonly string CATEGORIES = "/contents/categories";
        readonly string CHANGEMAKERS_COUNT = "/contents/statistics";
        readonly string SUMMARY = "/contents/summary";
        readonly string POPULAR = "/contents/popular";
        readonly string TAG = "tag";

        public Task<List<BCCountry>> GetCountries(string tagId)
        {
            // Sends tag=tagId as the only query value. Dictionary accepts a null value, so a null
            // tagId does not fail at this point.
            return GetAsync<List<BCCountry>>(COUNTRIES, new Dictionary<string, string>()
            {
                { TAG, tagId }
            }, new ServiceConfiguration
            {
                RetryModal = false,
                RetryToast = false,
                AvoidPopupException = true,
                AvoidAuthenticationHandling = true
            });
        }

        /// <summary>
        /// Brands and subcategories follow the same pattern as GetCountries and change only the
        /// path and the element type.
        /// </summary>
        public Task<List<BCBrand>> GetBrands(string tagId)
        {
            return GetAsync<List<BCBrand>>(BRANDS, new Dictionary<string, string>()
            {
                { TAG, tagId }
            }, new ServiceConfiguration
            {
                RetryModal = false,
                RetryToast = false,
                AvoidPopupException = true,
                AvoidAuthenticationHandling = true
            });
        }

        public Task<List<BCSubcategory>> GetSubcategories(string tagId)
        {
            return GetAsync<List<BCSubcategory>>(CATEGORIES, new Dictionary<string, string>()
            {
                { TAG, tagId }
            }, new ServiceConfiguration
            {
                RetryModal = false,
                RetryToast = false,
                AvoidPopupException = true,
                AvoidAuthenticationHandling = true
            });
        }

        public Task<BCChangemakersCount> GetChangemakersCount()
        {
            // The statistics, summary and popular calls take no filter and pass an empty query
            // dictionary rather than null.
            return GetAsync<BCChangemakersCount>(CHANGEMAKERS_COUNT, new Dictionary<string, string>(), new ServiceConfiguration
            {
                RetryModal = false,
                RetryToast = false,
                AvoidPopupException = true,
                AvoidAuthenticationHandling = true
            });
        }

        public Task<BCSummary> GetSummary()
        {
            return GetAsync<BCSummary>(SUMMARY, new Dictionary<string, string>(), new ServiceConfiguration
            {
                RetryModal = false,
                RetryToast = false,
                AvoidPopupException = true,
                AvoidAuthenticationHandling = true
            });
        }

        public Task<List<BCJasonBaseItem>> GetPopularObservations()
        {
            return GetAsync<List<BCJasonBaseItem>>(POPULAR, new Dictionary<string, string>(), new ServiceConfiguration
            {
                RetryModal = false,
                RetryToast = false,
                AvoidPopupException = true,
                AvoidAuthenticationHandling = true
            });
        }
    }
}
