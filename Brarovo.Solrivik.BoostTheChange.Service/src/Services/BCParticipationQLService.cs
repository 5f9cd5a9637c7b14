/*
 * Reads participation categories and countries over GraphQL. Each method builds a parameterless
 * request, pairs it with a fixed node string and passes the caller's ServiceConfiguration to
 * PostAsync unchanged. GetServiceHeaders sends only the site name header and never adds an admin
 * scope header.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Brarovo.Solrivik.BoostTheChange.Service.Model;
using Brarovo.Solrivik.BoostTheChange.Service.Request;
using Brarovo.Solrivik.BoostTheChange.Service.Model.Participation;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using ServiceConfiguration = Brarovo.Solrivik.Comun.Services.ServiceConfiguration;

namespace Brarovo.Solrivik.BoostTheChange.Service.Services
{
    public class BCParticipationQLService : BCBaseServiceQL, IBCParticipationQLService
    {
        /// <summary>
        /// Node strings passed to PostAsync with the matching request: GetParticipationCategories
        /// uses category and GetCountries uses countries.
        /// </summary>
        readonly string CATEGORY_NODE = "category";
        readonly string COUNTRIES_NODE = "countries";

        public Task<ParticipationCategoryPage> GetParticipationCategories(ServiceConfiguration serviceConfiguration)
        {
            BCParticipationCategoriesRequest request = new BCParticipationCategoriesRequest();
            return PostAsync<ParticipationCategoryPage>(request, CATEGORY_NODE, serviceConfiguration);
        }
        
        /// <summary>
        /// The result is typed as a plain List&lt;Country&gt;, not as a page object like the one
        /// the categories call returns.
        /// </summary>
        public Task<List<Country>> GetCountries(ServiceConfiguration serviceConfiguration)
        {
            BCCountriesRequest request = new BCCountriesRequest();
            return PostAsync<List<Country>>(request, COUNTRIES_NODE, serviceConfiguration);
        }

        protected override global::System.Collections.Generic.IDictionary<string, string> GetServiceHeaders()
        {
            return new global::System.Collections.Generic.Dictionary<string, string>
            {   
                {
                    SiteHeadersGlobals.Name,
                    SiteHeadersGlobals.BoostTheChangeValue
                }
            };
        }
    }
}
