/*
 * Shows a push notification's alert either inside the app or in the system tray. When the app
 * object exists and is in the foreground, it hands off to RemoteNotificationUtils.ShowToast;
 * otherwise it builds a tray notification whose tap opens the push plugin's notification activity,
 * with the content serialized as JSON under the "content" extra.
 */
using System.Threading.Tasks;
using Android.OS;
using AndroidX.Core.App;
using Brarovo.Solrivik.Service.Model;
using PushManager.Data;
using Android.App;
using Android.Content;
using Brarovo.Solrivik.Utils;
using Newtonsoft.Json;
using Plugin.PushNotification;

namespace Brarovo.Solrivik.Droid.Utils
{ 
    public static class NotificationUtils
    {
        public static async Task ShowNotificationAsync(Notification<InetNotificationContent> notification)
        {
            // A null App.CurrentApp counts as background, so the tray path is taken.
            if (App.CurrentApp != null && !App.CurrentApp.IsAppInBackground)
            {
                await RemoteNotificationUtils.ShowToast(notification);
            }
            else
            {
                var context = Application.Context;
                var intent = new Intent(context, PushNotificationManager.NotificationActivityType);
                var extras = new Bundle();
                if (notification?.content != null)
                {
                    extras.PutString("content", JsonConvert.SerializeObject(notification?.content));
                }
                intent.PutExtras(extras);
                // Request code 0 with UpdateCurrent reuses one pending intent and replaces its
                // extras with the newest content.
                var pendingIntent = PendingIntent.GetActivity(context, 0, intent, PendingIntentFlags.UpdateCurrent);

                var channelId = PushNotificationManager.DefaultNotificationChannelId;
                var notificationBuilder = new NotificationCompat.Builder(context, channelId)
                    .SetSmallIcon(PushNotificationManager.IconResource)
                    .SetContentTitle("INET")
                    .SetContentText(notification?.alert?.body)
                    .SetAutoCancel(true)
                    .SetContentIntent(pendingIntent);

                var notificationManager = (NotificationManager) context.GetSystemService(Context.NotificationService);
                // The tag and id are always the empty string and 0, so each new tray notification
                // replaces the previous one instead of stacking.
                notificationManager.Notify(string.Empty,0,notificationBuilder.Build());
            }
        }
    }
}
