namespace Brarovo.Solrivik.Service.Services
{
    using System.Collections.Generic;

    using Brarovo.Solrivik.Comun.Model;
    using Brarovo.Solrivik.Comun.Services;
    using Brarovo.Solrivik.Comun.Utils;
    using Brarovo.Solrivik.Service.Model;
    using Brarovo.Solrivik.Service.Model.ContentGraphQL;
    using Brarovo.Solrivik.Service.Request;
    using System.Threading.Tasks;
    using Brarovo.Solrivik.Comun.Utils;
    using Brarovo.Solrivik.Service.Request;
    using Brarovo.Solrivik.Services;

    /// <summary>
    /// Service to manage all GQL requests for Trips.
    /// </summary>
    public class TripsService : BaseQLService, ITripsService
    {
        /// <summary>
        /// Content detail GraphQL node
        /// </summary>
        private readonly string CONTENT_NODE = "content";

        /// <summary>
        /// Return a task with an specific article detail.
        /// </summary>
        /// <param name="request">Trips content request.</param>
        /// <param name="invalidateCache">Whether to invalidate the cache or not.</param>
        /// <returns>Return a task with an specific article detail.</returns>
        public Task<ArticleContent> GetTripsContentAsync(TripsRequest request, bool invalidateCache)
        {
            // The invalidateCache argument is not used. The content is always fetched with the
            // retry modal on failure.
            return this.PostAsync<ArticleContent>(request, this.CONTENT_NODE, new ServiceConfiguration { RetryModal = true, RetryToast = false });
        }

        /// <summary>
        /// Returns the service headers.
        /// </summary>
        /// <returns>The service headers.</returns>
        protected override IDictionary<string, string> GetServiceHeaders()
        {
            // The site header is fixed to this service's site value, so every request goes to the
            // same site.
            var dictionary = new Dictionary<string, string>
            {
                { Brarovo.Solrivik.Comun.Utils.SiteHeadersGlobals.Name, Brarovo.Solrivik.Comun.Utils.SiteHeadersGlobals.TripsValue }
            };

            // The admin profile is read each time headers are built, so changes take effect on the
            // next request.
            var adminProfile = Brarovo.Solrivik.Comun.Utils.Facades.Get<IInetGecoUserService>().AdminProfile;
            if (adminProfile != null && adminProfile.IsEnabled)
            {
                // Added only for an enabled admin profile. Otherwise no admin-scope header is sent
                // at all.
                dictionary.Add(Brarovo.Solrivik.Comun.Utils.SiteHeadersGlobals.AdminScope, "true");
            }

            return dictionary;
        }
    }
}
