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
    /// Service to manage all Quiz GQL requests.
    /// </summary>
    public class QuizMatchUpService : BaseQLService, IQuizMatchUpService
    {
        /// <summary>
        /// Must be set before any request, because the headers use it as the site and throw when it
        /// is null or empty.
        /// </summary>
        public string SiteID { get; set; }

        /// <summary>
        /// Content detail GraphQL node
        /// </summary>
        private readonly string CONTENT_DETAIL_NODE = "content";

        /// <summary>
        /// Return task with a Quiz MatchUp.
        /// </summary>
        /// <param name="request">Request filter for get Quiz MatchUp</param>
        /// <returns>Return task with a Quiz MatchUp</returns>
        public Task<QuizMatchUpContent> GetQuizMatchUp(QuizMatchUpRequest request)
        {
            // Both retry paths are off and popup exceptions are avoided, so a failed quiz load
            // reaches the caller without a modal or toast.
            ServiceConfiguration serviceConfiguration = new ServiceConfiguration { RetryModal = false, RetryToast = false, AvoidPopupException = true };

            return this.PostAsync<QuizMatchUpContent>(request, this.CONTENT_DETAIL_NODE, serviceConfiguration);
        }

        /// <summary>
        /// Returns the service headers.
        /// </summary>
        /// <returns>The service headers.</returns>
        protected override IDictionary<string, string> GetServiceHeaders()
        {
            // Checked when headers are built, so a missing site ID fails the request instead of
            // sending it to no site.
            if (String.IsNullOrEmpty(SiteID))
            {
                // Message text: the site ID the quiz is assigned to has to be set.
                throw new Exception("Hay que setear el siteID al cual esta asignado el Quiz");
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
