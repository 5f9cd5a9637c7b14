/*
 * Wraps user-profile requests: each public method posts a request object with a node name through
 * the base PostAsync, sending the site header built in GetServiceHeaders. Fetching the own user is
 * the one call that falls back, on any failure, to data kept in secure storage. The
 * activated-sites fetch uses the same node and configuration but lets failures reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Request;
using Brarovo.Solrivik.Service.Utils;

namespace Brarovo.Solrivik.Service
{
    public class GecoUserService : BaseQLService, IGecoUserService
    {
        readonly string OWN_GECOUSER_NODE = "me";
        readonly string GECOUSER_NODE = "user";

        #region Service Implementation

        public async Task<GecoUser> GetOwnGecoUserAsync()
        {
            try
            {
                // The request is awaited, so a failing request as well as exceptions thrown while
                // building it reach the catch below.
                return await PostAsync<GecoUser>(new OwnGecoUserRequest(), OWN_GECOUSER_NODE, new ServiceConfiguration { RetryModal = false, RetryToast = false, AvoidPopupException = true, AvoidAuthenticationHandling = true });
            }
            catch (Exception ex)
            {
                // The failure is tracked with the node name and current username before falling
                // back, so the error is logged even when the fallback succeeds.
                Tracker.TrackError(new ErrorTrace(ex, new Dictionary<string, string>
                {
                    { "Method Inetgeco ", OWN_GECOUSER_NODE },
                    { "Username ", CredentialsService.Username }
                }));
                return await SecureStorageServiceUtil.GetGecoDataAsync("inet-geco-user-data");
            }
        }

        public Task<GecoUser> GetGecoUserAsync(GecoUserRequest request, ServiceConfiguration serviceConfiguration = null)
            => PostAsync<GecoUser>(request, GECOUSER_NODE, serviceConfiguration);

        public Task<GecoUser> GetActivatedSitesId() => PostAsync<GecoUser>(new OwnGecouserActivatedSitesRequest(), OWN_GECOUSER_NODE, new ServiceConfiguration { RetryModal = false, RetryToast = false, AvoidPopupException = true, AvoidAuthenticationHandling = true });

        protected override IDictionary<string, string> GetServiceHeaders()
            => new Dictionary<string, string>
            {
                {
                    Comun.Utils.SiteHeadersGlobals.Name, Comun.Utils.SiteHeadersGlobals.InetValue
                }
            };

        public Task SetAppLanguage(string language)
        {
            // Hyphens become underscores, e.g. "es-ES" is sent as "es_ES"; a null language throws
            // here before any request is made.
            var request = new GecoUserUpdateAppLanguageRequest(language.Replace('-', '_'));
            return PostAsync<object>(request, null);
        }
        #endregion
    }
}
