/*
 * Asynchronous contract for listing friends as Follow relations and for validating a friend
 * request.
 */
namespace Brarovo.Solrivik.InStories.Service.Services
{
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using Brarovo.Solrivik.InStories.Service.Model;
    using Brarovo.Solrivik.InStories.Service.Request;
    using Brarovo.Solrivik.InStories.Service.Utils;

    public interface IFriendsService
    {
        /// <summary>
        /// invalidateCache defaults to false, and the nullable token defaults to null, so callers
        /// may pass neither.
        /// </summary>
        Task<IList<Follow>> GetFriendsAsync(FriendsRequest request, bool invalidateCache = false, CancellationToken? cancelationToken = null);
        
        /// <summary>
        /// Validation returns the resulting Follow rather than a bool.
        /// </summary>
        Task<Follow> ValidateFriendAsync(ValidateFriendRequest request);
    }
}
