/*
 * Looks up QR content through GraphQL. Both GetQRAsync overloads read the contents node into a
 * QRContentPage and return only the first entry's Content. The headers carry the Inet site value
 * rather than a fashion one.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service.Model.ContentGraphQL;
using Brarovo.Solrivik.Service.Request;

namespace Brarovo.Solrivik.Service
{
    public class QRService : BaseQLService, IQRService
    {
        readonly string CONTENTS_NODE = "contents";

        public async Task<Content> GetQRAsync(QRRequest request, bool invalidateCache)
        {
            var response = await GetAsync<Model.QRContentPage>(request, CONTENTS_NODE, new ServiceConfiguration() { UseCache = true, InvalidateCache = invalidateCache });
            // A null response, a null list, an empty list or a null first entry each yield null
            // rather than an exception.
            return response?.QRs?.FirstOrDefault()?.Content;
        }

        /// <summary>
        /// This overload takes its cache and retry settings entirely from the caller's
        /// configuration.
        /// </summary>
        public async Task<Content> GetQRAsync(QRUrlRequest request, ServiceConfiguration serviceConfiguration)
        {
            var response = await GetAsync<Model.QRContentPage>(request, CONTENTS_NODE, serviceConfiguration);
            return response?.QRs?.FirstOrDefault()?.Content;
        }

        protected override IDictionary<string, string> GetServiceHeaders()
        {
            return new Dictionary<string, string>
            {
                { SiteHeadersGlobals.Name, SiteHeadersGlobals.InetValue }
            };
        }
    }
}
