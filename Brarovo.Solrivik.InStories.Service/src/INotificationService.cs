/*
 * Asynchronous contract for notifications: listing them, reading a follow notification, removing
 * one and marking one as read.
 */
namespace Brarovo.Solrivik.InStories.Service
{
    using Brarovo.Solrivik.InStories.Service.Model;
    using Brarovo.Solrivik.InStories.Service.Request;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    public interface INotificationService
    {
        Task<IList<Notification>> GetNotificationsAsync(NotificationsRequest request);

        /// <summary>
        /// Only this read takes invalidateCache, defaulting to false. It returns a Follow rather
        /// than a Notification.
        /// </summary>
        Task<Follow> GetFollowNotificationAsync(FollowNotificationRequest request, bool invalidateCache = false);

        Task<bool> RemoveNotificationAsync(RemoveNotificationRequest request);

        /// <summary>
        /// The call returns the updated Notification, not a bool as removal does.
        /// </summary>
        Task<Notification> MarkAsReadNotification(MarkAsReadNotificationRequest request);
    }
}
