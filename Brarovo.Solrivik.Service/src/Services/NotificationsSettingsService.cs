/*
 * Fetches the notification settings page through the inherited PostAsync under the contents node.
 * It attaches a site header that names the notification type, plus an admin-scope flag while an
 * enabled admin profile exists.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Request;
using Brarovo.Solrivik.Services;

namespace Brarovo.Solrivik.Service.Services
{
    public class NotificationsSettingsService : BaseQLService, INotificationsSettingsService
    {
        private readonly string CONTENTS_NODE = "contents";

        public Task<ArticleContentPage> GetNotificationsSettingsAsync(NotificationsSettingsRequest request, bool invalidateCache = false)
        {
            // The settings are read as an ArticleContentPage. RetryModal is always on here, with
            // no offset dependence.
            return PostAsync<ArticleContentPage>(request, CONTENTS_NODE,
                new ServiceConfiguration { RetryModal = true, RetryToast = false });
        }

        public IDictionary<string, string> GetHeaders()
        {
            return GetServiceHeaders();            
        }

        protected override IDictionary<string, string> GetServiceHeaders()
        {
            // A new dictionary per call, so the admin flag follows the profile state at the time
            // of the call.
            var headers = new Dictionary<string, string>
            {
                { SiteHeadersGlobals.Name, SiteHeadersGlobals.TypeNotificationValue }
            };
            var adminProfile = Facades.Get<IInetGecoUserService>().AdminProfile;
            if (adminProfile != null && adminProfile.IsEnabled)
            {
                headers.Add(SiteHeadersGlobals.AdminScope, "true");
            }
            return headers;
        }
    }
}
