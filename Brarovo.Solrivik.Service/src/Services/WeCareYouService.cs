namespace Brarovo.Solrivik.Service.Services
{
    using System.Collections.Generic;

    using Brarovo.Solrivik.Comun.Services;
    using Brarovo.Solrivik.Comun.Utils;
    using Brarovo.Solrivik.Service.Model;
    using Brarovo.Solrivik.Service.Request;
    using System.Threading.Tasks;
    using Brarovo.Solrivik.Comun.Model;
    using Brarovo.Solrivik.Comun.Services;
    using Brarovo.Solrivik.Comun.Utils;
    using Brarovo.Solrivik.Service.Model;
    using Brarovo.Solrivik.Service.Model.ContentGraphQL;
    using Brarovo.Solrivik.Service.Request;
    using Brarovo.Solrivik.Services;

    /// <summary>
    /// Service to manage all WeCareYou GQL requests.
    /// </summary>
    public class WeCareYouService : BaseQLService, IWeCareYouService
    {
        /// <summary>
        /// Content detail GraphQL node
        /// </summary>
        private readonly string CONTENT_DETAIL_NODE = "content";

        /// <summary>
        /// Content GraphQL node
        /// </summary>
        private readonly string CONTENTS_NODE = "contents";

        /// <summary>
        /// Return a task with a paginated list of articles in the content.
        /// </summary>
        /// <param name="request">List of articles request.</param>
        /// <param name="invalidateCache">Whether to invalidate the cache or not.</param>
        /// <returns>Return a task with a paginated list of articles in the content.</returns>
        public Task<ArticleContentPage> GetWeCareYousAsync(WeCareYouRequest request, bool invalidateCache)
        {
            // The invalidateCache argument is not used. A failed list load always offers the retry
            // modal, whatever the offset.
            return this.PostAsync<ArticleContentPage>(request, this.CONTENTS_NODE, new ServiceConfiguration { RetryModal = true, RetryToast = false });
        }

        /// <summary>
        /// Return a task with an specific article detail.
        /// </summary>
        /// <param name="request">Article detail request.</param>
        /// <returns>Return a task with an specific article detail.</returns>
        public Task<ArticleContent> GetContentAsync(WeCareYouContentRequest request, bool invalidateCache)
        {
            // The invalidateCache argument is not used here either. Detail loads use the same
            // retry settings as the list.
            return this.PostAsync<ArticleContent>(request, this.CONTENT_DETAIL_NODE, new ServiceConfiguration { RetryModal = true, RetryToast = false });
        }

        /// <summary>
        /// Returns the service headers.
        /// </summary>
        /// <returns>The service headers.</returns>
        protected override IDictionary<string, string> GetServiceHeaders()
        {
            // The site header is fixed to this service's site value, so list and detail requests
            // always go to the same site.
            var dictionary = new Dictionary<string, string>
            {
                { Brarovo.Solrivik.Comun.Utils.SiteHeadersGlobals.Name, Brarovo.Solrivik.Comun.Utils.SiteHeadersGlobals.WeCareYouValue }
            };

            // The admin profile is read each time headers are built, so turning admin mode on or
            // off applies to the next request.
            var adminProfile = Brarovo.Solrivik.Comun.Utils.Facades.Get<IInetGecoUserService>().AdminProfile;
            if (adminProfile != null && adminProfile.IsEnabled)
            {
                // Added only for an enabled admin profile. A missing or disabled profile sends no
                // admin-scope header at all.
                dictionary.Add(Brarovo.Solrivik.Comun.Utils.SiteHeadersGlobals.AdminScope, "true");
            }

            return dictionary;
        }
    }
}
