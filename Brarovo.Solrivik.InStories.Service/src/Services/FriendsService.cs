/*
 * Reads a user's friends with caching, and validates a friend with the base defaults. Each call
 * passes its node name, "friends" or "validateFriend", to the base class.
 */
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.InStories.Service.Model;
using Brarovo.Solrivik.InStories.Service.Request;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Brarovo.Solrivik.InStories.Service.Services
{
    public class FriendsService : InStoriesBaseServiceQL, IFriendsService
    {
        private readonly string FRIEND_NODE = "friends";
        private readonly string VALIDATE_FRIEND_NODE = "validateFriend";

        #region "Friends Methods"

        public Task<IList<Follow>> GetFriendsAsync(FriendsRequest request, bool invalidateCache = false, CancellationToken? cancelationToken = null)
        {
            // The cache is always used, and it is cleared first only when invalidateCache is true.
            // Retry modal and toast are off, and the Avoid flags are set for popups, exception
            // handling and backend exception handling.
            ServiceConfiguration serviceConfiguration = new ServiceConfiguration
            {
                InvalidateCache = invalidateCache,
                UseCache = true,
                RetryModal = false,
                RetryToast = false,
                AvoidPopupException = true,
                AvoidExceptionHandling = true,
                AvoidBackendExceptionHandling = true
            };
            return GetAsync<IList<Follow>>(request, FRIEND_NODE, serviceConfiguration);
        }

        public Task<Follow> ValidateFriendAsync(ValidateFriendRequest request)
        {
            return PostAsync<Follow>(request, VALIDATE_FRIEND_NODE);
        }

        #endregion "Friends Methods"
    }
}
