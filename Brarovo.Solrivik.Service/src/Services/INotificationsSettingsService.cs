using System.Collections.Generic;
using System.Threading.Tasks;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Request;

namespace Brarovo.Solrivik.Service.Services
{
    /// <summary>
    /// Public API to access the service which manage NotificationsSettings module.
    /// </summary>
    public interface INotificationsSettingsService
    {
        #region Methods

        /// <summary>
        /// Gets the notifications settings.
        /// </summary>
        /// <param name="request">NotificationsSettingsRequest.</param>
        /// <param name="invalidateCache">Invalidate the cache of related screen.</param>
        /// <returns>A Task<ArticleContentPage></returns>
        Task<ArticleContentPage> GetNotificationsSettingsAsync(NotificationsSettingsRequest request, bool invalidateCache);

        /// <summary>
        /// Return all headers needed for the service in the current instance.
        /// </summary>
        /// <returns></returns>
        IDictionary<string, string> GetHeaders();

        #endregion
    }
}
