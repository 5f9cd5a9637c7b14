/*
 * Reads and accepts the user's legal documents and obtains a CSRF token, all through the inherited
 * WeShare request helpers. The two document calls use the same configuration: it turns off the
 * retry modal and toast and sets AvoidPopupException and AvoidAuthenticationHandling.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.WeShare.Service.Model;

namespace Brarovo.Solrivik.WeShare.Service
{
    public class LegalService : WeShareBaseService, ILegalService
    {
        readonly string LEGAL_DOCUMENTS = "/api/userLegalAdvice";

        readonly string ACCEPT_DOCUMENTS = "/api/userLegalAdvice/acceptLegalAdvice";

        readonly string CREATE_CSRF_TOKEN = "/api/csrf/new";

        readonly string UPDATE_CSRF_TOKEN = "/api/csrf/refresh";

        readonly string ONLY_NOT_ACCEPTED = "onlyNotAccepted";

        readonly string DOCUMENTS = "userLegalAdviceIdList";

        public Task<List<LegalDocument>> AcceptLegalDocuments(string idList)
        {
            var configuration = new ServiceConfiguration { RetryModal = false, RetryToast = false, AvoidPopupException = true, AvoidAuthenticationHandling = true };
            // idList is posted as a form body exactly as given; this method neither formats nor
            // validates it.
            return PostAsyncFormsFromString<List<LegalDocument>>(ACCEPT_DOCUMENTS, idList, configuration);
        }

        public Task<List<LegalDocument>> GetLegalDocuments(bool onlyNotAccepted)
        {
            var url = LEGAL_DOCUMENTS;
            // bool.ToString produces "True" or "False", so the query value reaches the server
            // capitalized.
            var parameters = new Dictionary<string, string>()
            {
                { ONLY_NOT_ACCEPTED, onlyNotAccepted.ToString() }
            };
            var configuration = new ServiceConfiguration { RetryModal = false, RetryToast = false, AvoidPopupException = true, AvoidAuthenticationHandling = true };
            return GetAsync<List<LegalDocument>>(url, parameters, configuration);
        }

        public Task CreateOrUpdateToken(ServiceConfiguration servicerConfigurarion = null)
        {
            // A null or blank stored csrfToken selects the create endpoint, and any other value
            // selects the refresh endpoint. The passed configuration, which may be null, goes to
            // GetAsync unchanged.
            return string.IsNullOrWhiteSpace((string)ConfigurationFacade.Configuration.Tablon["csrfToken"])
                ? GetAsync<object>(CREATE_CSRF_TOKEN, servicerConfigurarion)
                : GetAsync<object>(UPDATE_CSRF_TOKEN, servicerConfigurarion);
        }
    }
}
