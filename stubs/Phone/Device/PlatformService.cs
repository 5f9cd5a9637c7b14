// Stand-in for the Android head's Services/PlatformService.cs: what the phone tells about itself (app version, model,
// folders, orientation) and does for the app. The phone has no other apps: a mail, call, share, store, map or
// file-opening request becomes a notice for the next `show`. Every permission is granted. The push listener's part
// (011's CrossPushNotificationListener): registering registers the phone for the signed-in user with the push service
// (016's IPushManager.UpdateDevice) and keeps the key it gets under REGISTER_DEVICE; unregistering deletes it there.
using System;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service.Model;
using GarroRia.Plugin.PushNotification;
using GarroRia.Plugin.PushNotification.Data;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace Solrivik.Phone.Droid
{
    public class PlatformService : IPlatformService
    {
        /// <summary>
        /// Only kept here and handed back by GetScreenBrightness; the screen itself does not
        /// change. The -1 it gives before any SetScreenBrightness call is Android's value for a
        /// window that follows the system brightness.
        /// </summary>
        float screenBrightness = -1;

        static Phone Phone => Phone.Current;

        public string AppVersion => Phone.AppVersion;

        public string AppVersionBuild => Phone.AppVersionBuild;

        public int AndroidSDKVersion => Phone.AndroidSdk;

        public string GetDeviceModel() => Phone.Model;

        public string GetDeviceManufacturer() => Phone.Manufacturer;

        public string GetOSVersion() => Phone.OSVersion;

        public string GetCachePath() => Folder("cache");

        public string GetVideoCachePath() => GetCachePath();

        // Android's ANDROID_ID: made once per phone (data folder) and kept.
        public string GetDeviceUid()
        {
            var file = Path.Combine(Folder(""), "android_id");
            if (!File.Exists(file))
            {
                // The first 16 characters of a GUID in "N" format are 16 lowercase hex digits.
                // That is the same shape as Android's ANDROID_ID, a 64-bit number written in hex.
                // The file is only written when missing, so later calls give the same value.
                File.WriteAllText(file, Guid.NewGuid().ToString("N").Substring(0, 16));
            }
            return File.ReadAllText(file).Trim();
        }

        public DeviceOrientation GetOrientation() => Phone.Orientation;

        public string GetLocalPath(string relativePath) => Path.Combine("file:///android_asset/", relativePath);

        public string GetResourcesBasePath() => "file:///android_res/drawable/";

        public string GetDownloadPath(string filename) => Path.Combine(Folder("Download"), filename);

        public string GetWebContentResources(string webContentFolder) => Path.Combine("file:///android_asset/", webContentFolder + "/");

        public void SendEmail(string email) => Phone.Notice("mail to " + email);

        public void SendEmail(string subject, string body) => Phone.Notice($"mail \"{subject}\": {body}");

        public void SendEmail(string[] email, string subject, string body) => Phone.Notice($"mail to {string.Join(", ", email ?? new string[0])} \"{subject}\": {body}");

        public void MakeCall(string phone) => Phone.Notice("call " + phone);

        public Task<bool> CheckLocationPermissions() => Task.FromResult(true);

        public Task<bool> LocationPermissionsIsGrantedAsync() => Task.FromResult(true);

        public bool NotificationPermissionsIsGranted() => true;

        public void RegisterForRemoteNotifications()
        {
            _ = RegisterDeviceAsync();
        }

        public void UnRegisterForRemoteNotifications()
        {
            var registered = PreferencesServiceFacade.GetKey<RegisterDevice>(PreferencesServiceFacade.Enviroment, PreferencesKeys.REGISTER_DEVICE);
            PreferencesServiceFacade.Enviroment.RemoveKey(PreferencesKeys.REGISTER_DEVICE);
            if (registered != null)
            {
                _ = PushManager().DeleteDevice(Notification("appKey"), registered.DeviceKey, Notification("version"));
            }
        }

        async Task RegisterDeviceAsync()
        {
            var registered = PreferencesServiceFacade.GetKey<RegisterDevice>(PreferencesServiceFacade.Enviroment, PreferencesKeys.REGISTER_DEVICE);
            var device = new GarroRia.Plugin.PushNotification.Data.Device
            {
                Key = registered?.DeviceKey,
                Alias = CredentialsService.Username,
                Token = GetDeviceUid(),
                Brand = GetDeviceManufacturer(),
                Model = GetDeviceModel(),
                OS = OsType.android,
                OSVersion = GetOSVersion(),
                Language = Phone.Locale
            };
            var result = await PushManager().UpdateDevice(Notification("appKey"), device, Notification("version"));
            PreferencesServiceFacade.SetKey(PreferencesServiceFacade.Enviroment, PreferencesKeys.REGISTER_DEVICE, new RegisterDevice(true, result.DeviceKey));
        }

        static string Notification(string key) => ConfigurationFacade.Configuration.Notification[key].ToString();

        static IPushManager PushManager()
        {
            GarroRia.Plugin.PushNotification.PushManager.BaseAddress = new Uri(ConfigurationFacade.Configuration.Push[ConfigurationKeys.PUSH_MESSAGING_URL].ToString());
            return GarroRia.Plugin.PushNotification.PushManager.GetPushManager(EnvironmentOfWork.Production);
        }

        public void UpdateBadgeNumberNotifications(int unReadNotifications)
        {
        }

        public Task<bool> CheckReadExternalStoragePermissions() => Task.FromResult(true);

        public Task<bool> CheckCameraPermission() => Task.FromResult(true);

        public Task<bool> CheckWriteExternalStoragePermissions() => Task.FromResult(true);

        public Task<bool> CheckRecordAudioPermissions() => Task.FromResult(true);

        public byte[] ResizeImage(byte[] imageData, float width, float height) => Bitmaps.Resize(imageData, width, height);

        public Task OpenFileAsync(string filePath)
        {
            Phone.Notice("open file " + filePath);
            return Task.CompletedTask;
        }

        public Task SaveFile(string filePath)
        {
            var target = GetDownloadPath(Path.GetFileName(filePath));
            File.Copy(filePath, target, true);
            Phone.Notice("saved " + target);
            return Task.CompletedTask;
        }

        public void CloseApp() => Phone.Notice("the app quit");

        // A web address opens in the browser; the phone has no other apps, so for another scheme Android finds none
        // and the app's store page of that scheme (general.AppSchemes) opens instead.
        public void SendToApp(string uri)
        {
            if (uri != null && (uri.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || uri.StartsWith("https://", StringComparison.OrdinalIgnoreCase)))
            {
                Phone.Notice("opened: " + uri);
                return;
            }
            var schemes = JsonConvert.DeserializeObject<List<AppsSchemes>>(ConfigurationFacade.Configuration.General["AppSchemes"].ToString());
            foreach (var scheme in schemes.Where(s => uri != null && uri.Contains(s.Scheme)))
            {
                Phone.Notice("opened: " + scheme.StoreAndroid);
            }
        }

        public void SendToWhatsapp(string text) => Phone.Notice("whatsapp: " + text);

        public void SendToWhatsapp(string text, string phone) => Phone.Notice($"whatsapp to {phone}: {text}");

        public void OpenMarket(string appIdentifier) => Phone.Notice("opened: market://details?id=" + appIdentifier);

        public void OpenMap(string geolocation, string query) => Phone.Notice($"opened: geo:{geolocation}?q={query}");

        public void SendSms(string number, string body) => Phone.Notice($"sms to {number}: {body}");

        public byte[] GetByteArrayFromFilePath(string filePath) => File.ReadAllBytes(filePath);

        public void SetAnimationsEnabled(bool enabled)
        {
        }

        public void OpenTurnByTurnNavigation(string latitude, string longitude) => Phone.Notice($"opened: google.navigation:q={latitude},{longitude}");

        // The phone has no other apps.
        public bool CheckIfAppIsInstalled(string uriSchemeForIos, string packageNameForAndroid) => false;

        public bool ShareWithLinkedinApp(string shareText) => false;

        public Task ShareText(string title, string text)
        {
            Phone.Notice($"share \"{title}\": {text}");
            return Task.CompletedTask;
        }

        public Task ShareFile(string filePath)
        {
            Phone.Notice("share file " + filePath);
            return Task.CompletedTask;
        }

        public float GetScreenBrightness() => screenBrightness;

        public void SetScreenBrightness(float brightness) => screenBrightness = brightness;

        public bool HasDeviceSecurity() => false;

        public void HideStatusBar() => Phone.StatusBarVisible = false;

        public void ShowStatusBar() => Phone.StatusBarVisible = true;

        // As Android's default for the locale: 12-hour when the locale's short time shows an hour of 1..12.
        public bool IsDeviceIn12HFormat()
        {
            var locale = string.IsNullOrEmpty(Phone.Locale) ? CultureInfo.InvariantCulture : new CultureInfo(Phone.Locale);
            // This follows the locale's pattern alone. Android's DateFormat.is24HourFormat also
            // honours the user's own 12/24-hour setting. The check is case-sensitive: a pattern
            // such as "h:mm tt" gives true, while "HH:mm" has only uppercase H and gives false. An
            // empty locale falls back to the invariant culture, whose "HH:mm" gives false.
            return locale.DateTimeFormat.ShortTimePattern.Contains("h");
        }

        static string Folder(string name)
        {
            var folder = Path.Combine(Phone.DataFolderNow, name);
            Directory.CreateDirectory(folder);
            return folder;
        }
    }
}
