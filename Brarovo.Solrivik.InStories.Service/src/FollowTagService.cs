/*
 * Follows or unfollows a tag. Each call posts without a node and reports success when a response
 * exists and IsNullOrEmpty is true for its Errors.
 */
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.InStories.Service.Request;

namespace Brarovo.Solrivik.InStories.Service
{
    public class FollowTagService : InStoriesBaseServiceQL, IFollowTagService
    {
        public async Task<bool> FollowTagAsync(FollowTagRequest request)
        {
            // Without a node name, the whole GraphQLResponse is returned so its Errors can be
            // checked.
            GraphQLResponse response = await PostAsync<GraphQLResponse>(request);
            return response != null && response.Errors.IsNullOrEmpty();
        }

        public async Task<bool> UnFollowTagAsync(UnFollowTagRequest request)
        {
            GraphQLResponse response = await PostAsync<GraphQLResponse>(request);
            return response != null && response.Errors.IsNullOrEmpty();
        }
    }
}
