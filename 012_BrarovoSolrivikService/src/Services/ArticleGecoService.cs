using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Request;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Brarovo.Solrivik.Service.Services
{
    /// <summary>
    /// Article service whose site header comes from SiteId, which is set by the caller.
    /// </summary>
    public class ArticleGecoService : BaseQLService, IArticleGecoService
    {
        public string SiteId { get; set; }

        /// <summary>
        /// A like succeeds only when a response arrived and it carries no GraphQL errors.
        /// </summary>
        public async Task<bool> SendLikeAsync(ArticleLikeRequest request)
        {
            var response = await PostAsync<GraphQLResponse>(request);

            return response != null && response.Errors.IsNullOrEmpty();
        }

        public IDictionary<string, string> GetHeaders()
        {
            return GetServiceHeaders();
        }

        /// <summary>
        /// SiteId must be set before any request. The admin scope header is added only while the
        /// admin profile exists and is enabled.
        /// </summary>
        protected override IDictionary<string, string> GetServiceHeaders()
        {
            var headers = new Dictionary<string, string>
            {
                { SiteHeadersGlobals.Name, SiteId }
            };

            var adminProfile = Facades.Get<Brarovo.Solrivik.Services.IInetGecoUserService>().AdminProfile;

            if (adminProfile != null && adminProfile.IsEnabled) 
                headers.Add(SiteHeadersGlobals.AdminScope, "true");

            return headers;
        }
    }
}
