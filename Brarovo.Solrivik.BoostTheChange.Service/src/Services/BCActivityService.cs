  /*
   * Reads the user's activity feed, notifications and notification count from the module's REST
   * endpoint through BCBaseService. Paging values travel as the query parameters size and offset,
   * and category is added only when one is given. Every call turns off retry modals and toasts and
   * sets AvoidPopupException. Any reply other than 200 throws from BCBaseService.CheckResponse.
   */
  using System.Collections.Generic;
  using System.Net.Http.Headers;
  using System.Threading.Tasks;
  using Brarovo.Solrivik.BoostTheChange.Service.Model;
  using Brarovo.Solrivik.BoostTheChange.Service.Model.Activity;
  using Brarovo.Solrivik.Comun.Model;
  using Brarovo.Solrivik.Comun.Services;
  using Brarovo.Solrivik.Comun.Utils;
  
  namespace Brarovo.Solrivik.BoostTheChange.Service.Services
  {
    public class BCActivityService : BCBaseService, IBCActivityService
    {
        private readonly string ACTIVITY = "/v2/user/my-activity";
        private readonly string NOTIFICATIONS = "/v3/user/my-notifications";
        private readonly string NOTIFICATIONS_COUNT = "/v3/user/my-notifications-counter";
        private readonly string COUNT = "size";
        private readonly string OFFSET = "offset";
        private readonly string CATEGORY = "category";
    
        /// <summary>
        /// PrepareUrl escapes count and offset into the query, so count 20, offset 40 and category
        /// ideas give a query holding size=20, offset=40 and category=ideas. A null count or offset
        /// makes Uri.EscapeDataString throw.
        /// </summary>
        public Task<List<BCJasonBaseItem>> GetMyActivities(string category, string count, string offset)
        {
            Dictionary<string, string> dictionary = null;
            // A null or empty category is left out of the query entirely rather than sent as an
            // empty value.
            if (!string.IsNullOrEmpty(category))
            {
                dictionary = new Dictionary<string, string>
                {
                    {COUNT, count},
                    {OFFSET, offset},
                    {CATEGORY, category}
                };
            }
            else
            {
                dictionary = new Dictionary<string, string>
                {
                    {COUNT, count},
                    {OFFSET, offset}
                };
            }
        
            return GetAsync<List<BCJasonBaseItem>>(ACTIVITY, dictionary, new  ServiceConfiguration
            {
                RetryModal = false,
                RetryToast = false,
                AvoidPopupException = true
            });
        }

        /// <summary>
        /// Builds the same query as GetMyActivities, but against the v3 notifications path.
        /// </summary>
        public Task<List<BCMyNotifications>> GetMyNotifications(string category, string count, string offset, string notificationType)
        {
            Dictionary<string, string> dictionary = null;
            if (!string.IsNullOrEmpty(category))
            {
                dictionary = new Dictionary<string, string>
                {
                    {COUNT, count},
                    {OFFSET, offset},
                    {CATEGORY, category},
                };
            }
            else
            {
                dictionary = new Dictionary<string, string>
                {
                    {COUNT, count},
                    {OFFSET, offset},
                };
            }

            return GetAsync<List<BCMyNotifications>>(NOTIFICATIONS, dictionary, new  ServiceConfiguration
            {
                RetryModal = false,
                RetryToast = false,
                AvoidPopupException = true
            });
        }

        /// <summary>
        /// An empty dictionary counts as having no parameters in PrepareUrl, so the counter path is
        /// requested with no query string.
        /// </summary>
        public Task<BCNotificationsCount> GetMyNotificationCount()
        {
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            
            return GetAsync<BCNotificationsCount>(NOTIFICATIONS_COUNT, dictionary, new  ServiceConfiguration
            {
                RetryModal = false,
                RetryToast = false,
                AvoidPopupException = true
            });
        }
    }
  }
