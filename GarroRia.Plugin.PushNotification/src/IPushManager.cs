/*
 * Declares the push service client: a health check, device reads, updates, deletes and touches,
 * and inbox paging, reading and deleting. Apart from GetPushManager, each call returns a task and
 * takes a version string that defaults to "3". The one exception is GetNotificationDetails, whose
 * default is "2".
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using GarroRia.Plugin.PushNotification.Data;

namespace GarroRia.Plugin.PushNotification
{
    public interface IPushManager
    {
        /// <summary>
        /// Takes an EnvironmentOfWork, which selects the push server; Production and PRO are the
        /// same value.
        /// </summary>
        PushManager GetPushManager(EnvironmentOfWork env);

        /* Status Message */
        Task<Object> HealthCheck(String version = "3");

        /* Device Message */
        Task<Device> GetDevice(string appKey, string deviceKey, String version = "3");
        Task<DeviceList> GetDeviceList(String appKey, String deviceAlias, String version = "3");
        Task<DeviceKeyResult> UpdateDevice(string appKey, Device device, String version = "3");
        Task<bool> DeleteDevice(string appKey, string deviceKey, String version = "3");
        Task<bool> TouchDevice(string appKey, string deviceKey, String version = "3");

        /* Notifications */
        Task<Inbox<Object>> GetNotificationList(String appKey, String deviceKey, Int32 max, String page, String version = "3");
        /// <summary>
        /// This overload leaves out max and page. To reach later pages, pass an earlier Inbox's
        /// nextPage as page to the paged form.
        /// </summary>
        Task<Inbox<Object>> GetNotificationList(String appKey, String deviceKey, String version = "3");
        /// <summary>
        /// A null isRead leaves the filter off, so both read and unread notifications are returned.
        /// </summary>
        Task<Inbox<T>> GetNotificationList<T>(String appKey, String deviceKey, Int32 max, String page, Boolean? isRead, String version = "3") where T : new();
        Task<Inbox<T>> GetNotificationList<T>(String appKey, String deviceKey, Boolean? isRead, String version = "3") where T : new();
        Task<Notification<T>> GetNotificationDetails<T>(String appKey, String deviceKey, String notificationKey, String version = "2") where T : new();
        Task<bool> ReadNotifications(string appKey, string deviceKey, string notificationKey, string version = "3");
        /// <summary>
        /// A list of keys removes several notifications in one call, while the overload below takes
        /// a single key.
        /// </summary>
        Task<bool> DeleteNotifications(string appKey, string deviceKey, List<String> notificationKeys, String version = "3");
        Task<bool> DeleteNotifications(string appKey, string deviceKey, string notificationKey, String version = "3");
    }
}
