/*
 * Loads pages of internal regulations content and runs advanced searches over it, both through
 * GraphQL posts on the base service. The two public methods differ only in the node name passed to
 * PostAsync, and each one sets RetryModal and clears RetryToast. No per-call site id is sent;
 * headers come from GetServiceHeaders, which uses the web site value.
 */
namespace Brarovo.Solrivik.Service.Services
{
    using System.Collections.Generic;
    using System.Net.Http;
    using System.Threading.Tasks;
    using Brarovo.Solrivik.Comun.Model;
    using Brarovo.Solrivik.Comun.Services;
    using Brarovo.Solrivik.Comun.Utils;
    using Brarovo.Solrivik.Services;
    using Brarovo.Solrivik.Service.Model;
    using Brarovo.Solrivik.Service.Request;

    public class InternalRegulationsService : BaseQLService, IInternalRegulationsService
    {
        #region PRIVATE CONST FIELDS

        private readonly string CONTENTS_NODE = "contents";

        private readonly string CONTENTS_ADVANCE_SEARCH_NODE = "contentsAdvancedSearch";

        #endregion

        #region IInternalRegulationsService implementations

        public Task<InternalRegulationsContentPage> GetInternalRegulationsAsync(InternalRegulationsRequest request, bool invalidateCache)
        {
            var serviceConfiguration = new ServiceConfiguration
            {
                RetryModal = true,
                RetryToast = false
            };

            return PostAsync<InternalRegulationsContentPage>(request, CONTENTS_NODE, serviceConfiguration);
        }

        public Task<InternalRegulationsContentPage> SearchContent(InternalRegulationsSearchRequest request, bool invalidateCache)
        {
            var serviceConfiguration = new ServiceConfiguration
            {
                RetryModal = true,
                RetryToast = false
            };

            return PostAsync<InternalRegulationsContentPage>(request, CONTENTS_ADVANCE_SEARCH_NODE, serviceConfiguration);
        }        

        #endregion


        /// <summary>
        /// Builds a new dictionary on every call with the InetWebValue site marker, and adds the
        /// admin scope flag only when the current admin profile exists and is enabled; FormsService
        /// sends InetValue under the same key instead.
        /// </summary>
        protected override IDictionary<string, string> GetServiceHeaders()
        {
            var headers = new Dictionary<string, string>
            {
                { SiteHeadersGlobals.Name, SiteHeadersGlobals.InetWebValue }
            };

            var adminProfile = Facades.Get<IInetGecoUserService>().AdminProfile;
            if (adminProfile != null && adminProfile.IsEnabled)
            {
                headers.Add(SiteHeadersGlobals.AdminScope, "true");
            }

            return headers;
        }
    }
}
