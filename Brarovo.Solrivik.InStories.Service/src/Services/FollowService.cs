/*
 * Thin service over follows. The list methods pass their request and a node name, "followers" or
 * "followed", to the base GetAsync. Follow and unfollow post their request and reduce the reply to
 * a bool. No method passes its own ServiceConfiguration.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.InStories.Service.Model;
using Brarovo.Solrivik.InStories.Service.Request;
using Brarovo.Solrivik.Service.Model;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Brarovo.Solrivik.InStories.Service.Services
{
    public class FollowService : InStoriesBaseServiceQL, IFollowService
    {
        private readonly string FOLLOWERS_NODE = "followers";

        private readonly string FOLLOWING_NODE = "followed";

        #region "Follow Methods"

        public Task<IList<Follow>> GetFollowersAsync(FollowersRequest request)
        {
            return base.GetAsync<IList<Follow>>(request, FOLLOWERS_NODE);
        }

        public Task<IList<Follow>> GetFollowedAsync(FollowedRequest request)
        {
            return base.GetAsync<IList<Follow>>(request, FOLLOWING_NODE);
        }

        public async Task<bool> FollowAsync(FollowRequest request)
        {
            GraphQLResponse response = await base.PostAsync<GraphQLResponse>(request);

            // True only when a reply came back and its Errors is null or empty; a null reply or
            // any GraphQL error gives false. Exceptions from PostAsync are not caught and reach
            // the caller.
            if (response != null && response.Errors.IsNullOrEmpty())
            {
                return true;
            }

            return false;
        }

        public async Task<bool> UnFollowAsync(UnFollowRequest request)
        {
            GraphQLResponse response = await base.PostAsync<GraphQLResponse>(request);

            if (response != null && response.Errors.IsNullOrEmpty())
            {
                return true;
            }

            return false;
        }

        #endregion "Follow Methods"
    }
}
