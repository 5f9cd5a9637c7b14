/*
 * Exposes the push server's device and notification operations as async methods on one shared
 * instance obtained through GetPushManager. Each operation, directly or through the overload it
 * forwards to, first passes its required string arguments, keyed by parameter name, to
 * Utils.ValidateNull. It then asks ResourceManager for the resource path and sends the request
 * through the single JsonClient this instance owns. Reads use GetAsync or GetCustomAsync, device
 * registration uses PostAsync, touch and read marking use PutAsync, and removals use DeleteAsync,
 * so results and errors follow those methods. Disposing the instance disposes that client, and the
 * next GetPushManager call then builds a new instance.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using GarroRia.Plugin.PushNotification.Data;

namespace GarroRia.Plugin.PushNotification
{
    public class PushManager : IPushManager, IDisposable
    {
        #region Dispose

        /// <summary>
        /// GetPushManager also reads this flag to decide whether the cached instance can be reused.
        /// </summary>
        private bool disposed;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The JsonClient is disposed only on an explicit Dispose; the finalizer path just
            // marks the instance as disposed.
            if (!disposed && disposing)
            {
                client.Dispose();
            }

            disposed = true;
        }

        ~PushManager()
        {
            Dispose(false);
        }

        #endregion Dispose

        #region Properties

        /// <summary>
        /// Created in the constructor and disposed together with this instance; every operation
        /// sends its request through it.
        /// </summary>
        private JsonClient client;

        /// <summary>
        /// Static cache shared by all callers of GetPushManager, including those reaching it
        /// through IPushManager.
        /// </summary>
        private static PushManager instance;

        /// <summary>
        /// The push server's address when the host sets one (from its configuration); otherwise
        /// the address of the environment. Read when the instance is created.
        /// </summary>
        public static Uri BaseAddress { get; set; }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Protected, so outside code gets instances through GetPushManager or a subclass. The
        /// JsonClient fixes its base address here, so setting BaseAddress later does not change
        /// this instance.
        /// </summary>
        protected PushManager(EnvironmentOfWork env)
        {
            client = new JsonClient(env);
        }

        #endregion Constructors

        #region IPushManager Members

        /// <summary>
        /// The explicit interface member forwards to the static factory, so callers that hold an
        /// IPushManager share the same cached instance.
        /// </summary>
        PushManager IPushManager.GetPushManager(EnvironmentOfWork env)
        {
            return GetPushManager(env);
        }

        #endregion IPushManager Members

        #region Methods

        /// <summary>
        /// Only the env of the call that built the instance takes effect; later calls return that
        /// instance whatever env they pass, unless it has been disposed.
        /// </summary>
        public static PushManager GetPushManager(EnvironmentOfWork env)
        {
            // Because the disposed flag is checked, a Dispose on the shared instance makes the
            // next call replace it rather than return an object whose HttpClient has been
            // released.
            return instance != null && !instance.disposed ? instance : (instance = new PushManager(env));
        }

        #endregion Methods

        #region HealthCheck
        /// <summary>
        /// Gets the health check.
        /// </summary>
        public async Task<Object> HealthCheck(String version = "3")
        {
            Utils.ValidateNull(new Dictionary<string, string>()
            {
                {"version", version }
            });

            var resource = ResourceManager.GetResourceMessagingGetStatusPushServer(version);
            return await client.GetAsync<Object>(resource);
        }
        #endregion

        #region GetDevice

        public async virtual Task<Device> GetDevice(string appKey, string deviceKey, String version = "3")
        {
            Utils.ValidateNull(new Dictionary<string, string>()
            {
                {"version", version},
                {"appKey",appKey },
                {"deviceKey", deviceKey }
            });

            // Error payloads from the server come back as exceptions thrown inside GetAsync rather
            // than as a Device.
            var resource = ResourceManager.GetResourceMessagingGetDevice(version, appKey, deviceKey, null, null);
            return await client.GetAsync<Device>(resource);
        }

        #endregion

        #region GetDeviceList

        public async Task<DeviceList> GetDeviceList(String appKey, String deviceAlias, String version = "3")
        {
            Utils.ValidateNull(new Dictionary<string, string>()
            {
                {"version", version},
                {"appKey", appKey },
                {"deviceAlias", deviceAlias }
            });

            var resource = ResourceManager.GetResourceMessagingGetDeviceList(version, appKey, deviceAlias);
            return await client.GetAsync<DeviceList>(resource);
        }

        #endregion

        #region UpdateDevice

        /// <summary>
        /// device is not in the null check, so a null device fails at the OS test below. Only
        /// appKey and version are validated.
        /// </summary>
        public async Task<DeviceKeyResult> UpdateDevice(string appKey, Device device, String version = "3")
        {
            Utils.ValidateNull(new Dictionary<string, string>()
            {
                {"version", version },
                {"appKey", appKey}
            });

            // iOS tokens are rewritten with Utils.FixIosToken before posting. The caller's Device
            // object is changed in place.
            if (device.OS == OsType.iOS) device.Token = Utils.FixIosToken(device.Token);

            var resource = ResourceManager.GetResourceMessagingPostDevice(version, appKey);
            // PostAsync leaves null Device properties out of the request body.
            return await client.PostAsync<DeviceKeyResult>(resource, device);
        }

        #endregion

        #region DeleteDevice

        public async Task<bool> DeleteDevice(string appKey, string deviceKey, String version = "3")
        {
            Utils.ValidateNull(new Dictionary<string, string>()
            {
                {"version", version },
                {"appKey", appKey },
                {"deviceKey", deviceKey }
            });

            var resource = ResourceManager.GetResourceMessagingDeleteDevice(version, appKey, deviceKey, null, null);
            // true only for 200 or 204; any other status returns false rather than throwing.
            return await client.DeleteAsync(resource);
        }

        #endregion

        #region TouchDevice

        public async Task<bool> TouchDevice(string appKey, string deviceKey, String version = "3")
        {
            Utils.ValidateNull(new Dictionary<string, string>()
            {
                {"version", version },
                {"appKey", appKey },
                {"deviceKey", deviceKey }
            });

            var resource = ResourceManager.GetResourceMessagingPutDevice(version, appKey, deviceKey, null, null);
            // An empty JSON PUT: 200 or 204 gives true, 400 throws BadRequestException, and any
            // other status gives false.
            return await client.PutAsync(resource);
        }

        #endregion

        #region GetNotificationList

        /// <summary>
        /// Forwards with null for isRead, to the generic overload that also sends null for max and
        /// page; payloads are typed as object.
        /// </summary>
        public async Task<Inbox<object>> GetNotificationList(String appKey, String deviceKey, String version = "3")
        {
            return await GetNotificationList<object>(appKey, deviceKey, null, version);
        }

        /// <summary>
        /// Forwards with isRead set to null; page is not part of the null check and is passed on as
        /// given.
        /// </summary>
        public async Task<Inbox<object>> GetNotificationList(String appKey, String deviceKey, Int32 max, String page, String version = "3")
        {
            return await GetNotificationList<object>(appKey, deviceKey, max, page, null, version);
        }

        public async Task<Inbox<T>> GetNotificationList<T>(String appKey, String deviceKey, Int32 max, String page, Boolean? isRead, String version = "3") where T : new()
        {
            Utils.ValidateNull(new Dictionary<string, string>()
            {
                {"version", version},
                {"appKey", appKey},
                {"deviceKey", deviceKey }
            });

            var resource = ResourceManager.GetResourceMessagingGetNotificationList(version, appKey, deviceKey, max, page, isRead, null, null);
            // GetCustomAsync applies FixConverter<Inbox<T>>, and an inbox body whose datatype is
            // "error" or "response" is thrown as an exception.
            return await client.GetCustomAsync<Inbox<T>>(resource);
        }

        public async Task<Inbox<T>> GetNotificationList<T>(String appKey, String deviceKey, Boolean? isRead, String version = "3") where T : new()
        {
            Utils.ValidateNull(new Dictionary<string, string>() {
                {"version", version },
                {"appKey", appKey },
                {"deviceKey", deviceKey }
            });

            // Passes null for both max and page, so only isRead narrows the request built by
            // ResourceManager.
            var resource = ResourceManager.GetResourceMessagingGetNotificationList(version, appKey, deviceKey,
                null, null, isRead, null, null);
            return await client.GetCustomAsync<Inbox<T>>(resource);
        }

        #endregion

        #region GetNotificationDetails

        public async Task<Notification<object>> GetNotificationDetails(String appKey, String deviceKey, String notificationKey, String version = "3")
        {
            // The version (default "3") is passed on explicitly, so the generic overload's default
            // of "2" applies only when the generic method is called without a version.
            return await GetNotificationDetails<object>(appKey, deviceKey, notificationKey, version);
        }

        public async Task<Notification<T>> GetNotificationDetails<T>(String appKey, String deviceKey, String notificationKey, String version = "2") where T : new()
        {
            Utils.ValidateNull(new Dictionary<string, string>()
            {
                {"version", version},
                {"appKey", appKey},
                {"deviceKey", deviceKey},
                {"notificationKey", notificationKey}
            });

            var resource = ResourceManager.GetResourceMessagingGetNotificationDetails(version, appKey, deviceKey, notificationKey, null, null);
            return await client.GetCustomAsync<Notification<T>>(resource);
        }

        #endregion

        #region ReadNotifications

        public async Task<bool> ReadNotifications(string appKey, string deviceKey, string notificationKey, string version = "3")
        {
            Utils.ValidateNull(new Dictionary<string, string>()
            {
                {"version", version},
                {"appKey", appKey},
                {"deviceKey", deviceKey},
                {"notificationKey", notificationKey}
            });

            // A PUT with an empty body; it shares PutAsync's mapping: 200/204 true, 400
            // BadRequestException, anything else false.
            var resource = ResourceManager.GetResourceMessagingPutNotifications(version, appKey, deviceKey, notificationKey, null, null);
            return await client.PutAsync(resource);
        }

        #endregion

        #region DeleteNotifications

        public async Task<bool> DeleteNotifications(string appKey, string deviceKey, string notificationKey, String version = "3")
        {
            Utils.ValidateNull(new Dictionary<string, string>()
            {
                {"version", version },
                {"appKey", appKey },
                {"deviceKey", deviceKey },
                {"notificationKey", notificationKey }
            });

            var resource = ResourceManager.GetResourceMessagingDeleteNotifications(version, appKey, deviceKey, notificationKey, null, null);
            // Deletes one notification; the result is true only for 200 or 204.
            return await client.DeleteAsync(resource);
        }

        public async Task<bool> DeleteNotifications(string appKey, string deviceKey, List<String> notificationKeys, String version = "3")
        {
            // The notificationKeys list is not part of the null check and goes to ResourceManager
            // as given; the result follows DeleteAsync's 200/204 rule.
            Utils.ValidateNull(new Dictionary<string, string>()
            {
                { "version", version },
                {"appKey", appKey },
                {"deviceKey", deviceKey }
            });

            var resource = ResourceManager.GetResourceMessagingDeleteNotifications(version, appKey, deviceKey, notificationKeys, null, null);
            return await client.DeleteAsync(resource);
        }

        #endregion
    }
}
