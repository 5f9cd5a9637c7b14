using System.Linq;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Service;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Utils
{
    /// <summary>
    /// The push notifications of the inbox as the device shows them.
    /// </summary>
    public static class RemoteNotificationUtils
    {
        /// <summary>
        /// Sets the app's badge to the number of unread notifications in the inbox.
        /// </summary>
        public static async Task CheckNotificationsAsync()
        {
            var inbox = await DependencyService.Get<INotificationService>().GetNotificationsAsync(null, false);
            PlatformService.UpdateBadgeNumberNotifications(inbox?.notifications?.Count(notification => string.IsNullOrEmpty(notification.readDate)) ?? 0);
        }
    }
}
