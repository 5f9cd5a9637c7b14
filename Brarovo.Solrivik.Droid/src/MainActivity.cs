/*
 * Hosts the app's single Android activity: it starts the Forms runtime and third-party packages,
 * turns launch and new intents into an external URL or a direct navigation, and routes system
 * callbacks back into shared code. OnCreate runs platform init before LoadApplication, and sets up
 * push handling, the notification channel and the podcast receiver after it. Screen size globals
 * are recomputed on create and on each configuration change. Gallery, camera and file picker
 * results complete TaskCompletionSource properties on this class, and other request codes go to a
 * shared callback helper. Touch, resize and permission events are passed on through
 * MessagingCenter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Android;
using Android.Views;
using Android.OS;
using Android.Content;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.Net;
using Android.Runtime;
using Android.Widget;
using FFImageLoading.Svg.Forms;
using FFImageLoading.Forms.Platform;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.Utils.Globals;
using Brarovo.Solrivik.Droid.BroadcastReceivers;
using Brarovo.Solrivik.Droid.Helpers;
using Brarovo.Solrivik.Droid.Renderers;
using Brarovo.Solrivik.Droid.Services;
using Brarovo.Solrivik.Droid.Services.Toast;
using Brarovo.Solrivik.Droid.Utils;
using Brarovo.Solrivik.BoostTheChange.ContentViews;
using Brarovo.Solrivik.BoostTheChange.Pages;
using Brarovo.Solrivik.Pages;
using Brarovo.Solrivik.Services;
using GarroRia.Plugin.PushNotification.Android;
using Java.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PanCardView.Droid;
using Plugin.CurrentActivity;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Application = Xamarin.Forms.Application;
using Task = System.Threading.Tasks.Task;
using IPopupNavigation = Rg.Plugins.Popup.Contracts.IPopupNavigation;
using Plugin.Fingerprint;
using Brarovo.Solrivik.Utils;
using Brarovo.Solrivik.Utils.Tasks;
using Brarovo.Solrivik.Comun;
using AndroidResource = global::Android.Resource;

namespace Brarovo.Solrivik.Droid
{
    // SingleTask keeps one instance, so a link opened while the app runs reaches OnNewIntent
    // instead of OnCreate. The listed configuration changes go to OnConfigurationChanged without
    // recreating the activity. The filters accept the custom scheme and three auto-verified https
    // hosts.
    [Activity(  LaunchMode = LaunchMode.SingleTask, 
                TaskAffinity = "",
                Label = "INET", 
                Icon = "@drawable/icon", 
                RoundIcon = "@drawable/icon_round", 
                Theme = "@style/Splash", 
                MainLauncher = true, 
                ConfigurationChanges = ConfigChanges.ScreenSize | 
                                       ConfigChanges.Orientation | 
                                       ConfigChanges.UiMode)]
    [IntentFilter(new[] { Intent.ActionView },
        Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable },
        DataScheme = "inetapp"
        )]
    [IntentFilter(new[] { Intent.ActionView },
        DataScheme = "https",
        DataHost = "newsletter.example",
        AutoVerify = true,
        Categories = new[]
        {
            Intent.CategoryDefault,
            Intent.CategoryBrowsable
        }
        )]
    [IntentFilter(new[] { Intent.ActionView },
        DataScheme = "https",
        DataHost = "inet-mobile.example",
        AutoVerify = true,
        Categories = new[]
        {
            Intent.CategoryDefault,
            Intent.CategoryBrowsable
        }
        )]
    [IntentFilter(new[] { Intent.ActionView },
        DataScheme = "https",
        DataHost = "onacademy.example",
        AutoVerify = true,
        Categories = new[]
        {
            Intent.CategoryDefault,
            Intent.CategoryBrowsable
        }
        )]
    public class MainActivity : Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        // Fallbacks for InitScreenUtils when DisplayMetrics is null; with them the height becomes
        // 800 / 1.5 = 533 units and the width 360 / 1.5 = 240.
        private static readonly int defaultScreenHeigth = 800;
        private static readonly int defaultScreenWidth = 360;
        private static readonly float defaultScreenDensity = 1.5f;

        // True only while base.DispatchTouchEvent runs, and only when the focused view's parent is
        // an IUnfocusableView marked unfocusable; CurrentFocus reports null during that call.
        bool _lieAboutCurrentFocus;
        // Request codes matched in OnActivityResult; any code without a case there is handed to
        // ActivityResultCallback.
        public const int GalleryImagePickerActivityId = 1000;
        public const int CameraActivityId = 1001;
        public const int PdfViewerActivityId = 2000;
        public const int FileInputActivityId = 3000;
        public const int ImageViewerActivityId = 4000;
        public const int WifiActionActivityId = 5000;
        public const int BluetoohActionActivityId = 6000;

        // Set in OnCreate after base.OnCreate, so it stays null until the activity has been
        // created and then points at the newest instance.
        internal static MainActivity Instance { get; private set; }

        // Tab bar and toolbar layouts must be assigned before base.OnCreate, which reads them. The
        // theme is swapped from the splash style before the window is created.
        protected override void OnCreate(Bundle savedInstanceState)
        {
            TabLayoutResource = Resource.Layout.Tabbar;
            ToolbarResource = Resource.Layout.Toolbar;

            base.SetTheme(Resource.Style.MainTheme);
            base.OnCreate(savedInstanceState);
            Instance = this;

            MockForms.Dispose();

            Xamarin.Essentials.Platform.Init(this, savedInstanceState);
            // Forms must be initialized before LoadApplication creates App; renderers and packages
            // are registered in between.
            Forms.Init(this, savedInstanceState);
            CardsViewRenderer.Preserve();
            EagerLoading.Load();

            InitPackages(savedInstanceState);
            InitScreenUtils();

            var intent = Intent;
            JwtHeader jwtHeader = new JwtHeader();
            JwtPayload jwtPayload = new JwtPayload();
            JwtSecurityToken jwtSecurityToken = new JwtSecurityToken();

            // The URL from the launch intent is stored before App is created. For intents without
            // a scheme, GetExternalUrl may start a navigation itself and store null.
            Globals.ExternalUrl = GetExternalUrl(intent);
            // Pages send this message with a bool to switch keyboard handling between resize and
            // pan; OnResizePageChanged applies it.
            MessagingCenter.Subscribe<Xamarin.Forms.Application, bool>(this, "MESSAGING_CENTER_RESIZABLE_PAGE", OnResizePageChanged);

            LoadApplication(new App());

            // Push data carried by the launch intent is processed after LoadApplication, once the
            // Forms app exists.
            PushNotificationService.ProcessIntent(this, this.Intent, true);
            CreateNotificationChannel();
            RegisterReceiver();
        }

        // Registers this activity with plugins that need it, then passes the renderer, popup, map,
        // toast, list and image-cache setup to StartingTasks.ExecuteOnBackground as one delegate.
        private void InitPackages(
            Bundle bundle)
        {
            var pdfViewerService = DependencyService.Get<IPdfViewerService>();

            CrossCurrentActivity.Current.Activity = this;
            GoogleAnalyticsService.InitializeNative(this);

            Xamarin.Essentials.Platform.Init(this, bundle);
            ZXing.Net.Mobile.Forms.Android.Platform.Init();

            var ffImageType = typeof(SvgCachedImage);

            StartingTasks.ExecuteOnBackground(() =>
            {
                // The resolver hands this activity to the fingerprint plugin whenever it needs
                // one.
                CrossFingerprint.SetCurrentActivityResolver(() => this);
                CarouselView.FormsPlugin.Droid.CarouselViewRenderer.Init();

                Rg.Plugins.Popup.Popup.Init(this);
                AdjustResizeHelper.AssistActivity(this);
                Xamarin.FormsMaps.Init(this, bundle);

                DependencyService.Register<ToastNotificatorImplementation>();
                // The toast implementation is registered with DependencyService first and is then
                // given this activity and its custom layout renderer.
                ToastNotificatorImplementation.Init(this, new ToastLayoutRenderer());

                DLToolkit.Forms.Controls.FlowListView.Init();

                CachedImageRenderer.Init(true);
                // Applies the settings from ImageConfiguration.Instance to the image loader after
                // its renderer is initialized.
                FFImageLoading.ImageService.Instance.Initialize(ImageConfiguration.Instance);

                // Calls the override below with an empty Configuration. That runs the base
                // handling and recomputes the screen globals through InitScreenUtils.
                OnConfigurationChanged(new Configuration());
            });
        }

        // Cancels any fingerprint prompt and disposes the camera handler when the activity leaves
        // the foreground. Any exception is reported to Tracker instead of ending the pause.
        protected override void OnPause()
        {
            base.OnPause();

            try
            {
                FingerprintHandler.Instance.Cancel();
                CameraHandler.Instance().Dispose();
            }
            catch (Exception e)
            {
                Tracker.TrackError(new ErrorTrace(e, new Dictionary<string, string>
                {
                    { "message", e.Message }
                }));
            }
        }

        // Stores the screen size in pixels and in density-independent units: a 1080 x 2340 pixel
        // screen at density 2.75 gives 392 x 850 after truncation. Each value falls back to the
        // defaults above when DisplayMetrics is null.
        private void InitScreenUtils()
        {
            Globals.ScreenHeightPx = Resources.DisplayMetrics != null ? Resources.DisplayMetrics.HeightPixels : defaultScreenHeigth;
            Globals.ScreenWidthPx = Resources.DisplayMetrics != null ? Resources.DisplayMetrics.WidthPixels : defaultScreenWidth;
            Globals.ScreenHeight = (int)(Globals.ScreenHeightPx / (Resources.DisplayMetrics != null ? Resources.DisplayMetrics.Density : defaultScreenDensity));
            Globals.ScreenWidth = (int)(Globals.ScreenWidthPx / (Resources.DisplayMetrics != null ? Resources.DisplayMetrics.Density : defaultScreenDensity));

            // GetIdentifier returns 0 when the system dimension is missing, and StatusBarHeight
            // then keeps its earlier value. Otherwise the pixel size is divided by density: 66 px
            // at 2.75 becomes 24.
            var result = Resources.GetIdentifier("status_bar_height", "dimen", "android");
            if (result > 0)
            {
                Globals.StatusBarHeight = (int)(Resources.GetDimension(result) / (Resources.DisplayMetrics != null ? Resources.DisplayMetrics.Density : defaultScreenDensity));
            };
        }

        // Reached instead of OnCreate for intents sent to the running single-task instance. The
        // URL and the push data are refreshed here the same way as at launch.
        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            Globals.ExternalUrl = GetExternalUrl(intent);
            PushNotificationService.ProcessIntent(this, intent, true);
        }

        // Handles three intent shapes. A shared image becomes an in-app share URL built from its
        // content URI. An intent with the custom scheme returns its data string as is. An intent
        // without a scheme but with a JSON 'object' extra is navigated to directly rather than
        // returned. Returns null for a null intent and for any other case, including https links.
        private string GetExternalUrl(Intent intent)
        {
            if (intent == null)
            {
                return null;
            }

            string url = null;
            var action = intent.Action;
            var type = intent.Type;
            // Only ActionSend with an image MIME type qualifies; a send without a stream URI
            // leaves url null.
            if (Intent.ActionSend == action && type != null && type.StartsWith("image/"))
            {
                if (intent.GetParcelableExtra(Intent.ExtraStream) is Android.Net.Uri imageUri)
                {
                    // The URI's string form is placed unescaped after the share path.
                    url = string.Format("inetapp://open?url=/instories/shareImage/{0}", imageUri);
                }
            }
            else if (string.IsNullOrEmpty(intent.Scheme))
            {
                var extras = intent?.Extras;
                if (extras != null)
                {
                    // The 'object' extra holds JSON with a 'route' string and an optional
                    // 'saveState' flag. JObject.Parse throws when the text is not a JSON object.
                    var stringDynamic = extras.GetString("object");

                    if (stringDynamic != null)
                    {
                        var selectedDynamicLink = JObject.Parse(stringDynamic.ToString());
                        var route = selectedDynamicLink["route"]?.ToString();
                        // saveState is true only when the value parses as boolean true; a missing
                        // key, 'yes' or false all give false.
                        var saveState = bool.TryParse(selectedDynamicLink["saveState"]?.ToString(), out bool value) && value;

                        if (route.IsNotNullOrEmpty())
                        {
                            // FromAlbeVio is set only for routes outside these four sections and
                            // only when saveState is true. It is never cleared here.
                            if (!RoutesConstants.IsInstories(route) && 
                                !RoutesConstants.IsBoostTheChange(route) && 
                                !RoutesConstants.IsTablon(route) &&
                                !RoutesConstants.IsLegal(route))
                            {
                                if (saveState)
                                {
                                    Globals.FromAlbeVio = true;
                                }
                            }

                            // The navigation starts without being awaited, and this branch leaves
                            // url null.
                            NavigationServiceFacade.NavigateAsync(route);
                        }
                    }
                }
            }
            else if (!string.IsNullOrEmpty(intent.Scheme) && intent.Scheme.Equals("inetapp") && !string.IsNullOrEmpty(intent.DataString))
            {
                // Custom-scheme links are returned unchanged as the full data string.
                url = intent.DataString;
            }

            return url;
        }

        // Offers the back press to handlers in turn: the top popup, then RootPage's own handler,
        // then for BCRootPage a popup close, the page's navigation bar, or an IClosable page. The
        // default back behaviour, which can finish the activity, runs only when none reports the
        // press handled. Because the method is async void, that base call comes after the awaited
        // handlers finish.
        public override async void OnBackPressed()
        {
            var handled = false;
            IPopupNavigation popupNavigation = PopupNavigation.Instance;
            if (popupNavigation.PopupStack.Count > 0)
            {
                var lastPage = popupNavigation.PopupStack.Last();
                // If SendBackButtonPressed returns false, the press falls through to the main page
                // checks.
                handled = lastPage.SendBackButtonPressed();
            }

            if (!handled && Application.Current.MainPage is RootPage page)
            {
                handled = await page.HandleBackButtonPressed();
            }

            if(!handled && Application.Current.MainPage is BCRootPage rootPage)
            {
                IReadOnlyList<global::Xamarin.Forms.Page> bcNavStack = rootPage.CurrentNavigation.Navigation.NavigationStack;

                // Reached only when the first popup check did not handle the press. An IClosable
                // popup is closed, and any popup on the stack marks the press handled even if it
                // cannot close.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    var lastPopupPage = Rg.Plugins.Popup.Services.PopupNavigation.Instance?.PopupStack?.LastOrDefault();

                    if (lastPopupPage != null)
                    {
                        if (lastPopupPage is IClosable closableDialogPage)
                        {
                            await closableDialogPage.Close();
                        }
                        handled = true;
                    }
                }

               if (!handled)
               {
                    Page currentPage = bcNavStack.LastOrDefault();

                    // Looks up the element named NavigationBar on the top page of the current
                    // stack; a missing page or bar leaves the press to the IClosable check.
                    BCNavigationBar navBar = currentPage?.FindByName<BCNavigationBar>("NavigationBar");

                    if (navBar?.BackwardNavigationCanBeHandled() ?? false)
                    {
                        handled = navBar.BackwardNavigation();
                    }
                    else if (currentPage is IClosable closableBackPage)
                    {
                        await closableBackPage.Close();
                        handled = true;
                    }
               }
            }

            if (!handled)
            {
                base.OnBackPressed();
            }
        }

        // Hides the current focus from the base dispatch when it sits in an unfocusable view, then
        // publishes the touch. The flag is reset right after the call, so other reads of
        // CurrentFocus are unaffected.
        public override bool DispatchTouchEvent(MotionEvent ev)
        {
            bool unfocusable = CurrentFocus?.Parent is IUnfocusableView view && view.IsUnfocusable;
            _lieAboutCurrentFocus = unfocusable;
            var result = base.DispatchTouchEvent(ev);
            _lieAboutCurrentFocus = false;

            RaiseMotionEvent(ev);

            return result;
        }

        // Sends a TouchAction through MessagingCenter for Up and Down only; Move, Cancel and every
        // other action send nothing.
        private static void RaiseMotionEvent(MotionEvent ev)
        {
            if (ev != null && ev.Action.Equals(MotionEventActions.Up))
            {
                MessagingCenter.Send(Xamarin.Forms.Application.Current, "MESSAGING_CENTER_ON_TOUCH_EVENT", TouchAction.Up);
            }

            if (ev != null && ev.Action.Equals(MotionEventActions.Down))
            {
                MessagingCenter.Send(Xamarin.Forms.Application.Current, "MESSAGING_CENTER_ON_TOUCH_EVENT", TouchAction.Down);
            }
        }

        // Returns null while _lieAboutCurrentFocus is set, so code inside base.DispatchTouchEvent
        // sees no focused view.
        public override Android.Views.View CurrentFocus
        {
            get { return _lieAboutCurrentFocus ? null : base.CurrentFocus; }
        }

        // Below API 33, results for request code 0 are also sent as a 'PERMISSIONS' message
        // listing only the granted names, and Xamarin.Essentials gets the results unchanged. From
        // API 33 no message is sent, and Xamarin.Essentials gets a copy in which each
        // WRITE_EXTERNAL_STORAGE entry reads as granted.
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            if (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.Android && PlatformService.AndroidSDKVersion < 33)
            {
                List<string> grantedPermissions = new List<string>();
                if (requestCode == 0 && permissions != null && grantResults != null)
                {
                    // Pairs each permission with the result at the same index.
                    for (int i = 0; i < permissions.Length; i++)
                    {
                        if (grantResults[i] == Android.Content.PM.Permission.Granted)
                        {
                            grantedPermissions.Add(permissions[i]);
                        }
                    }
                    MessagingCenter.Send(this, "PERMISSIONS", grantedPermissions.ToArray());
                }
                Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
                base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            }
            else
            {
                /*Android version 13*/
                var perm = permissions.ToList().Where(x => x.EndsWith("WRITE_EXTERNAL_STORAGE"));
                // This branch runs only when the storage write permission was requested.
                if (perm.Any())
                {
                    // Copies the real results, with the storage write permission reported as granted.
                    Android.Content.PM.Permission[] grantResultPerm = (Android.Content.PM.Permission[])grantResults.Clone();
                    // Bounded by both array lengths. For [CAMERA, WRITE_EXTERNAL_STORAGE] with
                    // [Denied, Denied], Xamarin.Essentials receives [Denied, Granted].
                    for (int i = 0; i < permissions.Length && i < grantResultPerm.Length; i++)
                    {
                        if (permissions[i].EndsWith("WRITE_EXTERNAL_STORAGE"))
                        {
                            grantResultPerm[i] = Android.Content.PM.Permission.Granted;
                        }
                    }
                    Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResultPerm);
                }
                else
                {
                    Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
                }
                // The base class receives the original grantResults, not the adjusted copy.
                base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            }
           
        }

        // Switches the window's soft-input mode: true resizes the layout above the keyboard and
        // false pans it. Java exceptions from the platform call are reported to Tracker.
        private void OnResizePageChanged(Xamarin.Forms.Application app, bool isResized)
        {
            try
            {
                var softInput = isResized ? WindowSoftInputModeAdjust.Resize : WindowSoftInputModeAdjust.Pan;
                Xamarin.Forms.Application.Current.On<Xamarin.Forms.PlatformConfiguration.Android>().UseWindowSoftInputModeAdjust(softInput);
            }
            catch (Java.Lang.Exception e)
            {
                Tracker.TrackError(new ErrorTrace(e, new Dictionary<string, string>()
                {
                    { "message", e.Message }
                }));
            }
        }

        // Completed by OnPicturePickerActivityResult with up to GalleryMaxImages images. A
        // successful result with no data gives an empty list; a cancelled result or one with no
        // intent gives null.
        public TaskCompletionSource<IEnumerable<byte[]>> ImagePickerTaskCompletionSource { get; set; }
        public int GalleryMaxImages = 1;
        // Completed by OnCameraActivityResult from the image at cameraFile. It is used without a
        // null check, so it must be assigned before a camera result arrives.
        public TaskCompletionSource<byte[]> CameraTaskCompletionSource { get; set; }
        public File cameraFile;

        // Completed by OnFileInputActivityResult with the chosen URIs, or with null when nothing
        // was chosen.
        public TaskCompletionSource<Android.Net.Uri[]> FileInputTaskCompletionSource { get; set; }

        // Screen globals are recomputed on each handled change, such as rotation, because the
        // activity is kept alive through it.
        public override void OnConfigurationChanged(Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);
            InitScreenUtils();
        }

        // Drops the image loader's memory cache at any trim level and forces a full collection.
        // Java exceptions from the cache call are swallowed, so the base handler still runs.
        public override void OnTrimMemory([GeneratedEnum] TrimMemory level)
        {
            try
            {
                FFImageLoading.ImageService.Instance.InvalidateMemoryCache();
            }
            catch (Java.Lang.Exception)
            {
            }
            GC.Collect(GC.MaxGeneration, GCCollectionMode.Forced);
            base.OnTrimMemory(level);
        }

        // Notification channels exist only from API 26, so earlier versions return without
        // creating one. The channel's id and its visible name are the same string.
        private void CreateNotificationChannel()
        {
            //if the build >= OREO
            if (Build.VERSION.SdkInt < BuildVersionCodes.O)
            {
                return;
            }

            //defining the channel of the notification
            NotificationChannel channel = new NotificationChannel("Podcast audio player", "Podcast audio player", NotificationImportance.Default)
            {
                Description = "podcast"
            };

            NotificationManager manager = (NotificationManager)GetSystemService(Context.NotificationService);
            manager.CreateNotificationChannel(channel);
        }

        // Listens for the podcast notification's interact and delete actions. From API 33 the
        // receiver is registered as not exported, so only this app's broadcasts reach it; older
        // versions use the plain overload.
        private void RegisterReceiver()
        {
            var intentFilter = new IntentFilter();
            intentFilter.AddAction("inet.podcast.notification.action.interact");
            intentFilter.AddAction("inet.podcast.notification.ui.delete");

            if (Build.VERSION.SdkInt < BuildVersionCodes.Tiramisu)
            {
                RegisterReceiver(new PodcastNotificationReceiver(), intentFilter);
            }
            else
            {
                RegisterReceiver(new PodcastNotificationReceiver(), intentFilter, (ActivityFlags)ReceiverFlags.NotExported);
            }
        }

        // The base handler runs first, then each request code goes to its handler. Codes without a
        // case, such as the Wi-Fi and Bluetooth ids, go to ActivityResultCallback.
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            switch (requestCode)
            {
                case GalleryImagePickerActivityId:
                    OnPicturePickerActivityResult(resultCode, data, GalleryMaxImages);
                    break;

                case CameraActivityId:
                    OnCameraActivityResult(resultCode);
                    break;

                case PdfViewerActivityId:
                    OnPdfViewerActivityResult();
                    break;

                case FileInputActivityId:
                    OnFileInputActivityResult(resultCode, data);
                    break;
                case ImageViewerActivityId:
                    OnImageViewerActivityResult(data);
                    break;
                default:
                    Helpers.ActivityResultCallback.InvokeCallback(requestCode, resultCode, data);
                    break;
            }
        }

        // When ClipData and a data string are both present, the single data-string URI replaces
        // the ClipData list. A two-file pick with no data string returns both URIs. A cancelled
        // pick, or one with neither source, returns null.
        private void OnFileInputActivityResult(
            Result resultCode,
            Intent intent)
        {
            Android.Net.Uri[] results = null;
            if (resultCode == global::Android.App.Result.Ok && intent != null)
            {
                string dataString = intent.DataString;
                ClipData clipData = intent.ClipData;

                if (clipData != null)
                {
                    results = new Android.Net.Uri[clipData.ItemCount];
                    for (int t = 0; t < clipData.ItemCount; t++)
                        results[t] = clipData.GetItemAt(t)?.Uri;
                }

                if (dataString != null)
                    results = new Android.Net.Uri[] { Android.Net.Uri.Parse(dataString) };
            }

            FileInputTaskCompletionSource?.SetResult(results);
        }

        // Any return from the PDF viewer, whatever its result code, triggers the service's
        // cleanup.
        private void OnPdfViewerActivityResult()
        {
            var pdfViewerService = DependencyService.Get<IPdfViewerService>();
            pdfViewerService.Cleanup();
        }

        // Reads at most maxImages items from ClipData, so picking five with a limit of 1 yields
        // one image. A single pick without ClipData uses intent.Data. A collection runs after the
        // result is set.
        private void OnPicturePickerActivityResult(Result resultCode, Intent intent, int maxImages)
        {
            if (resultCode == Result.Ok && intent != null)
            {
                var clipData = intent.ClipData;

                var images = new List<byte[]>();
                if (clipData != null)
                {
                    for (int i = 0; i < clipData.ItemCount && i < maxImages; i++)
                    {
                        images.Add((clipData.GetItemAt(i)?.Uri).GetImageFromUri());
                    }
                }
                else if (intent.Data != null)
                {
                    images.Add(intent.Data.GetImageFromUri());
                }

                ImagePickerTaskCompletionSource?.SetResult(images);
            }
            else
            {
                ImagePickerTaskCompletionSource?.SetResult(null);
            }

            GC.Collect();
        }

        private void OnCameraActivityResult(Result resultCode)
        {
            // Succeeds only when the camera reported Ok and UriHelper can build a URI from
            // cameraFile; otherwise the source completes with null. The camera handler is disposed
            // in both cases.
            if (resultCode == Result.Ok && UriHelper.TryCreate(cameraFile, out var result))
            {
                CameraTaskCompletionSource.SetResult(result.GetImageFromUri());
            }
            else
            {
                CameraTaskCompletionSource.SetResult(null);
            }
            CameraHandler.Instance().Dispose();
            GC.Collect();
        }

        // The image viewer returns no data; its result intent is disposed and a collection runs.
        private void OnImageViewerActivityResult(Intent intent)
        {
            intent?.Dispose();
            GC.Collect();
        }
    }

    /// <summary>
    /// Reports an uncaught Java throwable to Tracker by wrapping it in a Java exception; it does
    /// not rethrow it.
    /// </summary>
    public class CustomUncaughtExceptionHandler : Java.Lang.Object, Java.Lang.Thread.IUncaughtExceptionHandler
    {
        public void UncaughtException(Java.Lang.Thread t, Java.Lang.Throwable e)
        {
            var exception = new Java.Lang.Exception(e);
            Tracker.TrackError(new ErrorTrace(exception, null));
        }
    }
}
