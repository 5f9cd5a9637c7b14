namespace Brarovo.Solrivik.Service.Services
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    using Brarovo.Solrivik.Comun.Model;
    using Brarovo.Solrivik.Comun.Services;
    using Brarovo.Solrivik.Comun.Utils;
    using Brarovo.Solrivik.Service.Model;
    using Brarovo.Solrivik.Service.Model.ContentGraphQL;
    using Brarovo.Solrivik.Service.Request;
    using Brarovo.Solrivik.Services;

    /// <summary>
    /// Service to manage all Screen GQL requests.
    /// </summary>
    public class ScreenService : BaseQLService, IScreenService
    {
        /// <summary>
        /// Must be set before requesting screen items, since the headers use it as the site and
        /// throw when it is null or empty.
        /// </summary>
        public string SiteID { get; set; }

        /// <summary>
        /// Content GraphQL node
        /// </summary>
        private readonly string CONTENTS_NODE = "contents";

        /// <summary>
        /// Return task with a Screen.
        /// </summary>
        /// <param name="request">Request filter for get Screen</param>
        /// <param name="invalidateCache">invalidate Cache</param>
        /// <returns>Return task with a Screen</returns>
        public Task<ArticleContentPage> GetScreenItemsAsync(ScreenRequest request, bool invalidateCache)
        {
            // Screen items are read from the same contents node as article lists, so the result
            // has the paged article shape.
            return this.PostAsync<ArticleContentPage>(request, this.CONTENTS_NODE, new ServiceConfiguration { RetryModal = true, RetryToast = false });
        }

        /// <summary>
        /// Returns the service headers.
        /// </summary>
        /// <returns>The service headers.</returns>
        protected override IDictionary<string, string> GetServiceHeaders()
        {
            // Fails before sending rather than sending a request with no site header.
            if (string.IsNullOrEmpty(SiteID))
            {
                throw new Exception("The site ID is necessary.");
            }

            var dictionary = new Dictionary<string, string>
            {
                { Brarovo.Solrivik.Comun.Utils.SiteHeadersGlobals.Name, SiteID }
            };

            var adminProfile = Brarovo.Solrivik.Comun.Utils.Facades.Get<IInetGecoUserService>().AdminProfile;
            if (adminProfile != null && adminProfile.IsEnabled)
            {
                dictionary.Add(Brarovo.Solrivik.Comun.Utils.SiteHeadersGlobals.AdminScope, "true");
            }

            return dictionary;
        }
    }
}
