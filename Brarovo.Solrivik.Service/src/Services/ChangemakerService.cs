/*
 * Provides two near-identical services for Changemaker challenge content: the landing page,
 * challenge detail, status, challenge status list, terms count and terms acceptance. Each method
 * posts its request through the base class's PostAsync and reads one named response node. The two
 * classes take the same request types and use the same nodes and retry settings. They differ only
 * in the site name value that GetServiceHeaders puts into every request, so one request can be
 * routed to either site by choosing the class. Both classes add the admin scope header only for an
 * enabled admin profile.
 */
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Request;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Brarovo.Solrivik.Service.Services
{
    /// <summary>
    /// Sends every request with the Changemaker site name header.
    /// </summary>
    public class ChangemakerService : BaseQLService, IChangemakerService
    {
        private readonly string CONTENT_DETAIL_NODE = "content";

        /// <summary>
        /// Node that holds a collection. Only the challenges status query reads it, and all other
        /// queries read the single "content" node.
        /// </summary>
        private readonly string CONTENTS_DETAIL_NODE = "contents";

        private readonly string DATA_NODE = "countContents";

        public Task<ArticleContent> GetChallengeOneAsync(ChangemakerChallengeRequest request)
        {
            return PostAsync<ArticleContent>(request, CONTENT_DETAIL_NODE, new ServiceConfiguration
            {
                RetryModal = true,
                RetryToast = false
            });
        }

        public Task<ChangemakerContent> GetChangemakerLandingAsync(ChangemakerLandingRequest request)
        {
            return PostAsync<ChangemakerContent>(request, CONTENT_DETAIL_NODE, new ServiceConfiguration
            {
                RetryModal = true,
                RetryToast = false
            });
        }

        /// <summary>
        /// Returns a count, not a bool. Unlike the Boost Your Power Cadenas counterpart, it sets
        /// RetryModal to true.
        /// </summary>
        public Task<int> HasAcceptTermsChallengesAsync(ChangemakerFormTermsCountRequest request)
        {
            return PostAsync<int>(request, DATA_NODE, new ServiceConfiguration
            {
                RetryModal = true,
                RetryToast = false
            });
        }

        /// <summary>
        /// This is the only method here that passes no ServiceConfiguration, so the base class's
        /// default retry handling applies.
        /// </summary>
        public Task<bool> AcceptTermsAndConditionsAsync(ChangemakerFormTermsRequest request)
        {
            return PostAsync<bool>(request, CONTENT_DETAIL_NODE);
        }

        public Task<ChangemakerContent> GetChangemakerStatusAsync(ChangemakerStatusRequest request)
        {
            return PostAsync<ChangemakerContent>(request, CONTENT_DETAIL_NODE, new ServiceConfiguration
            {
                RetryModal = true,
                RetryToast = false
            });
        }

        public Task<ChangemakerStatusContent> GetChangemakerChallengesStatusAsync(ChangemakerChallengesStatusRequest request)
        {
            return PostAsync<ChangemakerStatusContent>(request, CONTENTS_DETAIL_NODE, new ServiceConfiguration
            {
                RetryModal = true,
                RetryToast = false
            });
        }

        /// <summary>
        /// The site name header is added first. The admin scope header is added only when the
        /// profile is non-null and IsEnabled is true, so a disabled admin profile sends the same
        /// headers as a regular user.
        /// </summary>
        protected override IDictionary<string, string> GetServiceHeaders()
        {
            var headers = new Dictionary<string, string>
            {
                { SiteHeadersGlobals.Name, SiteHeadersGlobals.ChangemakerValue }
            };

            var adminProfile = Facades.Get<Brarovo.Solrivik.Services.IInetGecoUserService>().AdminProfile;

            if (adminProfile != null && adminProfile.IsEnabled) 
                headers.Add(SiteHeadersGlobals.AdminScope, "true");

            return headers;
        }
    }

    /// <summary>
    /// Matches ChangemakerService member for member, but sends the ChangemakerCadenas site name
    /// value instead. Any change to a query here likely needs the same change in the class above to
    /// keep the two in step.
    /// </summary>
    public class ChangemakerCadenasService : BaseQLService, IChangemakerCadenasService
    {
        private readonly string CONTENT_DETAIL_NODE = "content";

        private readonly string CONTENTS_DETAIL_NODE = "contents";

        private readonly string DATA_NODE = "countContents";

        public Task<ArticleContent> GetChallengeOneAsync(ChangemakerChallengeRequest request)
        {
            return PostAsync<ArticleContent>(request, CONTENT_DETAIL_NODE, new ServiceConfiguration
            {
                RetryModal = true,
                RetryToast = false
            });
        }

        public Task<ChangemakerContent> GetChangemakerLandingAsync(ChangemakerLandingRequest request)
        {
            return PostAsync<ChangemakerContent>(request, CONTENT_DETAIL_NODE, new ServiceConfiguration
            {
                RetryModal = true,
                RetryToast = false
            });
        }

        public Task<int> HasAcceptTermsChallengesAsync(ChangemakerFormTermsCountRequest request)
        {
            return PostAsync<int>(request, DATA_NODE, new ServiceConfiguration
            {
                RetryModal = true,
                RetryToast = false
            });
        }

        public Task<bool> AcceptTermsAndConditionsAsync(ChangemakerFormTermsRequest request)
        {
            return PostAsync<bool>(request, CONTENT_DETAIL_NODE);
        }

        public Task<ChangemakerContent> GetChangemakerStatusAsync(ChangemakerStatusRequest request)
        {
            return PostAsync<ChangemakerContent>(request, CONTENT_DETAIL_NODE, new ServiceConfiguration
            {
                RetryModal = true,
                RetryToast = false
            });
        }

        /// <summary>
        /// Like its twin, it reads the "contents" node and the other queries read "content".
        /// </summary>
        public Task<ChangemakerStatusContent> GetChangemakerChallengesStatusAsync(ChangemakerChallengesStatusRequest request)
        {
            return PostAsync<ChangemakerStatusContent>(request, CONTENTS_DETAIL_NODE, new ServiceConfiguration
            {
                RetryModal = true,
                RetryToast = false
            });
        }

        /// <summary>
        /// Only the site name value differs from ChangemakerService's header method.
        /// </summary>
        protected override IDictionary<string, string> GetServiceHeaders()
        {
            var headers = new Dictionary<string, string>
            {
                { SiteHeadersGlobals.Name, SiteHeadersGlobals.ChangemakerCadenasValue }
            };

            var adminProfile = Facades.Get<Brarovo.Solrivik.Services.IInetGecoUserService>().AdminProfile;

            if (adminProfile != null && adminProfile.IsEnabled) 
                headers.Add(SiteHeadersGlobals.AdminScope, "true");

            return headers;
        }
    }
}
