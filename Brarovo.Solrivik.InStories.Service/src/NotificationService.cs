/*
 * Reads follow notifications and the notification list, deletes a notification and marks one as
 * read. Each call posts its request through PostAsync with the node that holds its result.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.InStories.Service.Model;
using Brarovo.Solrivik.InStories.Service.Request;

namespace Brarovo.Solrivik.InStories.Service
{
    public class NotificationService : InStoriesBaseServiceQL, INotificationService
    {
        private readonly string FOLLOW_NODE = "follow";
        private readonly string NOTIFICATIONS_NODE = "notifications";
        private readonly string DELETE_NOTIFICATION_NODE = "deleteNotification";
        private readonly string MARK_AS_READ_NOTIFICATION_NODE = "markAsReadNotification";


        public Task<Follow> GetFollowNotificationAsync(
            FollowNotificationRequest request,
            bool invalidateCache = false)
        {
            // Passes an explicit default ServiceConfiguration, as the list call below does with
            // one setting changed.
            return PostAsync<Follow>(request, FOLLOW_NODE, new ServiceConfiguration());
        }

        public Task<IList<Notification>> GetNotificationsAsync(NotificationsRequest request)
        {
            // UseCache is off, so the notification list is not read from the cache.
            return PostAsync<IList<Notification>>(request, NOTIFICATIONS_NODE, new ServiceConfiguration
            {
                UseCache = false
            });
        }

        public Task<bool> RemoveNotificationAsync(RemoveNotificationRequest request)
        {
            // The boolean comes from the deleteNotification node's value.
            return PostAsync<bool>(request, DELETE_NOTIFICATION_NODE);
        }

        public Task<Notification> MarkAsReadNotification(MarkAsReadNotificationRequest request)
        {
            // Returns the updated Notification read from the markAsReadNotification node.
            return PostAsync<Notification>(request, MARK_AS_READ_NOTIFICATION_NODE);
        }
    }
}
