/*
 * Fetches one tag or lists of tags through PostAsync. Every call turns off RetryModal and
 * RetryToast and sets AvoidPopupException. The two list calls also set RequireMoreTimeout.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.InStories.Service.Model;
using Brarovo.Solrivik.InStories.Service.Request;

namespace Brarovo.Solrivik.InStories.Service
{
    public class HashtagService : InStoriesBaseServiceQL, IHashtagService
    {
        private readonly string TAG_NODE = "tag";
        private readonly string TAGS_NODE = "tags";

        public Task<Tag> GetTagAsync(HashTagRequest request)
        {
            // A single tag lookup uses the normal timeout, unlike the list calls below.
            ServiceConfiguration c = new ServiceConfiguration
            {
                RetryModal = false,
                RetryToast = false,
                AvoidPopupException = true
            };
            return PostAsync<Tag>(request, TAG_NODE, c);
        }

        /// <summary>
        /// GetTagsAsync and GetTagsSearchAsync read the same "tags" node with the same settings and
        /// differ only in request type.
        /// </summary>
        public Task<IList<Tag>> GetTagsAsync(
            HashtagsRequest request,
            bool invalidateCache = false,
            CancellationToken? cancelationToken = null)
        {
            ServiceConfiguration c = new ServiceConfiguration
            {
                RetryModal = false,
                RetryToast = false,
                AvoidPopupException = true,
                RequireMoreTimeout = true
            };
            // RequireMoreTimeout is set for both list requests and not for the single tag.
            return PostAsync<IList<Tag>>(request, TAGS_NODE, c);
        }

        public Task<IList<Tag>> GetTagsSearchAsync(
            HashtagsSearchRequest request,
            bool invalidateCache = false,
            CancellationToken? cancelationToken = null)
        {
            ServiceConfiguration cc = new ServiceConfiguration
            {
                RetryModal = false,
                RetryToast = false,
                AvoidPopupException = true,
                RequireMoreTimeout = true
            };
            return PostAsync<IList<Tag>>(request, TAGS_NODE, cc);
        }
    }
}
