/*
 * Implements the shared platform service for Android: device and version info, asset and storage
 * paths, permission checks, image resizing, file copy, move, save and share, and external apps
 * started through intents. The static constructor resolves the TelephonyManager and
 * ContentResolver once from the current activity or Forms context, and the instance constructor
 * reads version data from the application context. Most intent launchers use
 * CrossCurrentActivity.Current.Activity and swallow failures, but MakeCall,
 * OpenTurnByTurnNavigation and ShareText let exceptions escape. HideStatusBar and ShowStatusBar
 * share originalUiVisibility, so a hide must come before its matching show.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Telephony;
using Android.Text.Format;
using Android.Util;
using ANativeActionBar = Android.App.ActionBar;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using AndroidX.Core.App;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Droid.Helpers;
using Brarovo.Solrivik.Droid.Utils;
using Brarovo.Solrivik.Helpers;
using Brarovo.Solrivik.Utils;
using Java.Interop;
using Java.Nio.Channels;
using Newtonsoft.Json;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Application = Android.App.Application;
using MimeType = Brarovo.Solrivik.Comun.Utils.MimeType;
using Path = System.IO.Path;

namespace Brarovo.Solrivik.Droid.Services
{
    public class PlatformService : IPlatformService
    {
        /// <summary>
        /// Set once by the static constructor and shared by every instance.
        /// </summary>
        private static readonly Android.Telephony.TelephonyManager sTelephonyManager;
        private static readonly Android.Content.ContentResolver sContentResolver;

        public Context AppContext;
        /// <summary>
        /// Holds the decor view flags saved by HideStatusBar; it stays 0 until the first hide.
        /// </summary>
        private int originalUiVisibility;

        /// <summary>
        /// Runs before the type is first used, so a current activity or Forms context must exist by
        /// then. If it throws, the type stays unusable and later uses raise
        /// TypeInitializationException.
        /// </summary>
        static PlatformService()
        {
            var context =
                CrossCurrentActivity.Current.Activity ?? (Context)Xamarin.Forms.Forms.Context;
            sTelephonyManager = (Android.Telephony.TelephonyManager)context.GetSystemService(Context.TelephonyService);
            sContentResolver = context.ContentResolver;
        }

        public PlatformService()
        {
            // Falls back to the Forms context when Application.Context is null.
            AppContext = Application.Context ?? (Context)Xamarin.Forms.Forms.Context;
            // VersionName is the display string and VersionCode the integer build number; each
            // line queries the package manager on its own.
            AppVersion = AppContext.PackageManager.GetPackageInfo(AppContext.PackageName, 0).VersionName;
            AppVersionBuild = AppContext.PackageManager.GetPackageInfo(AppContext.PackageName, 0).VersionCode.ToString();
        }

        private string GetUUID()
        {
            var imei = string.Empty;
            var simerial = string.Empty;

            if (sTelephonyManager != null)
            {
                if (!string.IsNullOrEmpty(sTelephonyManager.DeviceId))
                {
                    imei = sTelephonyManager.DeviceId;
                }

                if (!string.IsNullOrEmpty(sTelephonyManager.SimSerialNumber))
                {
                    simerial = sTelephonyManager.SimSerialNumber;
                }
            }

            var androidId = Settings.Secure.GetString(sContentResolver, Android.Provider.Settings.Secure.AndroidId);
            // Packs three hashes into 128 bits: the ANDROID_ID hash fills the high long, and the
            // IMEI hash, shifted up 32, is ORed with the SIM serial hash. The uint cast stops sign
            // extension. With an IMEI hash of 1 and a SIM hash of -1 the low long is
            // 0x00000001FFFFFFFF; without the cast, -1 would set all 64 bits and erase the IMEI
            // part.
            var deviceUuid = new Java.Util.UUID(androidId.GetHashCode(), ((long)imei.GetHashCode() << 32) | (uint)simerial.GetHashCode());

            return deviceUuid.ToString();
        }

        private string GetDefaultUUID()
        {
            // The value depends on the local clock ticks, so each call returns a different id.
            return "anonymous_device_" + DateTime.Now.Ticks;
        }

        public string AppVersion { get; private set; }

        public string AppVersionBuild { get; private set; }

        public string GetDeviceUid()
        {
            // Returns ANDROID_ID as is, read through the instance context rather than the static
            // resolver.
            return Settings.Secure.GetString(AppContext.ContentResolver, Android.Provider.Settings.Secure.AndroidId);
        }

        /// <summary>
        /// The SdkInt enum cast to its API level number, for example 24 on Android 7.0.
        /// </summary>
        public int AndroidSDKVersion => (int)Android.OS.Build.VERSION.SdkInt;

        public string GetDeviceModel()
        {
            return Android.OS.Build.Model;
        }

        public string GetDeviceManufacturer()
        {
            return Android.OS.Build.Manufacturer;
        }

        public string GetOSVersion()
        {
            return Android.OS.Build.VERSION.Release;
        }

        public DeviceOrientation GetOrientation()
        {

            // Rotation is measured from the display's natural orientation, not from the screen's
            // shape.
            var androidOrientation = Application.Context.GetSystemService(Context.WindowService).JavaCast<IWindowManager>()
                         .DefaultDisplay.Rotation;
            // Counting Rotation0 and Rotation180 as portrait assumes a portrait-natural device
            // such as a phone.
            var isPortrait = (androidOrientation == SurfaceOrientation.Rotation0
                                     || androidOrientation == SurfaceOrientation.Rotation180);
            // TV and desktop idioms are treated as landscape-natural, so the result flips; a TV at
            // Rotation0 reports Landscape.
            if (Device.Idiom == TargetIdiom.TV || Device.Idiom == TargetIdiom.Desktop)
            {
                isPortrait = !isPortrait;
            }
            return isPortrait ? DeviceOrientation.Portrait : DeviceOrientation.Landscape;
        }

        public string GetLocalPath(string relativePath)
        {
            return Path.Combine("file:///android_asset/", relativePath);
        }

        public string GetResourcesBasePath()
        {
            return "file:///android_res/drawable/";
        }

        public string GetWebContentResources(string webContentFolder)
        {
            // The trailing "/" makes the result a folder URL that relative resource paths can be
            // appended to.
            return Path.Combine("file:///android_asset/", webContentFolder + "/");
        }

        public string GetCachePath()
        {
            // Needs a current activity; the folder is the app-specific external cache.
            return CrossCurrentActivity.Current.Activity.ExternalCacheDir.Path;
        }
        public string GetVideoCachePath()
        {
            return GetCachePath();
        }

        public string GetDownloadPath(string filename)
        {
            // Points into the public Downloads folder on primary external storage.
            var externalStorageDir = Path.Combine(Android.OS.Environment.ExternalStorageDirectory.Path, Android.OS.Environment.DirectoryDownloads);
            return Path.Combine(externalStorageDir, filename);
        }

        public void SendEmail(string email)
        {
            var activity = CrossCurrentActivity.Current.Activity;
            if (activity != null)
            {
                var email_intent = new Intent(Intent.ActionSendto);
                // ACTION_SENDTO with a bare "mailto:" limits the handlers to email apps, and
                // ExtraEmail must be a string array even for one address.
                email_intent.SetData(Android.Net.Uri.Parse("mailto:"));
                email_intent.PutExtra(Intent.ExtraEmail, new string[] { email });
                try
                {
                    // When no email app is installed, the start throws and the empty catch drops
                    // it.
                    activity.StartActivity(email_intent);
                }
                catch
                {

                }
            }
        }

        public void MakeCall(string phone)
        {
            // ACTION_VIEW on a tel: URI opens the dialer with the number filled in but does not
            // place the call. The phone string is inserted unchanged, and nothing catches a
            // failure.
            var uri = Android.Net.Uri.Parse(string.Format("tel:{0}", phone));
            var intent = new Intent(Intent.ActionView, uri);
            CrossCurrentActivity.Current.Activity.StartActivity(intent);
        }

        public async Task<bool> CheckLocationPermissions()
        {
            // Coarse location is checked first and fine location only when coarse is granted; true
            // needs both.
            var permission = await PermissionHelper.Instance.CheckPermission(Manifest.Permission.AccessCoarseLocation);
            var result = permission;

            if (result)
            {
                var permissionTwo =
                    await PermissionHelper.Instance.CheckPermission(Manifest.Permission.AccessFineLocation);
                result = permissionTwo;
            }

            if (result)
            {
                return true;
            }
            return false;
        }

        public async Task<bool> LocationPermissionsIsGrantedAsync()
        {
            // Uses the Permissions plugin's location group, and only Granted counts; Denied,
            // Restricted or Unknown give false.
            var permission = await CrossPermissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Location);
            return permission == Plugin.Permissions.Abstractions.PermissionStatus.Granted;
        }

        public bool NotificationPermissionsIsGranted()
        {
            // API 24 is the first level where NotificationManager exposes AreNotificationsEnabled;
            // older devices use the compat helper.
            if(AndroidSDKVersion>= 24)
            {
                NotificationManager notificationManager = (NotificationManager)AppContext.GetSystemService(Context.NotificationService);
                return notificationManager != null && notificationManager.AreNotificationsEnabled();
            }
            else
            {
                return NotificationManagerCompat.From(AppContext).AreNotificationsEnabled();
            }
        }

        public void RegisterForRemoteNotifications()
        {
            CrossPushNotificationListener.RegisterDaldanexDeviceToken();
        }

        public void UnRegisterForRemoteNotifications()
        {
            CrossPushNotificationListener.OnUnregistered();
        }

        /// <summary>
        /// Android keeps no app badge counter here, so the call does nothing.
        /// </summary>
        public void UpdateBadgeNumberNotifications(int unReadNotifications)
        {
        }

        public async Task<bool> CheckReadExternalStoragePermissions()
        {
            var permission =
                await PermissionHelper.Instance.CheckPermission(Android.Manifest.Permission.ReadExternalStorage);
            return permission;
        }

        public async Task<bool> CheckCameraPermission()
        {
            var permission = await PermissionHelper.Instance.CheckPermission(Android.Manifest.Permission.Camera);
            return permission;
        }

        public async Task<bool> CheckWriteExternalStoragePermissions()
        {
            var permission =
                await PermissionHelper.Instance.CheckPermission(Android.Manifest.Permission.WriteExternalStorage);
            return permission;
        }

        public async Task<bool> CheckRecordAudioPermissions()
        {
            var permission =
                await PermissionHelper.Instance.CheckPermission(Android.Manifest.Permission.RecordAudio);
            return permission;
        }

        public async Task<bool> CheckNotificationPermissions()
        {
            // PostNotifications is a runtime permission only from API 33.
            var permission =
                await PermissionHelper.Instance.CheckPermission(Android.Manifest.Permission.PostNotifications);
            return permission;
        }

        public byte[] ResizeImage(byte[] imageData, float width, float height)
        {
            // The scale ignores aspect ratio. Width and height are truncated to int, for example
            // 99.9 becomes 99, and filter false picks nearest-neighbour sampling. The result is
            // always JPEG at quality 100.
            var originalImage = BitmapFactory.DecodeByteArray(imageData, 0, imageData.Length);

            var resizedImage = Bitmap.CreateScaledBitmap(originalImage, (int)width, (int)height, false);

            using (MemoryStream ms = new MemoryStream())
            {
                resizedImage.Compress(Bitmap.CompressFormat.Jpeg, 100, ms);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Opens a file in the Android environment
        /// </summary>
        public async Task OpenFileAsync(string filePathOrigin)
        {
            // The extension is lowercased with its dot, so "Report.PDF" gives ".pdf" for the
            // MimeType lookup; an unknown extension makes the method do nothing.
            string extensionFilePath = Path.GetExtension(filePathOrigin).ToLower();
            string application;
            if (MimeType.ExtensionToApplicationType.TryGetValue(extensionFilePath, out application))
            {
                var activity = CrossCurrentActivity.Current.Activity;
                Java.IO.File fileOrigin = new Java.IO.File(filePathOrigin);
                var fileName = fileOrigin.Name;
                var externalStorageDir = Android.OS.Environment.ExternalStorageDirectory.AbsolutePath;
                var carpeta = Path.Combine(externalStorageDir, Android.OS.Environment.DirectoryDownloads);
                var filePathTarget = Path.Combine(carpeta, fileName);

                // The public Downloads folder is tried first; on any failure, the copy goes to
                // app-specific external storage. A failure there propagates, but the finally block
                // still runs.
                try
                {
                    CreateAndSaveFile(filePathOrigin, filePathTarget, fileName, application);
                }
                catch
                {
                    filePathTarget = Path.Combine(AppContext.GetExternalFilesDir(null).AbsolutePath, fileName);
                    CreateAndSaveFile(filePathOrigin, filePathTarget, fileName, application);
                }
                finally
                {
                    // The share sheet opens with the target path and MIME type even when copying
                    // failed.
                    await Share.RequestAsync(new ShareFileRequest(new ShareFile(filePathTarget, application)));
                }
            }
        }

        public void CloseApp()
        {
            // Kills the process at once, so no activity lifecycle callbacks run.
            Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
        }

        public void SendToApp(string uri)
        {
            var hasApp = false;

            try
            {
                var intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(uri.ToString()));
                CrossCurrentActivity.Current.Activity.StartActivity(intent);
                hasApp = true;

            }
            catch (ActivityNotFoundException)
            {
                hasApp = false;
            }

            hasApp = Task.FromResult(hasApp).Result;

            if (!hasApp)
            {
                // If the device doesn't contain the app open the store to search it.
                var jsonSchemesConfig = ConfigurationFacade.Configuration.General["AppSchemes"].ToString();
                // The "AppSchemes" entry in the general configuration is a JSON list of schemes
                // with their Play Store links; it is read only when the URI could not be opened.
                List<AppsSchemes> appsSchemesConfig = JsonConvert.DeserializeObject<List<AppsSchemes>>(jsonSchemesConfig);

                foreach (var scheme in appsSchemesConfig)
                {
                    // Matching is by substring, so every scheme contained in the URI opens its
                    // store page, and more than one store page can open.
                    if (!uri.Contains(scheme.Scheme))
                        continue;

                    var intentMarket = new Intent(Intent.ActionView, Android.Net.Uri.Parse(scheme.StoreAndroid.ToString()));
                    CrossCurrentActivity.Current.Activity.StartActivity(intentMarket);
                }
            }
        }

        public void SendToWhatsapp(string text)
        {
            try
            {
                var intent = new Intent();
                intent.SetAction(Intent.ActionSend);
                intent.PutExtra(Intent.ExtraText, text);
                intent.SetType("text/plain");
                // Setting the package targets WhatsApp explicitly; if it is missing, the start
                // throws and the exception is dropped silently.
                intent.SetPackage("com.whatsapp");
                CrossCurrentActivity.Current.Activity.StartActivity(intent);
            }
            catch (Exception)
            {
            }
        }

        public void SendToWhatsapp(string text, string phone)
        {
            var intent = new Intent(Intent.ActionView);
            try
            {
                // Phone and text are put into the query string as given.
                string url = "https://api.whatsapp.com/send?phone="+ phone + "&text=" + text;
                intent.SetPackage("com.whatsapp");
                intent.SetData(Android.Net.Uri.Parse(url));
                CrossCurrentActivity.Current.Activity.StartActivity(intent);
            }
            catch (Exception)
            {
                // A failure shows a warning popup, and its task is not awaited.
                PopupUtils.ShowMessage(Xamarin.Forms.Application.Current.MainPage.Navigation, TextResources.popup_title_warning,
                    TextResources.inet_web_whatsapp_not_installed, TypePopupEnum.Normal).ConfigureAwait(false);
            }
        }

        public void SendEmail(string subject, string body)
        {
            try
            {
                var intent = new Intent(Intent.ActionSendto);
                intent.PutExtra(Intent.ExtraSubject, subject);
                intent.PutExtra(Intent.ExtraText, body);
                intent.SetData(Android.Net.Uri.Parse("mailto:"));
                CrossCurrentActivity.Current.Activity.StartActivity(intent);
            }
            catch (Exception)
            {
            }
        }

        public void SendEmail(string[] email, string subject, string body)
        {
            try
            {
                var intent = new Intent(Intent.ActionSendto);
                intent.PutExtra(Intent.ExtraEmail, email);
                intent.PutExtra(Intent.ExtraSubject, subject);
                intent.PutExtra(Intent.ExtraText, body);
                intent.SetData(Android.Net.Uri.Parse("mailto:"));
                CrossCurrentActivity.Current.Activity.StartActivity(intent);
            }
            catch (Exception)
            {
            }
        }

        public void OpenMarket(string appIdentifier)
        {
            try
            {
                var intent = new Intent(Intent.ActionView);
                intent.SetData(Android.Net.Uri.Parse("market://details?id=" + appIdentifier));
                CrossCurrentActivity.Current.Activity.StartActivity(intent);
            }
            catch (Exception)
            {
            }
        }

        public void OpenMap(string geolocation, string query)
        {
            try
            {
                Intent intent = new Intent(Intent.ActionView);
                // Builds a URI such as "geo:40.4,-3.7?q=cafe"; geolocation is expected as
                // "lat,lng".
                intent.SetData(Android.Net.Uri.Parse("geo:" + geolocation + "?q=" + query));
                CrossCurrentActivity.Current.Activity.StartActivity(intent);
            }
            catch (Exception)
            {
            }
        }

        public void SendSms(string number, string body)
        {
            try
            {
                // smsto: fills in the recipient, and the "sms_body" extra fills in the message
                // text.
                Intent uri = new Intent(Intent.ActionSendto, Android.Net.Uri.Parse("smsto:" + number));
                uri.PutExtra("sms_body", body);
                CrossCurrentActivity.Current.Activity.StartActivity(uri);
            }
            catch (Exception)
            {
            }
        }

        public byte[] GetByteArrayFromFilePath(string filePath)
        {
            return FileUtils.GetByteArrayFromFilePath(filePath);
        }

        /// <summary>
        /// Copy a file
        /// </summary>
        /// <param name="CurrentFilePath">File to copy</param>
        /// <param name="NewFilePath">Where we place it</param>
        /// <returns>true= copy done, false= copy failed</returns>
        public static bool CopyFile(string CurrentFilePath, string NewFilePath)
        {
            // Any exception, such as a missing source or an unwritable target, returns false
            // instead of propagating.
            try
            {
                using (Java.IO.FileInputStream currFile = new Java.IO.FileInputStream(CurrentFilePath))
                {
                    using (Java.IO.FileOutputStream newFile = new Java.IO.FileOutputStream(NewFilePath))
                    {
                        // Transfers from position 0 for the source's full size in a single call;
                        // FileOutputStream creates or truncates the target.
                        currFile.Channel.TransferTo(0, currFile.Channel.Size(), newFile.Channel);
                    }
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Move a file
        /// </summary>
        /// <param name="CurrentFilePath">File to Move</param>
        /// <param name="NewFilePath">Where we place it</param>
        /// <returns>true= Move done, false= Move failed</returns>
        public static bool MoveFile(string CurrentFilePath, string NewFilePath)
        {
            try
            {
                using (Java.IO.File oldFile = new Java.IO.File(CurrentFilePath))
                {
                    using (Java.IO.FileInputStream currFile = new Java.IO.FileInputStream(oldFile))
                    {
                        using (Java.IO.FileOutputStream newFile = new Java.IO.FileOutputStream(NewFilePath))
                        {
                            currFile.Channel.TransferTo(0, currFile.Channel.Size(), newFile.Channel);
                            // A move here is a copy followed by a delete of the source, not a
                            // rename, so it works across storage volumes.
                            oldFile.Delete();
                        }
                    }
                }

                return true;
            }
            catch
            {
                return false;
            }
        }

        public void OpenTurnByTurnNavigation(string latitude, string longitude)
        {
            // Without the Google Maps package, the method returns without doing anything.
            if (!CheckIfAppIsInstalled(null, "com.google.android.apps.maps"))
            {
                return;
            }

            // The google.navigation scheme starts turn-by-turn guidance to "lat,lng" at once
            // instead of showing a map.
            String uri = "google.navigation:q=" + latitude + "," + longitude;
            Android.Net.Uri gmmIntentUri = Android.Net.Uri.Parse(uri);
            var intent = new Intent(Intent.ActionView, gmmIntentUri);
            intent.SetPackage("com.google.android.apps.maps");
            CrossCurrentActivity.Current.Activity.StartActivity(intent);
        }

        /// <summary>
        /// The iOS scheme parameter is not used on Android. GetPackageInfo throws when the package
        /// is absent, which maps to false.
        /// </summary>
        public bool CheckIfAppIsInstalled(string uriSchemeForIos, string packageNameForAndroid)
        {
            try
            {
                var packageManager = Android.App.Application.Context.PackageManager.GetPackageInfo(packageNameForAndroid, PackageInfoFlags.Activities);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public bool ShareWithLinkedinApp(string shareText)
        {
            try
            {
                if (CheckIfAppIsInstalled(null, "com.linkedin.android"))
                {
                    // Explicit Intent Creation.
                    var intentLinkedIn = new Intent(Intent.ActionSend);
                    // Targets one specific LinkedIn activity class. NewTask is needed because the
                    // start comes from the application context, not an activity.
                    intentLinkedIn.SetClassName("com.linkedin.android", "com.linkedin.android.l2m.deeplink.DeepLinkHelperActivity");
                    intentLinkedIn.SetType("text/*");
                    intentLinkedIn.SetFlags(ActivityFlags.NewTask);
                    intentLinkedIn.PutExtra(Intent.ExtraText, shareText);
                    Android.App.Application.Context.StartActivity(intentLinkedIn);
                    return true;
                }
            }
            catch (Exception ex)
            {
                return false;
            }
            // Reached when LinkedIn is not installed.
            return false;
        }

        public Task ShareText(string title, string text)
        {
            var sendIntent = new Intent(Intent.ActionSend);
            sendIntent.SetType("text/plain");
            sendIntent.PutExtra(Intent.ExtraText, text);
            Intent shareIntent = Intent.CreateChooser(sendIntent, title ?? string.Empty);
            shareIntent.SetFlags(ActivityFlags.ClearTop);
            shareIntent.SetFlags(ActivityFlags.NewTask);
            // Started from the application context, which needs the NewTask flag that the previous
            // line leaves set. The returned Task is already complete and does not wait for the
            // user.
            Android.App.Application.Context.StartActivity(shareIntent);
            return System.Threading.Tasks.Task.CompletedTask;
        }

        public float GetScreenBrightness()
        {
            // A negative value, -1 by default, means the window follows the system brightness; 0
            // to 1 is a window-level override.
            return CrossCurrentActivity.Current.Activity.Window.Attributes.ScreenBrightness;
        }

        public void SetScreenBrightness(float brightness)
        {
            var window = CrossCurrentActivity.Current.Activity.Window;
            // The attributes are copied into a new object and assigned back, because assigning
            // Window.Attributes is what makes the window apply the change.
            var layoutParams = new WindowManagerLayoutParams();
            layoutParams.CopyFrom(window.Attributes);
            layoutParams.ScreenBrightness = brightness;
            window.Attributes = layoutParams;
        }

        public bool HasDeviceSecurity()
        {
            var keyguardManager = (KeyguardManager)AppContext.GetSystemService(Context.KeyguardService);
            // From API 23, IsDeviceSecure reports whether a PIN, pattern or password is set; older
            // levels fall back to IsKeyguardSecure.
            if (AndroidSDKVersion >= (int) Android.OS.BuildVersionCodes.M)
            {
                return keyguardManager.IsDeviceSecure;
            }

            return keyguardManager.IsKeyguardSecure;
        }

        public void HideStatusBar()
        {
            var activity = CrossCurrentActivity.Current.Activity;
            // ORing in Fullscreen keeps the other flags. A second hide before a show saves the
            // already-hidden flags, so the later ShowStatusBar leaves the bar hidden.
            this.originalUiVisibility = (int)activity.Window.DecorView.SystemUiVisibility;   //Save Current State
            activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)(this.originalUiVisibility | (int)SystemUiFlags.Fullscreen);
        }

        public void ShowStatusBar()
        {
            var activity = CrossCurrentActivity.Current.Activity;
            // Restores whatever the last HideStatusBar saved, or 0 if none ran.
            activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)this.originalUiVisibility; //Revert to the previous State
        }

        public bool IsDeviceIn12HFormat()
        {
            // Follows the user's system 12 or 24 hour setting, not the locale default.
            return !DateFormat.Is24HourFormat(Application.Context);
        }

        private void CreateAndSaveFile(string filePathOrigin, string filePathTarget, string fileName, string application)
        {
            //File
            FileStream fs = System.IO.File.Create(filePathTarget);
            // Creating and closing an empty file first fails early if the target cannot be
            // written; WriteAllBytes then replaces it with the full source contents.
            fs.Close();

            //Write
            System.IO.File.WriteAllBytes(filePathTarget, System.IO.File.ReadAllBytes(filePathOrigin));
            DownloadManager dm = DownloadManager.FromContext(Application.Context);
            // Registers the copy with DownloadManager as media-scannable with a completion
            // notification, using the length of the file just written.
            dm.AddCompletedDownload(fileName, "myDescription", true, application, filePathTarget, System.IO.File.ReadAllBytes(filePathTarget).Length, true);

        }
        /// <summary>
        /// A throwaway WebView gives access to its cache and form data. The named database files
        /// are deleted, and every cookie is removed with no completion callback.
        /// </summary>
        public void ClearCookiesWebview()
        {
            //Limpiar Cache
            Android.Webkit.WebView webView = new Android.Webkit.WebView(Xamarin.Forms.Forms.Context);
            // true also deletes the disk cache files, not only the in-memory cache.
            webView.ClearCache(true);
            //Limpiar Database
            webView.Context.DeleteDatabase("webview.db");
            webView.Context.DeleteDatabase("webviewCache.db");
            webView.ClearFormData();
            CookieManager.Instance.RemoveAllCookies(null);
        }
    }
}
