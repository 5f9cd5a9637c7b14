/*
 * Wraps the participation and evidence REST endpoints. Reads go through GetAsync with a path and
 * an optional query dictionary. Creation posts JSON, editing puts JSON and removal issues a
 * DELETE. Every call builds its own ServiceConfiguration with the retry modal and toast turned off
 * and popup exceptions avoided. GetServiceHeaders adds the site name header, and also the admin
 * scope header when the admin profile is enabled.
 */
using Brarovo.Solrivik.BoostTheChange.Service.Model;
using System.Collections.Generic;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Services;

namespace Brarovo.Solrivik.BoostTheChange.Service.Services
{
    public class BCParticipationService : BCBaseService, IBCParticipationService
    {
        /// <summary>
        /// Path fragments and query keys shared by the methods below. Paths are joined with
        /// string.Concat, so MY_EVIDENCES_URL keeps its own leading slash in order to follow
        /// EVIDENCES_URL.
        /// </summary>
        private readonly string PARTICIPATIONS_URL = "/participations";
        private readonly string MY_EVIDENCES_URL   = "/my-evidences";
        private readonly string EVIDENCES_URL      = "/evidences";
        private readonly string PROJECTID          = "projectId";
        private readonly string PROJECTSTATUSID    = "projectStatusId";
        private readonly string PARTICIPATIONID    = "participationId";
        private readonly string SIZE               = "size";
        private readonly string OFFSET             = "offset";
        private readonly string EVIDENCEID         = "evidenceId";
        private readonly string STATUS             = "status";

        public async Task<BCParticipation> GetParticipation(string participationId)
        {
            // Builds /participations/{id}. string.Concat treats a null id as empty, so a null id
            // yields /participations/ with a trailing slash.
            return await base.GetAsync<BCParticipation>(string.Concat(PARTICIPATIONS_URL, "/", participationId), null, new ServiceConfiguration
            {
                RetryModal = false,
                RetryToast = false,
                AvoidPopupException = true,
            });
        }

        public async Task<BCParticipationPage> GetParticipations(string projectId, string projectStatusId, int count, int offset)
        {
            // The status filter is fixed to CREATED, so callers cannot ask for participations in
            // any other status. For example, count 20 and offset 40 send size=20 and offset=40
            // together with the two ids.
            Dictionary<string, string> queryParams = new Dictionary<string, string>
            {
                { PROJECTID,       projectId },
                { PROJECTSTATUSID, projectStatusId },
                { STATUS,          "CREATED" },
                { SIZE,            count.ToString() },
                { OFFSET,          offset.ToString() }
            };

            return await base.GetAsync<BCParticipationPage>(PARTICIPATIONS_URL, queryParams, new ServiceConfiguration
            {
                RetryModal = false,
                RetryToast = false,
                AvoidPopupException = true,
            });
        }

        public async Task<BCEvidencePage> GetEvidences(string participationId, int count, int offset)
        {
            // Pages the evidences of one participation through the size and offset query values;
            // the path is EVIDENCES_URL on its own.
            return await base.GetAsync<BCEvidencePage>(string.Concat(EVIDENCES_URL), new Dictionary<string, string>
            {
                { PARTICIPATIONID, participationId },
                { SIZE,            count.ToString() },
                { OFFSET,          offset.ToString() }
            }, new ServiceConfiguration
            {
                RetryModal = false,
                RetryToast = false,
                AvoidPopupException = true,
            });
        }

        public async Task<BCEvidencePage> GetMyEvidences(string participationId)
        {
            // Requests /evidences/my-evidences with only the participation id and no paging
            // values.
            return await base.GetAsync<BCEvidencePage>(string.Concat(EVIDENCES_URL, MY_EVIDENCES_URL), new Dictionary<string, string>
            {
                { PARTICIPATIONID, participationId }
            }, new ServiceConfiguration
            {
                RetryModal = false,
                RetryToast = false,
                AvoidPopupException = true,
            });
        }

        public async Task<BCEvidenceResponse> PostEvidence(BCEvidence evidence)
        {
            // Sends the evidence as the JSON body to /evidences, with no query values.
            return await PostJsonAsync<BCEvidenceResponse>(EVIDENCES_URL, evidence, null, new ServiceConfiguration
            {
                RetryModal = false,
                RetryToast = false,
                AvoidPopupException = true,
            });
        }

        public async Task<BCEvidenceResponse> EditEvidence(string evidenceId, BCEvidence evidence)
        {
            // Uses PUT on /evidences/{evidenceId}: the id in the path selects the evidence and the
            // body carries its new data.
            return await PutJsonAsync<BCEvidenceResponse>(string.Concat(EVIDENCES_URL, "/", evidenceId), evidence, null, new ServiceConfiguration
            {
                RetryModal = false,
                RetryToast = false,
                AvoidPopupException = true,
            });
        }

        public async Task<object> RemoveEvidence(string evidenceId)
        {
            // Unlike the other calls here, this one also sets AvoidBackendExceptionHandling, and
            // the reply is read as a bare object.
            return await DeleteAsync<object>(string.Concat(EVIDENCES_URL, "/", evidenceId), null, new ServiceConfiguration
            {
                RetryModal = false,
                RetryToast = false,
                AvoidPopupException = true,
                AvoidBackendExceptionHandling = true
            });
        }

        protected override global::System.Collections.Generic.IDictionary<string, string> GetServiceHeaders()
        {
            Dictionary<string, string> headers= new Dictionary<string, string>
            {   
                {
                    SiteHeadersGlobals.Name,
                    SiteHeadersGlobals.BoostTheChangeValue
                }
            };
            // The admin scope header is added only when a profile exists and is enabled; otherwise
            // only the site name header is sent.
            var profile= Facades.Get<IInetGecoUserService>().AdminProfile;
            if (profile!=null && profile.IsEnabled)
            {
                headers.Add(SiteHeadersGlobals.AdminScope,"true");
            }
            return headers;
        }
    }
}
