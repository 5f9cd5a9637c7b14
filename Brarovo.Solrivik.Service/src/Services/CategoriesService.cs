using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Model.ContentGraphQL;
using Brarovo.Solrivik.Service.Request;
using Brarovo.Solrivik.Services;
using System.Linq;

namespace Brarovo.Solrivik.Service.Services
{
    /// <summary>
    /// Service to manage all GQL requests for categories.
    /// </summary>
    public class CategoriesService : BaseQLService, ICategoriesService
    {
        /// <summary>
        /// Content GraphQL node
        /// </summary>
        private readonly string CONTENTS_NODE = "contents";

        /// <summary>
        /// Category GraphQL node
        /// </summary>
        private readonly string CATEGORY_NODE = "category";

        /// <summary>
        /// Holds the headers for the next request. Each public method replaces it with the site
        /// passed in, for its own asynchronous flow only, so calls on one instance that overlap
        /// each send their own site.
        /// </summary>
        private readonly AsyncLocal<Dictionary<string, string>> _dictionary = new AsyncLocal<Dictionary<string, string>>();

        /// <summary>
        /// GetCategories
        /// </summary>
        /// <param name="request">Category request</param>
        /// <returns> Return a routine to recover categories.</returns>
        public async Task<CategoryFacet> GetCategories(CategoriesAdvanceRequest request, string siteId, string sectionCategoryId)
        {
            // Set before the post because header building reads this field. Calling the post
            // without setting it first would read a stale or null dictionary.
            _dictionary.Value = new Dictionary<string, string>
            {
                { Brarovo.Solrivik.Comun.Utils.SiteHeadersGlobals.Name, siteId }
            };

            var categories = await this.PostAsync<CategoriesFacet>(request, this.CONTENTS_NODE, new ServiceConfiguration());

            // Each level is checked for null, and an empty category list gives null rather than an
            // exception.
            if(categories != null && categories.facetsSearchInfo != null && categories.facetsSearchInfo.Categories != null && categories.facetsSearchInfo.Categories.Any()) 
            {
                // Only top-level categories are searched by exact ID. Null means the response had
                // no category with that ID.
                return categories.facetsSearchInfo.Categories.FirstOrDefault(o => o.Id.Equals(sectionCategoryId));
            }

            return null;
        }

        public async Task<CategoryFacet> GetSubCategories(CategoriesAdvanceRequest request, string siteId, string sectionCategoryId)
        {
            _dictionary.Value = new Dictionary<string, string>
            {
                { Brarovo.Solrivik.Comun.Utils.SiteHeadersGlobals.Name, siteId }
            };

            var categories = await this.PostAsync<CategoriesFacet>(request, this.CONTENTS_NODE, new ServiceConfiguration());

            if (categories != null && categories.facetsSearchInfo != null && categories.facetsSearchInfo.Categories != null && categories.facetsSearchInfo.Categories.Any())
            {
                // Only the values of the first top-level category are searched for the ID, so
                // subcategories under any other top-level category are never found.
                return categories.facetsSearchInfo.Categories.FirstOrDefault().Values.FirstOrDefault(o => o.Id.Equals(sectionCategoryId));
            }

            return null;
        }

        /// <summary>
        /// GetHomeCategory
        /// </summary>
        /// <param name="request">Category request</param>
        /// <param name="siteId">Site id of website</param>
        /// <returns> Return a routine to recover the hierarchical structure of the website.</returns>
        public Task<Category> GetHomeCategory(CategoryRequest request, string siteId)
        {
            _dictionary.Value = new Dictionary<string, string>
            {
                { Brarovo.Solrivik.Comun.Utils.SiteHeadersGlobals.Name, siteId }
            };

            // This is the one request here sent with a GET, not a post, using default
            // configuration.
            return this.GetAsync<Category>(request, this.CATEGORY_NODE, new ServiceConfiguration());
        }

        /// <summary>
        /// Returns the service headers.
        /// </summary>
        /// <returns>The service headers.</returns>
        protected override IDictionary<string, string> GetServiceHeaders()
        {
            // This adds to the call's dictionary rather than a new one. The public methods build a
            // fresh dictionary before each request, so the admin key is added once per request.
            var adminProfile = Brarovo.Solrivik.Comun.Utils.Facades.Get<IInetGecoUserService>().AdminProfile;
            if (adminProfile != null && adminProfile.IsEnabled)
            {
                _dictionary.Value.Add(Brarovo.Solrivik.Comun.Utils.SiteHeadersGlobals.AdminScope, "true");
            }

            return _dictionary.Value;
        }
    }
}
