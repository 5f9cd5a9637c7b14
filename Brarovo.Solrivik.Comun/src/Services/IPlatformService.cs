/*
 * Declares the device and operating-system services behind one interface. These cover version and
 * device identity, filesystem and cache paths, and permission checks. They also cover notification
 * registration and the badge count, and launching email, calls, SMS, maps, sharing and other apps.
 * The rest handle image resizing, opening and saving files, screen brightness, the status bar and
 * the 12-hour clock setting. Every permission check returns Task<bool> except
 * NotificationPermissionsIsGranted, which answers synchronously.
 */
using System.Threading.Tasks;

namespace Brarovo.Solrivik.Comun.Services
{
    public interface IPlatformService
    {
        string AppVersion { get; }
        string AppVersionBuild { get; }
        int AndroidSDKVersion { get; }
        string GetDeviceModel();
        string GetDeviceManufacturer();
        string GetOSVersion();
        string GetCachePath();

        string GetVideoCachePath();
        string GetDeviceUid();
        DeviceOrientation GetOrientation();
        string GetLocalPath(string relativePath);
        string GetResourcesBasePath();
        string GetDownloadPath(string filename);
        string GetWebContentResources(string webContentFolder);
        void SendEmail(string email);
        /// <summary>
        /// Of the three SendEmail overloads, this one takes a subject and body with no recipient,
        /// while the next takes an array of recipients.
        /// </summary>
        void SendEmail(string subject, string body);
        void SendEmail(string[] email, string subject, string body);
        void MakeCall(string phone);
        Task<bool> CheckLocationPermissions();
        Task<bool> LocationPermissionsIsGrantedAsync();
        bool NotificationPermissionsIsGranted();
        void RegisterForRemoteNotifications();
        void UnRegisterForRemoteNotifications();

        void UpdateBadgeNumberNotifications(int unReadNotifications);
        Task<bool> CheckReadExternalStoragePermissions();

        Task<bool> CheckCameraPermission();
        Task<bool> CheckWriteExternalStoragePermissions();

        Task<bool> CheckRecordAudioPermissions();

        /// <summary>
        /// Target width and height are floats, and input and result are plain byte arrays, so
        /// callers pass encoded image bytes rather than a platform image type.
        /// </summary>
        byte[] ResizeImage(byte[] imageData, float width, float height);

        Task OpenFileAsync(string filePath);
        Task SaveFile(string filePath);

        void CloseApp();
        
        void SendToWhatsapp(string text);
        void SendToWhatsapp(string text, string phone);
        void OpenMarket(string appIdentifier);

        /// <summary>
        /// Opens the uri in the app that handles it.
        /// </summary>
        void SendToApp(string uri);
        void OpenMap(string geolocation, string query);
        void SendSms(string number, string body);
        byte[] GetByteArrayFromFilePath(string filePath);
        void SetAnimationsEnabled(bool enabled);
        void OpenTurnByTurnNavigation(string latitude, string longitude);
        /// <summary>
        /// Callers pass both the iOS URI scheme and the Android package name in one call, so the
        /// same call site serves either platform.
        /// </summary>
        bool CheckIfAppIsInstalled(string uriSchemeForIos, string packageNameForAndroid);

        bool ShareWithLinkedinApp(string shareText);
        Task ShareText(string title, string text);
        Task ShareFile(string filePath);
        
        float GetScreenBrightness();
        void SetScreenBrightness(float brightness);
        bool HasDeviceSecurity();
        void HideStatusBar();
        void ShowStatusBar();

        bool IsDeviceIn12HFormat();
    }
}
