/*
 * Fetches an Inet page for a settable site id and exposes a string map through GetHeaders.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Request;

namespace Brarovo.Solrivik.Service
{
    public interface IInetPageService
    {
        string SiteId { get; set; }

        Task<InetPageContent> GetInetPageAsync(InetPageRequest request);

        /// <summary>
        /// Synchronous, unlike the page read.
        /// </summary>
        IDictionary<string, string> GetHeaders();
    }
}
