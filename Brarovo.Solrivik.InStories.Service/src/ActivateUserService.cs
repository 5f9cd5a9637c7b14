/*
 * Changes the current user's site activation by posting an ActivateUserRequest and returning the
 * GecoUser read from the changeSiteActivationFromUser node.
 */
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.InStories.Service.Model;
using Brarovo.Solrivik.InStories.Service.Request;

namespace Brarovo.Solrivik.InStories.Service
{
    public class ActivateUserService : InStoriesBaseServiceQL, IActivateUserService
    {
        private readonly string GECOUSER_NODE = "changeSiteActivationFromUser";

        public Task<GecoUser> ActivateUser()
        {
            // Invalidates the cache, does not read from it for this call, and turns off both
            // RetryModal and RetryToast.
            return PostAsync<GecoUser>(new ActivateUserRequest(), GECOUSER_NODE, new ServiceConfiguration
            {
                InvalidateCache = true,
                UseCache = false,
                RetryModal = false,
                RetryToast = false
            });
        }
    }
}
