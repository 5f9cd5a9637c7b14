/*
 * Reads, lists and deletes observations and their categories over GraphQL. Each method passes a
 * request built by the caller to PostAsync together with a node string. The content node serves
 * single items and suggestions, and contents serves lists, categories by tag and official
 * responses. The category node serves subcategories, contentsAdvancedSearch serves inspired
 * observations and deleteContent serves removal. Some methods take the caller's
 * ServiceConfiguration, some build their own, and two use the overload that takes none.
 * GetServiceHeaders sends only the site name header.
 */
using Brarovo.Solrivik.BoostTheChange.Service.Model;
using Brarovo.Solrivik.BoostTheChange.Service.Request;
using Brarovo.Solrivik.Comun.Utils;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Services;
using System.Runtime.CompilerServices;

namespace Brarovo.Solrivik.BoostTheChange.Service.Services
{
    public class ObservationServiceQL : BCBaseServiceQL, IObservationServiceQL
    {
        readonly string DELETE_CONTENT_NODE = "deleteContent";
        readonly string CONTENT_DETAIL_NODE = "content";
        readonly string CONTENTS_NODE = "contents";
        readonly string DATA_NODE = "category";
        readonly string CONTENTS_ADVANCE_SEARCH_NODE = "contentsAdvancedSearch";

        public ObservationServiceQL() : base()
        {
        }

        /// <summary>
        /// Categories are read from the contents node with the caller's configuration, the same
        /// node GetObservations uses; only the request type differs.
        /// </summary>
        public Task<ObservationCategoryPageItem> GetCategories(CategoryRequest request, ServiceConfiguration serviceConfiguration)
        {
            return PostAsync<ObservationCategoryPageItem>(request, CONTENTS_NODE, serviceConfiguration);
        }

        public Task<ObservationCategory> GetCategoriesSubCategoriesAsync(SubCategoryRequest request, bool invalidateCache)
        {

            // Subcategories come from the category node, with the retry modal and toast both off.
            return PostAsync<ObservationCategory>(request, DATA_NODE, new ServiceConfiguration
            {
                RetryModal = false,
                RetryToast = false,
            });
        }

        public Task<BCBaseElement> GetObservation(ObservationRequest request)
        {
            // Reading a single observation offers a retry modal on failure but no toast;
            // GetInspiredObservations and GetOfficialResponse make the same choice.
            return PostAsync<BCBaseElement>(request, CONTENT_DETAIL_NODE, new ServiceConfiguration
            {
                RetryModal = true,
                RetryToast = false,
            });
        }

        public Task<ObservationPageItem> GetObservations(ObservationsRequest request, ServiceConfiguration serviceConfiguration)
        {
            return PostAsync<ObservationPageItem>(request, CONTENTS_NODE, serviceConfiguration);
        }

        public Task<ObservationPageItem> GetObservationsByOrderASC(ObservationsByOrderASCRequest request, ServiceConfiguration serviceConfiguration)
        {
            return PostAsync<ObservationPageItem>(request, CONTENTS_NODE, serviceConfiguration);
        }

        public Task<ObservationPageItem> GetInspiredObservations(InspiredObservationsRequest request)
        {
            return PostAsync<ObservationPageItem>(request, CONTENTS_ADVANCE_SEARCH_NODE, new ServiceConfiguration
            {
                RetryModal = true,
                RetryToast = false,
            });
        }

        public Task<Content> SendNewCategorySuggestionAsync(NewSubcategoryRequest request)
        {
            // Posts the suggestion to the content node without a ServiceConfiguration, so that
            // overload's own behaviour applies.
            return PostAsync<Content>(request, CONTENT_DETAIL_NODE);
        }

        public Task<ObservationPageItem> GetCategoriesByTagAsync(ObservationsRequest request, ServiceConfiguration serviceConfiguration)
        {
            return PostAsync<ObservationPageItem>(request, CONTENTS_NODE, serviceConfiguration);
        }

        public Task<bool> RemoveObservationAsync(BCRemoveContentRequest request)
        {
            // The deleteContent reply is typed as a bool, and no ServiceConfiguration is passed.
            return PostAsync<bool>(request, DELETE_CONTENT_NODE);
        }
        
        public Task<BCOfficialResponses> GetOfficialResponse(OfficialResponseRequest request)
        {
            return PostAsync<BCOfficialResponses>(request, CONTENTS_NODE, new ServiceConfiguration
            {
                RetryModal = true,
                RetryToast = false,
            });
        }
        
        

        protected override global::System.Collections.Generic.IDictionary<string, string> GetServiceHeaders()
        {
            // No admin scope header is added here, unlike the services that check the admin
            // profile.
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
