using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Service.Model.ContentGraphQL;
using Brarovo.Solrivik.Service.Request;

namespace Brarovo.Solrivik.Service
{
    /// <summary>
    /// Service to QR
    /// </summary>
    public interface IQRService
    {
        /// <summary>
        /// Gets the content detail by URL asynchronous.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="invalidateCache">if set to <c>true</c> [invalidateCache].</param>
        /// <returns>The filtered content detail.</returns>
        Task<Content> GetQRAsync(QRRequest request, bool invalidateCache);

        /// <summary>
        /// Gets the content detail by URL asynchronous for widget.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="serviceConfiguration">The serviceconfigutario object.</param>
        /// <returns>The filtered content detail.</returns>
        Task<Content> GetQRAsync(QRUrlRequest request, ServiceConfiguration serviceConfiguration);
    }
}
