/*
 * Reads, marks as read and deletes push-notification inbox entries for this device through the
 * push plugin's manager. Every call builds the same three inputs. The device key is read from the
 * stored device registration, or is an empty string when the device has not registered. The app
 * key and API version come from the Notification configuration. GetPushManager sets the server
 * address from configuration before each call, then returns a manager for the production
 * environment.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.Utils.Globals;
using Brarovo.Solrivik.Service.Model;
using GarroRia.Plugin.PushNotification;
using GarroRia.Plugin.PushNotification.Data;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Service
{
    public class NotificationService : INotificationService
    {
        /// <summary>
        /// lastPage is passed through as the paging cursor. isRead filters by read state, and null
        /// applies no read filter.
        /// </summary>
        public Task<Inbox<InetNotificationContent>> GetNotificationsAsync(string lastPage, bool? isRead)
        {
            // The method is not async, so this catch only handles exceptions thrown while building
            // the request or starting the call, and turns them into a completed task with a null
            // inbox. A fault in the returned task still reaches the caller when it awaits.
            try
            {
                var pushManager = GetPushManager();

                string deviceKey = PreferencesServiceFacade.ContainsKey(PreferencesServiceFacade.Enviroment, PreferencesKeys.REGISTER_DEVICE) ? PreferencesServiceFacade.GetKey<RegisterDevice>(PreferencesServiceFacade.Enviroment, PreferencesKeys.REGISTER_DEVICE).DeviceKey : "";
                string version = ConfigurationFacade.Configuration.Notification["version"].ToString();
                string appKey = ConfigurationFacade.Configuration.Notification["appKey"].ToString();
                int limit = 25; // El numero de notificaciones que queremos mostrar

                return pushManager.GetNotificationList<InetNotificationContent>(appKey, deviceKey, limit, lastPage, isRead, version);
            }
            catch
            {
                return Task.FromResult<Inbox<InetNotificationContent>>(null);
            }
        }

        public Task<bool> SetNotificationReadAsync(string notificationKey)
        {
            var pushManager = GetPushManager();

            string deviceKey = PreferencesServiceFacade.ContainsKey(PreferencesServiceFacade.Enviroment, PreferencesKeys.REGISTER_DEVICE) ? PreferencesServiceFacade.GetKey<RegisterDevice>(PreferencesServiceFacade.Enviroment, PreferencesKeys.REGISTER_DEVICE).DeviceKey : "";
            string version = ConfigurationFacade.Configuration.Notification["version"].ToString();
            string appKey = ConfigurationFacade.Configuration.Notification["appKey"].ToString();

            return pushManager.ReadNotifications(appKey, deviceKey, notificationKey, version);
        }

        public Task<bool> RemoveNotificationAsync(string notificationKey)
        {
            var pushManager = GetPushManager();

            string deviceKey = PreferencesServiceFacade.ContainsKey(PreferencesServiceFacade.Enviroment, PreferencesKeys.REGISTER_DEVICE) ? PreferencesServiceFacade.GetKey<RegisterDevice>(PreferencesServiceFacade.Enviroment, PreferencesKeys.REGISTER_DEVICE).DeviceKey : "";
            string version = ConfigurationFacade.Configuration.Notification["version"].ToString();
            string appKey = ConfigurationFacade.Configuration.Notification["appKey"].ToString();

            return pushManager.DeleteNotifications(appKey, deviceKey, notificationKey, version);
        }

        /// <summary>
        /// The list overload deletes several notifications in one plugin call. It uses the same
        /// device key, app key and version as the single-key method above.
        /// </summary>
        public Task<bool> RemoveNotificationsAsync(List<string> notificationKeys)
        {
            var pushManager = GetPushManager();

            string deviceKey = PreferencesServiceFacade.ContainsKey(PreferencesServiceFacade.Enviroment, PreferencesKeys.REGISTER_DEVICE) ? PreferencesServiceFacade.GetKey<RegisterDevice>(PreferencesServiceFacade.Enviroment, PreferencesKeys.REGISTER_DEVICE).DeviceKey : "";
            string version = ConfigurationFacade.Configuration.Notification["version"].ToString();
            string appKey = ConfigurationFacade.Configuration.Notification["appKey"].ToString();

            return pushManager.DeleteNotifications(appKey, deviceKey, notificationKeys, version);
        }

        /// <summary>
        /// Public so other code can reach the plugin directly. Every call reassigns the static
        /// BaseAddress, so a configuration change takes effect on the next request.
        /// </summary>
        public IPushManager GetPushManager()
		{
			NativeLogService.WriteLog("App", $"-------- Entorno : {Globals.Environment.ToString()}");

			// The push server's address comes from the configuration (push.messagingUrl).
			PushManager.BaseAddress = new System.Uri(ConfigurationFacade.Configuration.Push[ConfigurationKeys.PUSH_MESSAGING_URL].ToString());
			return PushManager.GetPushManager(EnvironmentOfWork.Production);
		}
	}
}
