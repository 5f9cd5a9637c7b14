/*
 * Exposes platform features as static methods: version and device info, file paths, permissions,
 * notifications, sharing, maps, calls, messages and screen control. Each method fetches the
 * registered IPlatformService through DependencyService and forwards its arguments unchanged. The
 * class keeps no state and caches nothing, so the lookup runs on every call and an implementation
 * must be registered before first use. Methods that return Task hand back the implementation's
 * task without awaiting it, so completion and any fault reach the caller's await.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Services
{
	public static class PlatformService
	{
		public static String AppVersion
		{
			get { return DependencyService.Get<IPlatformService>().AppVersion; }
		}

        public static String AppVersionBuild
		{
			get { return DependencyService.Get<IPlatformService>().AppVersionBuild; }
		}

		public static int AndroidSDKVersion
		{
			get { return DependencyService.Get<IPlatformService>().AndroidSDKVersion; }
		}

		/// <summary>
		/// The identifier comes entirely from the implementation; nothing here stores or formats
		/// it.
		/// </summary>
		public static String GetDeviceUid()
		{
			return DependencyService.Get<IPlatformService>().GetDeviceUid();
		}

		public static DeviceOrientation GetOrientation()
		{
			return DependencyService.Get<IPlatformService>().GetOrientation();
		}

		public static String GetLocalPath(String relativePath)
		{
			// relativePath is passed unchanged; this layer does not join, check or normalize it.
			return DependencyService.Get<IPlatformService>().GetLocalPath(relativePath);
		}

		public static String GetResourcesBasePath()
		{
			return DependencyService.Get<IPlatformService>().GetResourcesBasePath();
		}

		public static String GetCachePath()
		{
			return DependencyService.Get<IPlatformService>().GetCachePath();
		}

		public static String GetVideoCachePath()
		{
			return DependencyService.Get<IPlatformService>().GetVideoCachePath();
		}

        public static String GetDownloadPath(string filename)
        {
            // filename is forwarded as given; building the full download path is left to the
            // implementation.
            return DependencyService.Get<IPlatformService>().GetDownloadPath(filename);
        }

		public static String GetWebContentResources(string webContentFolder)
		{
			return DependencyService.Get<IPlatformService>().GetWebContentResources(webContentFolder);
		}

		/// <summary>
		/// The three SendEmail overloads map one to one onto the implementation's overloads: a
		/// single address, then subject and body with no address, then several addresses with
		/// subject and body.
		/// </summary>
		public static void SendEmail(string email)
		{
			DependencyService.Get<IPlatformService>().SendEmail(email);
		}

        public static void SendEmail(string subject, string body)
		{
            DependencyService.Get<IPlatformService>().SendEmail(subject, body);
		}

		/// <summary>
		/// Gets the device model.
		/// </summary>
		/// <returns>The device model.</returns>
		public static string GetDeviceModel()
        {
            return DependencyService.Get<IPlatformService>().GetDeviceModel();
		}

        /// <summary>
        /// Gets the device manufacturer.
        /// </summary>
        /// <returns>The device manufacturer.</returns>
        public static string GetDeviceManufacturer()
        {
            return DependencyService.Get<IPlatformService>().GetDeviceManufacturer();
        }

		/// <summary>
		/// Gets the OSV ersion.
		/// </summary>
		/// <returns>The os version.</returns>
		public static string GetOSVersion()
		{
			return DependencyService.Get<IPlatformService>().GetOSVersion();
		}

        public static void SendEmail(string[] email, string subject, string body)
        {
            DependencyService.Get<IPlatformService>().SendEmail(email, subject, body);
        }

        /// <summary>
        /// CheckLocationPermissions and LocationPermissionsIsGrantedAsync are separate
        /// implementation calls; this class does not combine or relate their results.
        /// </summary>
        public static Task<bool> CheckLocationPermissions()
        {
            return DependencyService.Get<IPlatformService>().CheckLocationPermissions();
        }

        public static Task<bool> LocationPermissionsIsGrantedAsync()
        {
            return DependencyService.Get<IPlatformService>().LocationPermissionsIsGrantedAsync();
        }

        /// <summary>
        /// Synchronous, unlike the location and storage permission checks, which return
        /// Task&lt;bool&gt;.
        /// </summary>
        public static bool NotificationPermissionsIsGranted()
        {
            return DependencyService.Get<IPlatformService>().NotificationPermissionsIsGranted();
        }

        public static void MakeCall(string phone)
        {
            DependencyService.Get<IPlatformService>().MakeCall(phone);
        }

        public static void RegisterForRemoteNotifications()
        {
            DependencyService.Get<IPlatformService>().RegisterForRemoteNotifications();
        }

		public static void UnRegisterForRemoteNotifications()
		{
			DependencyService.Get<IPlatformService>().UnRegisterForRemoteNotifications();
		}

        /// <summary>
        /// The count reaches the implementation unchecked, including zero or a negative number.
        /// </summary>
        public static void UpdateBadgeNumberNotifications(int unReadNotifications)
        {
            DependencyService.Get<IPlatformService>().UpdateBadgeNumberNotifications(unReadNotifications);
        }

        /// <summary>
        /// Read and write external storage permissions are asked for separately; this class never
        /// infers one from the other.
        /// </summary>
        public static Task<bool> CheckReadExternalStoragePermissions()
		{
			return DependencyService.Get<IPlatformService>().CheckReadExternalStoragePermissions();
		}

		public static Task<bool> CheckWriteExternalStoragePermissions()
		{
            return DependencyService.Get<IPlatformService>().CheckWriteExternalStoragePermissions();
		}

		public static byte[] ResizeImage(byte[] imageData, float width, float height)
		{
            // Width and height are forwarded as given, and whatever the implementation returns,
            // null included, goes back to the caller.
            return DependencyService.Get<IPlatformService>().ResizeImage(imageData, width, height);
		}

		public static Task OpenFileAsync(string filePath)
		{
			return DependencyService.Get<IPlatformService>().OpenFileAsync(filePath);
		}


		/// <summary>
		/// Save the native file in specific location, the location could depends on the platform
		/// </summary>
		/// <param name="filePath">File path of the file</param>
        public static Task SaveFile(string filePath)
		{
			return DependencyService.Get<IPlatformService>().SaveFile(filePath);
		}

		public static void CloseApp()
		{
			DependencyService.Get<IPlatformService>().CloseApp();
		}

		public static void SendToWhatsapp(string text)
		{
			DependencyService.Get<IPlatformService>().SendToWhatsapp(text);
		}

		public static void SendToWhatsappNumber(string text, string phone)
		{
			// Forwards to the implementation's two-argument SendToWhatsapp overload, even though
			// this method's name differs from it.
			DependencyService.Get<IPlatformService>().SendToWhatsapp(text, phone);
		}

		public static void OpenMarket(string appIdentifier)
		{
			DependencyService.Get<IPlatformService>().OpenMarket(appIdentifier);
		}

		public static void SendToApp(string uri)
		{
			DependencyService.Get<IPlatformService>().SendToApp(uri);
		}

		public static void OpenMap(string geolocation, string query)
		{
			DependencyService.Get<IPlatformService>().OpenMap(geolocation, query);
		}

		public static void SendSms(string number, string body)
		{
			DependencyService.Get<IPlatformService>().SendSms(number, body);
		}

		public static Task<bool> CheckCameraPermission()
        {
			return DependencyService.Get<IPlatformService>().CheckCameraPermission();
		}

		public static Task<bool> CheckRecordAudioPermissions()
		{
			return DependencyService.Get<IPlatformService>().CheckRecordAudioPermissions();
		}

		public static byte[] GetByteArrayFromFilePath(string filePath)
		{
			return DependencyService.Get<IPlatformService>().GetByteArrayFromFilePath(filePath);
		}

		public static void SetAnimationsEnabled(bool enabled)
        {
            DependencyService.Get<IPlatformService>().SetAnimationsEnabled(enabled);
        }

		public static void OpenTurnByTurnNavigation(string latitude, string longitude)
        {
			// Coordinates stay strings here; latitude and longitude are not parsed or
			// range-checked in this class.
			DependencyService.Get<IPlatformService>().OpenTurnByTurnNavigation(latitude, longitude);
        }

        public static bool CheckIfAppIsInstalled(string uriSchemeForIos, string packageNameForAndroid)
        {
			// The iOS URI scheme and the Android package name are both passed on every platform,
			// and the implementation receives both.
			return DependencyService.Get<IPlatformService>().CheckIfAppIsInstalled(uriSchemeForIos, packageNameForAndroid);
        }

		public static bool ShareWithLinkedinApp(string shareText)
        {
			return DependencyService.Get<IPlatformService>().ShareWithLinkedinApp(shareText);
        }

        public static Task ShareText(string title, string text)
        {
            return DependencyService.Get<IPlatformService>().ShareText(title, text);
        }

        public static Task ShareFile(string downloadedFile)
        {
            return DependencyService.Get<IPlatformService>().ShareFile(downloadedFile);
        }

        public static float GetScreenBrightness()
		{
			return DependencyService.Get<IPlatformService>().GetScreenBrightness();
		}

		public static void SetScreenBrightness(float brightness)
		{
			// brightness is not clamped here; the accepted range is whatever the implementation
			// accepts.
			DependencyService.Get<IPlatformService>().SetScreenBrightness(brightness);
		}

        public static bool HasDeviceSecurity()
        {
            return DependencyService.Get<IPlatformService>().HasDeviceSecurity();
        }

        public static void HideStatusBar()
        {
            // HideStatusBar and ShowStatusBar are independent calls with no state kept here, so
            // this class cannot report whether the bar is currently hidden.
            DependencyService.Get<IPlatformService>().HideStatusBar();
        }

        public static void ShowStatusBar()
        {
            DependencyService.Get<IPlatformService>().ShowStatusBar();
        }

        public static bool IsDeviceIn12HFormat()
        {
            return DependencyService.Get<IPlatformService>().IsDeviceIn12HFormat();
        }
    }
}
