/*
 * Reads notifications into an Inbox starting from a lastPage string, marks one as read, and
 * removes one or several by key.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Brarovo.Solrivik.Service.Model;
using GarroRia.Plugin.PushNotification.Data;

namespace Brarovo.Solrivik.Service
{
    public interface INotificationService
    {
        /// <summary>
        /// isRead is nullable, so callers can pass no value as well as true or false.
        /// </summary>
        Task<Inbox<InetNotificationContent>> GetNotificationsAsync(string lastPage, bool? isRead);

        Task<bool> SetNotificationReadAsync(string notificationKey);

        Task<bool> RemoveNotificationAsync(string notificationKey);

        Task<bool> RemoveNotificationsAsync(List<string> notificationKeys);
    }
}
