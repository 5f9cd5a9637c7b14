using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Request;
using System.Threading.Tasks;

namespace Brarovo.Solrivik.Service.Services
{
    /// <summary>
    /// Public API to access the service which manage Screen module.
    /// </summary>
    public interface IScreenService
    {
        #region Properties

        /// <summary>
        /// Set the SiteId.
        /// </summary>
        string SiteID { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Gets the screen Items.
        /// </summary>
        /// <param name="request">Request</param>
        /// <param name="invalidateCache">Invalidate the cache of related screen.</param>
        /// <returns>A Task<ArticleContentPage></returns>
        Task<ArticleContentPage> GetScreenItemsAsync(ScreenRequest request, bool invalidateCache);
        #endregion
    }
}
