/*
 * Declares asynchronous follow and unfollow of a tag, each reporting its outcome as a bool.
 */
namespace Brarovo.Solrivik.InStories.Service
{
    using System.Threading.Tasks;
    using Brarovo.Solrivik.InStories.Service.Request;

    public interface IFollowTagService
    {
        Task<bool> FollowTagAsync(FollowTagRequest request);

        Task<bool> UnFollowTagAsync(UnFollowTagRequest request);
    }
}
