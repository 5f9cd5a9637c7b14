/*
 * Declares the deployment environments and the asynchronous contract for the push server. That
 * contract covers a health check; device lookup, listing, update, delete and touch; and
 * notification listing, detail, read and delete calls. Every call except GetPushManager takes an
 * API version string with a default. Where present, appKey and deviceKey identify the app and
 * device the call targets.
 */
using PushManager.Data;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PushManager {
    /// <summary>
    /// Each member maps to one server base address in Utils.GetBaseAddress.
    /// </summary>
    public enum EnvironmentOfWork {
        DES,
        PRE,
        PRO,
        PREX,
        PROX
    };

    public interface IPushManager {

        PushManager GetPushManager(EnvironmentOfWork env);

        /* Status Message */
        Task<object> HealthCheck(string version = "3");

        /* Device Message */
        Task<Device> GetDevice(string appKey, string deviceKey, string version = "3");
        Task<DeviceList> GetDeviceList(string appKey, string deviceAlias, string version = "3");
        Task<DeviceKey> UpdateDevice(string appKey, Device device, string version = "3");
        Task<bool> DeleteDevice(string appKey, string deviceKey, string version = "3");
        Task<bool> TouchDevice(string appKey, string deviceKey, string version = "3");

        /* Notifications */
        Task<Inbox<Object>> GetNotificationList(string appKey, string deviceKey, int max, string page, string version = "2");
        /// <summary>
        /// The max/page list overloads and the key-list delete default to version 2, while the
        /// other calls default to version 3.
        /// </summary>
        Task<Inbox<Object>> GetNotificationList(string appKey, string deviceKey, string version = "3");
        Task<Inbox<T>> GetNotificationList<T>(string appKey, string deviceKey, int max, string page, bool? isRead, string version = "2") where T : new();
        Task<Inbox<T>> GetNotificationList<T>(string appKey, string deviceKey, bool? isRead, string version = "3") where T : new();
        Task<Notification<T>> GetNotificationDetails<T>(string appKey, string deviceKey, string notificationKey, string version = "3") where T : new();
        Task<bool> ReadNotifications(string appKey, string deviceKey, string notificationKey, string version = "3");
        Task<bool> DeleteNotifications(string appKey, string deviceKey, List<string> notificationKeys, string version = "2");
        Task<bool> DeleteNotifications(string appKey, string deviceKey, string notificationKey, string version = "3");
    }
}
