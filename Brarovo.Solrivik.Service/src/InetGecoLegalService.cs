/*
 * Posts legal-advice requests: accepting advices, listing the user's advices, and loading single
 * legal or boarding contents or a boarding category page. Every call builds a fresh configuration
 * with the same four flag values and sends a fixed site header. Unlike the home and page services,
 * no admin scope header is added.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Request;

namespace Brarovo.Solrivik.Service
{
    public class InetGecoLegalService : BaseQLService, IInetGecoLegalService
    {
        readonly string ACCEPTED_LEGAL_ADVICE_NODE = "userAcceptsLegalAdvices";
        readonly string DATA_LEGAL_CONTENT_NODE = "content";
        /// <summary>
        /// Single-content calls pass the content node; the by-category call passes this plural
        /// node.
        /// </summary>
        readonly string DATA_LEGAL_CONTENTS_NODE = "contents";

        /// <summary>
        /// The ids array is handed to the request unchanged; the task's bool is whatever the
        /// service returns for the acceptance node.
        /// </summary>
        public Task<bool> UserAcceptLegalAdvice(string[] acceptedLegalsIds)
            => PostAsync<bool>(new AcceptUserLegalAdviceRequest(acceptedLegalsIds), ACCEPTED_LEGAL_ADVICE_NODE, new ServiceConfiguration { RetryModal = false, RetryToast = false, AvoidPopupException = true, AvoidAuthenticationHandling = true });

        /// <summary>
        /// Unlike the other calls, this one passes an empty node name.
        /// </summary>
        public Task<GecoUserLegalAdviceContent> UserLegalAdvicesAsync()
            => PostAsync<GecoUserLegalAdviceContent>(new UserLegalAdviceRequest(), string.Empty, new ServiceConfiguration { RetryModal = false, RetryToast = false, AvoidPopupException = true, AvoidAuthenticationHandling = true });

        public Task<LegalContent> GetLegalContent(string contentId)
            => PostAsync<LegalContent>(new LegalContentRequest(contentId), DATA_LEGAL_CONTENT_NODE, new ServiceConfiguration { RetryModal = false, RetryToast = false, AvoidPopupException = true, AvoidAuthenticationHandling = true});

        public Task<BoardingLegalContent> GetBoardingLegalContent(string contentId)
           => PostAsync<BoardingLegalContent>(new BoardingLegalContentRequest(contentId), DATA_LEGAL_CONTENT_NODE, new ServiceConfiguration { RetryModal = false, RetryToast = false, AvoidPopupException = true, AvoidAuthenticationHandling = true});

        public Task<BoardingLegalContentPage> GetBoardingLegalContentByCategory(string strutureId, string categoryId)
           => PostAsync<BoardingLegalContentPage>(new BoardingLegalContentByCategoryRequest(strutureId, categoryId), DATA_LEGAL_CONTENTS_NODE, new ServiceConfiguration { RetryModal = false, RetryToast = false, AvoidPopupException = true, AvoidAuthenticationHandling = true});

       
        /// <summary>
        /// Only the Inet site value is sent, whatever admin profile is active.
        /// </summary>
        protected override IDictionary<string, string> GetServiceHeaders()
        {
            return new Dictionary<string, string>
            {
                {
                    Comun.Utils.SiteHeadersGlobals.Name, Comun.Utils.SiteHeadersGlobals.InetValue
                }
            };
        }
    }
}
