/*
 * Fetches the GecoUser for the "me" node through GraphQL and falls back to a copy kept in secure
 * storage when the live call fails. SiteId must be set before calling, because it becomes the site
 * header on every request.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Utils;
using Brarovo.Solrivik.Service.Request;

namespace Brarovo.Solrivik.Service
{
    public class ChannelsService : BaseQLService, IChannelsService
    {
        public string SiteId { get; set; }

        private readonly string OWN_GECOUSER_NODE = "me";

        public async Task<GecoUser> GetSupplantableChannelsOwnUserAsync()
        {
            // The try catches exceptions thrown while starting the call as well as a
            // failure of the awaited task, and both lead to the fallback.
            try
            {
                // Retry modal, retry toast and popups are off and authentication handling is
                // skipped, so the call shows nothing to the user itself and any exception goes to
                // the catch below.
                return await PostAsync<GecoUser>(new OwnGecoUserChannelsRequest(), OWN_GECOUSER_NODE, new ServiceConfiguration { RetryModal = false, RetryToast = false, AvoidPopupException = true, AvoidAuthenticationHandling = true });
            }
            catch (Exception ex)
            {
                Tracker.TrackError(new ErrorTrace(ex, new Dictionary<string, string> { { "Method Inetgeco ", "GetSupplantableChannelsUserAsync" }, { "Username ", CredentialsService.Username } }));
                // The failure is logged with the username first; then the copy read from secure
                // storage under a fixed key is returned in place of live data.
                return await SecureStorageServiceUtil.GetGecoDataAsync("inet-geco-user-data");
            }
        }

        /// <summary>
        /// Only the site header is sent, and its value is whatever SiteId holds at call time.
        /// </summary>
        protected override IDictionary<string, string> GetServiceHeaders()
        {
            return new Dictionary<string, string>
            {
                { SiteHeadersGlobals.Name, SiteId }
            };
        }
    }
}
