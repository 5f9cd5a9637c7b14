/*
 * Fetches quiz squeeze content by posting a request to the content node through the QL base
 * service. SiteID must be set before any request, because the header override throws on a null or
 * empty value. The headers carry that site id, plus an admin scope flag of "true" when the current
 * user's admin profile is present and enabled.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Request;
using Brarovo.Solrivik.Service.Services;
using Brarovo.Solrivik.Services;

namespace Brarovo.Solrivik.Service
{
    public class QuizSqueezService : BaseQLService, IQuizSqueezService
    {
        private readonly string CONTENT_DETAIL_NODE = "content";

        public string SiteID { get; set; }

        public QuizSqueezService()
        {
        }

        public Task<QuizSqueezContent> GetQuizSqueezAsync(QuizSqueezRequest request, bool invalidateCache = false)
        {
            return PostAsync<QuizSqueezContent>(request, CONTENT_DETAIL_NODE, new ServiceConfiguration());
        }

        protected override IDictionary<string, string> GetServiceHeaders()
        {
            // This check guards header building, so an unset SiteID stops the request with an
            // exception.
            if (string.IsNullOrEmpty(SiteID))
            {
                throw new Exception("Hay que setear el siteID al cual esta asignado el Quiz");
            }

            var headers = new Dictionary<string, string>() { { SiteHeadersGlobals.Name, SiteID } };
            // The admin scope is added only for a non-null profile whose IsEnabled is true.
            var profile = Facades.Get<IInetGecoUserService>().AdminProfile;

            if (profile != null && profile.IsEnabled)
            {
                headers.Add(SiteHeadersGlobals.AdminScope, "true");
            }

            return headers;
        }
    }
}
