/*
 * Maps a push plugin notification carrying InetNotificationContent to an inbox row; a null
 * notification, or missing parts of one, gives null texts, a null route and an unread row.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Service.Model;
using GarroRia.Plugin.PushNotification.Data;

namespace Brarovo.Solrivik.Model
{
    /// <summary>
    /// One row of the notifications inbox.
    /// </summary>
    public class InetNotificationItem : ObservableObject
    {
        public InetNotificationItem(Notification<InetNotificationContent> notification)
        {
            Key = notification?.key;
            Text = notification?.alert?.Body;
            Date = notification?.deliveryDate;
            // Read only means a non-empty readDate is present; the read date itself is not kept.
            IsRead = !string.IsNullOrEmpty(notification?.readDate);
            Route = notification?.content?.Route;
        }

        public string Key { get; }

        public string Text { get; }

        public string Date { get; }

        public bool IsRead { get; }

        /// <summary>
        /// The route the notification opens.
        /// </summary>
        public string Route { get; }
    }
}
