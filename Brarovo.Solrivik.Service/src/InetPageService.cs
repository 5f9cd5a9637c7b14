/*
 * Posts page requests under the page node with modal retry on. Each request is tagged with the
 * site held in SiteId and, when an enabled admin profile exists, an admin scope header.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Request;
using Brarovo.Solrivik.Services;

namespace Brarovo.Solrivik.Service
{
    /// <summary>
    /// Page Service Implementing IInetPageService
    /// </summary>
    public class InetPageService : BaseQLService, IInetPageService
    {
        readonly string CONTENT_DETAIL_NODE = "page";
      

        #region Service Implementation
        public Task<InetPageContent> GetInetPageAsync(InetPageRequest request)
            => PostAsync<InetPageContent>(request, CONTENT_DETAIL_NODE, new ServiceConfiguration { RetryModal = true, RetryToast = false });
            
        /// <summary>
        /// Assign this before requesting: the site header takes the value as it stands, so an unset
        /// SiteId sends a null header value.
        /// </summary>
        public string SiteId { get; set; }
        
        
        /// <summary>
        /// Gives public access to the same headers the base service sends, rebuilt on each call.
        /// </summary>
        public IDictionary<string, string> GetHeaders()
        {
            return GetServiceHeaders();
        }
        protected override IDictionary<string, string> GetServiceHeaders()
        {
            var headers = new Dictionary<string, string>
            {
                {
                    SiteHeadersGlobals.Name, SiteId
                }
            };

            var adminProfile = Facades.Get<IInetGecoUserService>().AdminProfile;
            if (adminProfile is { IsEnabled: true })
            {
                headers.Add(Comun.Utils.SiteHeadersGlobals.AdminScope, "true");
            }
            return headers;
        }
        #endregion
    }
}
