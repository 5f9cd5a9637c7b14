/*
 * Asynchronous contract for listing followers and followed users as Follow relations, and for
 * following and unfollowing with bool results.
 */
namespace Brarovo.Solrivik.InStories.Service.Services
{
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Brarovo.Solrivik.InStories.Service.Model;
    using Brarovo.Solrivik.InStories.Service.Request;

    public interface IFollowService
    {
        Task<IList<Follow>> GetFollowersAsync(FollowersRequest request);

        Task<IList<Follow>> GetFollowedAsync(FollowedRequest request);

        Task<bool> FollowAsync(FollowRequest request);

        Task<bool> UnFollowAsync(UnFollowRequest request);
    }
}
