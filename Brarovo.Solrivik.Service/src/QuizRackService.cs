/*
 * Fetches quiz rack content by posting a request to the content node through the QL base service.
 * The header override throws unless SiteID has been set. Otherwise it sends the site id, and adds
 * an admin scope flag when the current user's admin profile exists and is enabled.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Request;
using Brarovo.Solrivik.Services;

namespace Brarovo.Solrivik.Service
{
    public class QuizRackService : BaseQLService, IQuizRackService
    {
        private readonly string CONTENT_DETAIL_NODE = "content";

        public string SiteID { get; set; }

        public QuizRackService()
        {
        }

        public Task<QuizRackContent> GetQuizRackAsync(QuizRackRequest request, bool invalidateCache = false)
        {
            return PostAsync<QuizRackContent>(request, CONTENT_DETAIL_NODE, new ServiceConfiguration());
        }

        protected override IDictionary<string, string> GetServiceHeaders()
        {
            // A missing SiteID raises an exception here instead of producing an empty site header.
            if (string.IsNullOrEmpty(SiteID))
            {
                throw new Exception("Hay que setear el siteID al cual esta asignado el Quiz");
            }

            var headers = new Dictionary<string, string>() { { SiteHeadersGlobals.Name, SiteID } };
            // The admin profile is looked up through the facade each time headers are built.
            var profile = Facades.Get<IInetGecoUserService>().AdminProfile;

            if (profile != null && profile.IsEnabled)
            {
                headers.Add(SiteHeadersGlobals.AdminScope, "true");
            }

            return headers;
        }
    }
}
