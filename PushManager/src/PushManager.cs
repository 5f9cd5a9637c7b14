/*
 * Client-facing entry point for a remote messaging API: each public method checks its required
 * string arguments with Utils.ValidateNull, builds a URL through ResourceManager from the API
 * version and keys, and sends it with the shared JsonClient. GetPushManager hands out one instance
 * kept in a static field, so all callers share its JsonClient until someone disposes it. Device
 * and health calls use plain GET parsing, while notification lists and details go through
 * GetCustomAsync so empty notification content is nulled. Touch, read and delete calls return the
 * bool from PutAsync or DeleteAsync.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PushManager.Data;
using PushManager.Exceptions;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace PushManager
{
    public class PushManager : IPushManager, IDisposable
    {
        /// <summary>
        /// Set on the first Dispose; GetPushManager checks it to decide whether to build a fresh
        /// instance.
        /// </summary>
        private bool disposed;
        private JsonClient client;
        /// <summary>
        /// Shared by every GetPushManager call. The environment of the call that built it is the
        /// one that sticks.
        /// </summary>
        private static PushManager instance;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposing tears down the JsonClient behind the shared instance, so anyone still holding
        /// the old reference sends through a disposed HttpClient, which throws
        /// ObjectDisposedException, while GetPushManager builds a new one.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    client.Dispose();
                }
            }
            disposed = true;
        }

        ~PushManager()
        {
            Dispose(false);
        }

        /// <summary>
        /// Protected, so outside code gets instances only through GetPushManager or a subclass.
        /// </summary>
        protected PushManager(EnvironmentOfWork env)
        {
            client = new JsonClient(env);
        }

        /// <summary>
        /// Explicit interface member that forwards to the static GetPushManager, so calls through
        /// IPushManager get the same shared instance.
        /// </summary>
        PushManager IPushManager.GetPushManager(EnvironmentOfWork env)
        {
            return GetPushManager(env);
        }

        /// <summary>
        /// Later calls return the existing instance and ignore env, unless it has been disposed.
        /// The null check is not locked,
        /// so two threads that start at the same time may each build an instance.
        /// </summary>
        public static PushManager GetPushManager(EnvironmentOfWork env)
        {
            if (instance == null || instance.disposed)
            {
                instance = new PushManager(env);
            }

            return instance;
        }

        /// <summary>
        /// An empty 200 reply comes back as a JObject with value true, since GetAsync fills in that
        /// body.
        /// </summary>
        public async Task<object> HealthCheck(string version = "2")
        {
            var input = new Dictionary<string, string>
            {
                { "version", version},
            };
            Utils.ValidateNull(input);

            var url = ResourceManager.GetResourceMessagingGetStatusPushServer(version: version);
            return await client.GetAsync<object>(resource: url);
        }

        /// <summary>
        /// Virtual, so a subclass can replace the device lookup.
        /// </summary>
        public async virtual Task<Device> GetDevice(string appKey, string deviceKey, string version = "2")
        {
            var input = new Dictionary<string, string>
            {
                { "version", version},
                { "appKey", appKey },
                { "deviceKey", deviceKey }
            };
            Utils.ValidateNull(input);

            var url = ResourceManager.GetResourceMessagingGetDevice(version: version, appKey: appKey, deviceKey: deviceKey);

            return await client.GetAsync<Device>(resource: url);
        }

        public async Task<DeviceList> GetDeviceList(string appKey, string deviceAlias, string version = "2")
        {
            var input = new Dictionary<string, string>
            {

                { "version", version},
                { "appKey", appKey },
                { "deviceAlias", deviceAlias }
             };
            Utils.ValidateNull(input);

            var url = ResourceManager.GetResourceMessagingGetDeviceList(version: version, appKey: appKey, deviceAlias: deviceAlias);

            return await client.GetAsync<DeviceList>(resource: url);
        }

        public async Task<DeviceKey> UpdateDevice(string appKey, Device device, string version = "2")
        {
            var input = new Dictionary<string, string>
            {
                { "version", version},
                { "appKey", appKey },
            };
            // The device itself is not in the checked set, so a null device fails at the os test
            // below.
            Utils.ValidateNull(input);

            // For iOS devices the token is passed through Utils.FixIosToken and written back onto
            // device before it is posted; other platforms send the token unchanged.
            if (device.os == os.iOS)
            {
                // fix token ios
                device.token = Utils.FixIosToken(device.token);
            }

            var url = ResourceManager.GetResourceMessagingPostDevice(version: version, appKey: appKey);

            // Null fields of the device are left out of the posted JSON, and a 400 reply throws
            // BadRequestException.
            return await client.PostAsync<DeviceKey>(resource: url, dto: device);
        }

        public async Task<bool> DeleteDevice(string appKey, string deviceKey, string version = "2")
        {
            var input = new Dictionary<string, string>
            {
               { "version", version},
               { "appKey", appKey },
               { "deviceKey", deviceKey }
            };

            Utils.ValidateNull(input);

            var url = ResourceManager.GetResourceMessagingDeleteDevice(version: version, appKey: appKey, deviceKey: deviceKey);

            // False for any status other than 200 or 204; no exception is raised for a 400.
            return await client.DeleteAsync(resource: url);
        }

        public async Task<bool> TouchDevice(string appKey, string deviceKey, string version = "2")
        {
            var input = new Dictionary<string, string>
            {
               { "version", version},
               { "appKey", appKey },
               { "deviceKey", deviceKey }
            };
            Utils.ValidateNull(input);

            var url = ResourceManager.GetResourceMessagingPutDevice(version: version, appKey: appKey, deviceKey: deviceKey);

            // Sends a PUT with an empty body; 400 throws BadRequestException, and codes other than
            // 200 and 204 give false.
            return await client.PutAsync(resource: url);
        }

        /// <summary>
        /// Paged form with no read filter: isRead is passed as null.
        /// </summary>
        public async Task<Inbox<object>> GetNotificationList(string appKey, string deviceKey, int max, string page, string version = "2")
        {
            return await GetNotificationList<object>(appKey, deviceKey, max, page, null, version);
        }

        public async Task<Inbox<object>> GetNotificationList(string appKey, string deviceKey, string version = "2")
        {
            // Resolves to the four-argument generic overload with isRead null, so ResourceManager
            // is called without max or page.
            return await GetNotificationList<object>(appKey, deviceKey, null, version);
        }

        /// <summary>
        /// max and page are not part of the null check and go to ResourceManager as given; the
        /// reply passes through FixConverter, so an entry like {"content":[]} in its notifications
        /// array reaches T with content null.
        /// </summary>
        public async Task<Inbox<T>> GetNotificationList<T>(string appKey, string deviceKey, int max, string page, bool? isRead, string version = "2") where T : new ()
        {
            var input = new Dictionary<string, string>
            {
               { "version", version},
               { "appKey", appKey },
               { "deviceKey", deviceKey }
            };
            Utils.ValidateNull(input);

            var url = ResourceManager.GetResourceMessagingGetNotificationList(version: version, appKey: appKey, deviceKey: deviceKey, max: max, page: page, isRead: isRead);

            return await client.GetCustomAsync<Inbox<T>>(resource: url);
        }

        /// <summary>
        /// Same flow as the paged overload, minus max and page, with the same FixConverter handling
        /// of empty content.
        /// </summary>
        public async Task<Inbox<T>> GetNotificationList<T>(string appKey, string deviceKey,  bool? isRead, string version = "2") where T : new()
        {
            var input = new Dictionary<string, string>
            {
               { "version", version},
               { "appKey", appKey },
               { "deviceKey", deviceKey }
            };
            Utils.ValidateNull(input);

            var url = ResourceManager.GetResourceMessagingGetNotificationList(version: version, appKey: appKey, deviceKey: deviceKey,isRead:isRead);

            return await client.GetCustomAsync<Inbox<T>>(resource: url);
        }

        /// <summary>
        /// Non-generic form that fixes T to object.
        /// </summary>
        public async Task<Notification<object>> GetNotificationDetails(string appKey, string deviceKey, string notificationKey, string version = "2")
        {
            return await GetNotificationDetails<object>(appKey, deviceKey, notificationKey, version);
        }

        /// <summary>
        /// The reply goes through FixConverter, which looks for a "notifications" array at the top
        /// level. A reply without one is read as it is.
        /// </summary>
        public async Task<Notification<T>> GetNotificationDetails<T>(string appKey, string deviceKey, string notificationKey, string version = "2") where T : new()
        {
            var input = new Dictionary<string, string>
            {
               { "version", version},
               { "appKey", appKey },
               { "deviceKey", deviceKey },
               { "notificationKey", notificationKey },
            };

            Utils.ValidateNull(input);

            var url = ResourceManager.GetResourceMessagingGetNotificationDetails(version: version, appKey: appKey, deviceKey: deviceKey, notificationKey: notificationKey);

            return await client.GetCustomAsync<Notification<T>>(resource: url);
        }

        public async Task<bool> ReadNotifications(string appKey, string deviceKey,string notificationKey, string version = "2")
        {
            var input = new Dictionary<string, string>
            {
                { "version", version},
                { "appKey", appKey },
                { "deviceKey", deviceKey },
                { "notificationKey", notificationKey }
            };
            Utils.ValidateNull(input);

            var url = ResourceManager.GetResourceMessagingPutNotifications(version: version, appKey: appKey, deviceKey: deviceKey, notificationKey: notificationKey);

            // PUT with an empty body: true on 200 or 204, BadRequestException on 400, false
            // otherwise.
            return await client.PutAsync(resource: url);
        }

        public async Task<bool> DeleteNotifications(string appKey, string deviceKey, List<string> notificationKeys, string version = "2")
        {
            var input = new Dictionary<string, string>
            {
                { "version", version},
                { "appKey", appKey },
                { "deviceKey", deviceKey }
            }; ;

            Utils.ValidateNull(input);

            // notificationKeys is not null-checked and goes straight to ResourceManager, which
            // folds all keys into the one URL.
            var url = ResourceManager.GetResourceMessagingDeleteNotifications(version: version, appKey: appKey, deviceKey: deviceKey, notificationKeys: notificationKeys);

            // One request covers the whole list, so the single bool speaks for all keys together:
            // false for any status other than 200 or 204.
            return await client.DeleteAsync(resource: url);
        }

        /// <summary>
        /// Single-key form; unlike the list overload the key is null-checked and a different
        /// ResourceManager builder is used.
        /// </summary>
        public async Task<bool> DeleteNotifications(string appKey, string deviceKey, string notificationKey, string version = "2")
        {
            var input = new Dictionary<string, string>
            {
                { "version", version},
                { "appKey", appKey },
                { "deviceKey", deviceKey },
                { "notificationKey", notificationKey }
            };

            Utils.ValidateNull(input);

            var url = ResourceManager.GetResourceMessagingDeleteNotification(version: version, appKey: appKey, deviceKey: deviceKey, notificationKey: notificationKey);

            return await client.DeleteAsync(resource: url);
        }
    }
}
