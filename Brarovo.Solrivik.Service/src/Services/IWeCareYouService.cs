using System.Threading.Tasks;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Request;

namespace Brarovo.Solrivik.Service.Services
{
    /// <summary>
    /// Public API to access the service which manage WeCareYou module.
    /// </summary>
    public interface IWeCareYouService
    {
        #region Methods

        /// <summary>
        /// Gets WeCareYou.
        /// </summary>
        /// <param name="request">Request to send.</param>
        /// <param name="invalidateCache">Invalidate the cache of related screen.</param>
        /// <returns>A Task<ArticleContentPage></returns>
        Task<ArticleContentPage> GetWeCareYousAsync(WeCareYouRequest request, bool invalidateCache);

        /// <summary>
        /// Gets the WeCareYou content.
        /// </summary>
        /// <param name="request">WeCareYou content request.</param>
        /// <param name="invalidateCache">Invalidate the cache of related screen.</param>
        /// <returns>A Task<ArticleContent></returns>
        Task<ArticleContent> GetContentAsync(WeCareYouContentRequest request, bool invalidateCache);

        #endregion
    }
}
