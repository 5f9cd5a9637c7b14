/*
 * Reads the user's legal advices and records which ones the user accepted. Both calls turn off
 * retries, avoid popups and set AvoidAuthenticationHandling. The service replaces the stored
 * headers with a single site header carrying the InStories value.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.InStories.Service.Request;
using Brarovo.Solrivik.Service.Model;
using Newtonsoft.Json.Linq;

namespace Brarovo.Solrivik.InStories.Service
{
    public class InStoriesGecoLegalService : InStoriesBaseServiceQL, IInStoriesGecoLegalService
    {
        private readonly string USER_GECOLEGAL_NODE = "userLegalAdvices";
        private readonly string ACCEPTED_LEGAL_ADVICE_NODE = "userAcceptsLegalAdvices";
        private readonly string DATA_LEGAL_CONTENT_NODE = "content";


        public Task<bool> UserAcceptLegalAdvice(string[] acceptedLegalsIds)
        {
            // The accepted ids are wrapped in the request, and the boolean result is read from the
            // userAcceptsLegalAdvices node.
            return PostAsync<bool>(new InStoriesAcceptUserLegalAdviceRequest(acceptedLegalsIds), ACCEPTED_LEGAL_ADVICE_NODE, new ServiceConfiguration
            {
                RetryModal = false,
                RetryToast = false,
                AvoidPopupException = true,
                AvoidAuthenticationHandling = true
            });
        }

        public Task<IList<GecoUserLegalAdvice>> UserLegalAdvices(bool onlyNotAccepted)
        {
            // The try block covers only exceptions thrown while PostAsync starts. An error raised
            // inside the returned task surfaces when the caller awaits it, not as a null result.
            try
            {
                return PostAsync<IList<GecoUserLegalAdvice>>(new UserLegalAdviceRequest(onlyNotAccepted), USER_GECOLEGAL_NODE, new ServiceConfiguration
                {
                    RetryModal = false,
                    RetryToast = false,
                    AvoidPopupException = true,
                    AvoidAuthenticationHandling = true
                });
            }
            catch (Exception)
            {
                return Task.FromResult<IList<GecoUserLegalAdvice>>(null);
            }
        }

        protected override IDictionary<string, string> GetServiceHeaders()
        {
            // Only the site name header with the InStories value is sent, replacing the headers
            // from the base class.
            return new Dictionary<string, string>
            {
                { SiteHeadersGlobals.Name, SiteHeadersGlobals.InstoriesValue }
            };
        }
    }
}
