/*
 * Asynchronous contract for reading a single Tag, a list of tags, or a searched list of tags.
 */
namespace Brarovo.Solrivik.InStories.Service
{
    using Brarovo.Solrivik.InStories.Service.Model;
    using Brarovo.Solrivik.InStories.Service.Request;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;

    public interface IHashtagService
    {
        Task<Tag> GetTagAsync(HashTagRequest request);

        /// <summary>
        /// Unlike most of the other interfaces, invalidateCache has no default here. The token is
        /// nullable and defaults to null, so callers may pass no token at all.
        /// </summary>
        Task<IList<Tag>> GetTagsAsync(HashtagsRequest request, bool invalidateCache, CancellationToken? cancelationToken = null);

        Task<IList<Tag>> GetTagsSearchAsync(HashtagsSearchRequest request, bool invalidateCache, CancellationToken? cancelationToken = null);
    }
}
