using Brarovo.Solrivik.Service.Request;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Brarovo.Solrivik.Service
{
    /// <summary>
    /// Contract for sending article likes on the site identified by SiteId.
    /// </summary>
    public interface IArticleGecoService
    {
        string SiteId { get; set; }

        Task<bool> SendLikeAsync(ArticleLikeRequest request);
        /// <summary>
        /// Returns the headers to attach to requests.
        /// </summary>
        IDictionary<string, string> GetHeaders();
    }
}
