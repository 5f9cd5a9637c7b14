/*
 * Loads GecoUser profiles through the base PostAsync and GetAsync, each with a node name: "me" for
 * the signed-in user, "user" for one user and "users" for a list. The own-user calls turn on the
 * retry modal without a toast. The list call uses the cache, cleared first when invalidateCache is
 * true. GetSupplantableChannelsOwnUserAsync turns off retry, popups and authentication handling,
 * and falls back to the GecoUser kept in secure storage if the call throws.
 */
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.InStories.Service.Model;
using Brarovo.Solrivik.InStories.Service.Request;
using Brarovo.Solrivik.InStories.Service.Request.GecoUser;
using Brarovo.Solrivik.InStories.Service.Utils;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Brarovo.Solrivik.InStories.Service.Services
{
    public class GecoUserService : InStoriesBaseServiceQL, IGecoUserService
    {
        private readonly string OWN_GECOUSER_NODE = "me";

        private readonly string GECOUSER_NODE = "user";

        private readonly string GECOUSERS_NODE = "users";

        public Task<GecoUser> GetBasicDataOwnGecoUserAsync()
        {
            // Same node and retry settings as GetOwnGecoUserAsync; only the request type differs.
            return PostAsync<GecoUser>(new OwnBasicDataGecoUserRequest(), OWN_GECOUSER_NODE, new ServiceConfiguration
            {
                RetryModal = true,
                RetryToast = false
            });
        }

        public Task<GecoUser> GetOwnGecoUserAsync()
        {
            return PostAsync<GecoUser>(new OwnGecoUserRequest(), OWN_GECOUSER_NODE, new ServiceConfiguration
            {
                RetryModal = true,
                RetryToast = false
            });
        }

        public Task<GecoUser> GetGecoUserAsync(GecoUserRequest request, bool invalidateCache = false)
        {
            return PostAsync<GecoUser>(request, GECOUSER_NODE, new ServiceConfiguration
            {
            });
        }

        /// <summary>
        /// Lets the caller choose the retry, cache and handling settings for a single-user lookup.
        /// </summary>
        public Task<GecoUser> GetGecoUserAsync(GecoUserRequest request, ServiceConfiguration serviceConfiguration)
        {
            return PostAsync<GecoUser>(request, GECOUSER_NODE, serviceConfiguration);
        }

        public Task<IList<GecoUser>> GetGecoUsersAsync(GecoUsersRequest request, bool invalidateCache = false)
        {
            return GetAsync<IList<GecoUser>>(request, GECOUSERS_NODE, new ServiceConfiguration
            {
                RetryModal = true,
                RetryToast = false,
                InvalidateCache = invalidateCache,
                UseCache = true
            });
        }

        public async Task<GecoUser> GetSupplantableChannelsOwnUserAsync()
        {
            // Any exception, not only a network failure, leads to the stored copy.
            try
            {
                return await PostAsync<GecoUser>(new OwnGecoUserChannelsRequest(), OWN_GECOUSER_NODE, new ServiceConfiguration
                {
                    RetryModal = false,
                    RetryToast = false,
                    AvoidPopupException = true,
                    AvoidAuthenticationHandling = true
                });
            }
            catch (Exception)
            {
                // Reads the JSON kept under the key instories-user-data and deserializes it as a
                // GecoUser.
                return await SecureStorageServiceUtil.GetGecoDataAsync("instories-user-data");
            }
        }
    }
}
