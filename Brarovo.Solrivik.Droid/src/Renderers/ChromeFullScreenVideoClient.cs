/*
 * Gives a WebView hosted in an Activity two abilities: showing fullscreen custom views such as
 * HTML5 video, and answering HTML file inputs. OnShowCustomView attaches the page's view over the
 * whole window, saves the current system UI flags and unlocks orientation, and OnHideCustomView
 * undoes each of those steps. OnShowFileChooser keeps the WebView's callback and parameters, then
 * ChooseFile builds a chooser intent, adding camera photo or video capture entries when the page
 * accepts those types and permissions allow. ChooseFile also registers a result callback and keeps
 * its request code. When the result arrives, OnFileChooserResult passes the picked URIs, or a
 * filled camera temp file, to the stored callback. Dispose unregisters every kept request code.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Net;
using Android.Runtime;
using Android.Views;
using AndroidX.Core.Content;
using Android.Webkit;
using Android.Widget;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Droid.Helpers;
using Brarovo.Solrivik.Droid.Services;
using Plugin.Permissions.Abstractions;
using Environment = System.Environment;
using Uri = Android.Net.Uri;
using System.Collections.Generic;

namespace Brarovo.Solrivik.Droid.Renderers
{
    internal class ChromeFullScreenVideoClient: WebChromeClient
    {  
        /// <summary>
        /// Used for the window, the external files directory and StartActivityForResult; ChooseFile
        /// casts it to MainActivity.
        /// </summary>
        readonly Activity context;
        /// <summary>
        /// Non-null only while a fullscreen view is attached; OnShowCustomView tests it to spot a
        /// second show request.
        /// </summary>
        View customView;
        ICustomViewCallback videoViewCallback;
        /// <summary>
        /// Captured before the fullscreen flags are added, so OnHideCustomView can restore the
        /// exact earlier state.
        /// </summary>
        int originalSystemUiVisibility;
        /// <summary>
        /// The WebView's pending file callback, read only when the result arrives; a second chooser
        /// call replaces it before the first result is handled.
        /// </summary>
        IValueCallback message;
        private FileChooserParams fileChooserParams;
        /// <summary>
        /// Static, so every instance shares the latest capture URIs and the most recent ChooseFile
        /// call overwrites them.
        /// </summary>
        public static Android.Net.Uri capturedImageFromCameraIntent;
        public static Android.Net.Uri capturedVideoFromVideoIntent;
        /// <summary>
        /// Temp files the camera intents write into; they are created empty, so OnActivityResult
        /// treats a length above zero as "the camera wrote here".
        /// </summary>
        public Java.IO.File cameraFileWebView;
        public Java.IO.File cameraVideoWebView;
        /// <summary>
        /// Created lazily in ChooseFile, with one entry per chooser launch, and emptied by
        /// UnregisterCallbacks.
        /// </summary>
        private List<int> requestCodes;
        private readonly IPlatformService platformService = Xamarin.Forms.DependencyService.Get<IPlatformService>();

        public ChromeFullScreenVideoClient(Activity context)
        {
            this.context = context;
        }

        public override void OnShowCustomView(View view, ICustomViewCallback callback)
        {
            // If a view is already shown, this call closes the current one and reports the new one
            // as hidden at once instead of showing it.
            if (customView != null)
            {
                /* se eleva comprobar porque dependiendo de Android a veces no cierra la vista*/
                OnHideCustomView();
                callback?.OnCustomViewHidden();
                return;
            }

            customView = view;
            customView.SetBackgroundColor(Color.Black);
            // Saved before any flag is changed.
            originalSystemUiVisibility = (int) context.Window.DecorView.SystemUiVisibility;
            
            // Lets fullscreen video rotate; LockOrientation in OnHideCustomView reverses this.
            DeviceOrientationService.UnlockOrientation();

            videoViewCallback = callback;

            (context.Window.DecorView as FrameLayout).AddView(customView,
                new FrameLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));

            StatusBarVisibility visibility = context.Window.DecorView.SystemUiVisibility;
            int v = (int)visibility;
            // OR-ing keeps the flags that were already set and adds fullscreen, hidden navigation
            // and immersive mode, so the bars stay hidden while the user interacts.
            v |= (int)(SystemUiFlags.LayoutStable | SystemUiFlags.LayoutHideNavigation | SystemUiFlags.LayoutFullscreen | SystemUiFlags.HideNavigation | SystemUiFlags.Fullscreen | SystemUiFlags.Immersive);
            
            context.Window.DecorView.SystemUiVisibility = (StatusBarVisibility) (v);
        }
        
        public override void OnHideCustomView()
        {
            DeviceOrientationService.LockOrientation();

            // Removal only happens when the decor view is a FrameLayout, the same type
            // OnShowCustomView added the view to.
            if (context.Window.DecorView is FrameLayout)
            {
                (context.Window.DecorView as FrameLayout).RemoveView(customView);
            }

            customView = null;

            context.Window.DecorView.SystemUiVisibility = (StatusBarVisibility) originalSystemUiVisibility;

            // Tells the WebView fullscreen has ended, then drops the callback so a later hide does
            // not notify it twice.
            videoViewCallback?.OnCustomViewHidden();
            videoViewCallback = null;
        }
        
        public override bool OnShowFileChooser (WebView webView, IValueCallback filePathCallback, FileChooserParams fileChooserParams)
        {
            // The base result is ignored; returning true tells the WebView that this client will
            // invoke filePathCallback later.
            base.OnShowFileChooser(webView, filePathCallback, fileChooserParams);
            
            message = filePathCallback;
            this.fileChooserParams = fileChooserParams;
            
            // ChooseFile is async void, so this returns at its first await, often before the
            // chooser has been launched.
            ChooseFile();

            return true;
        }

        public override bool OnConsoleMessage(ConsoleMessage consoleMessage)
        {
            return base.OnConsoleMessage(consoleMessage);
        }

        public void UnregisterCallbacks()
        {
            if (requestCodes == null || requestCodes.Count == 0 || this.context == null) return;
            
            foreach (var requestCode in requestCodes)
            {
                ActivityResultCallback.UnregisterActivityResultCallback(requestCode);
            }
            
            // Cleared so the next ChooseFile starts a fresh list.
            requestCodes = null;
        }

        protected async void ChooseFile()
        {
            if (context != null)
            {
                // With a null argument this returns the app's own external files root, where the
                // temp capture files go.
                var externalFilesDir = ((context as MainActivity)).GetExternalFilesDir(null);

                Intent imageIntent = null, videoIntent = null;
                // Reset on every call so a file from an earlier pick is not offered again as a
                // camera result.
                cameraFileWebView = null;
                cameraVideoWebView = null;

                // Matches any accept type containing "image", e.g. "image/png"; an empty accept
                // list adds no capture intent.
                if (fileChooserParams.GetAcceptTypes().Any(t => t.Contains("image")))
                {
                    var hasCameraPermission = await this.platformService.CheckCameraPermission();

                    if (hasCameraPermission)
                    {
                        var permissionsGranted = await this.platformService.CheckWriteExternalStoragePermissions();
                        if (permissionsGranted)
                        {
                            // CreateTempFile makes an empty file named from a new GUID, which the
                            // camera fills through the content URI below.
                            cameraFileWebView = Java.IO.File.CreateTempFile(Guid.NewGuid().ToString(), ".jpg", externalFilesDir);
                            // The authority, package name plus ".fileprovider", has to match a
                            // FileProvider declared in the manifest, or GetUriForFile throws.
                            capturedImageFromCameraIntent = FileProvider.GetUriForFile(context, $"{context.ApplicationContext.PackageName}.fileprovider", cameraFileWebView);
                            
                            imageIntent = new Intent(Android.Provider.MediaStore.ActionImageCapture);
                            imageIntent.PutExtra(Android.Provider.MediaStore.ExtraOutput, capturedImageFromCameraIntent);
                        }
                    }
                }

                // Video capture needs camera, audio recording and storage permission, checked in
                // that order; any denial leaves videoIntent null.
                if (fileChooserParams.GetAcceptTypes().Any(t => t.Contains("video")))
                {
                    var hasCameraPermission = await this.platformService.CheckCameraPermission();

                    if (hasCameraPermission)
                    {
                        var audioPermissionsHasBeenGranted = await this.platformService.CheckRecordAudioPermissions();

                        if (audioPermissionsHasBeenGranted)
                        {
                            var permissionsHasBeenGranted = await this.platformService.CheckWriteExternalStoragePermissions();

                            if (permissionsHasBeenGranted) {
                               cameraVideoWebView = Java.IO.File.CreateTempFile(Guid.NewGuid().ToString(), ".mp4", externalFilesDir);
                               capturedVideoFromVideoIntent = FileProvider.GetUriForFile(context, $"{context.ApplicationContext.PackageName}.fileprovider", cameraVideoWebView);
                               
                               videoIntent = new Intent(Android.Provider.MediaStore.ActionVideoCapture);
                               videoIntent.PutExtra(Android.Provider.MediaStore.ExtraOutput, capturedVideoFromVideoIntent);
                            }
                        }
                    }
                }
                
                var intent = fileChooserParams.CreateIntent();
                intent.AddCategory(Android.Content.Intent.CategoryOpenable);

                List<string> types = new List<string>();
                foreach (var acceptType in fileChooserParams.GetAcceptTypes())
                {
                    var t = string.IsNullOrWhiteSpace(acceptType) ? null : acceptType.Split('/');
                    if (t != null)
                    {
                        var type = $"{t[0]}/*";
                        if (!types.Contains(type))
                        {
                            types.Add(type);
                        }
                    }
                }

                if (types.Count == 1)
                {
                    intent.SetType(types[0]);
                }
                else if (types.Count > 1)
                {
                    intent.SetType("*/*");
                    intent.PutExtra(Android.Content.Intent.ExtraMimeTypes, types.ToArray());
                }
                var chooserIntent = Intent.CreateChooser(intent, fileChooserParams.Title);
                
                // The plain picking intent is placed in this list as well as being the chooser's
                // target.
                List<Intent> intentList = new List<Intent>();
                intentList.Add(intent);
                
                if (imageIntent != null) {
                    if (fileChooserParams.GetAcceptTypes().Any(t => t.Contains("image"))) {
                        intentList.Add(imageIntent);
                    }
                }
                
                if (videoIntent != null) {
                    if (fileChooserParams.GetAcceptTypes().Any(t => t.Contains("video"))) {
                        intentList.Add(videoIntent);
                    }
                }

                // EXTRA_INITIAL_INTENTS adds the camera entries to the chooser beside the file
                // pickers.
                chooserIntent.PutExtra(Android.Content.Intent.ExtraInitialIntents, intentList.ToArray());
                
                requestCodes = requestCodes ?? new List<int>();
                
                // The returned code links this launch to OnFileChooserResult and is kept so
                // Dispose can unregister it.
                var requestCode = ActivityResultCallback.RegisterActivityResultCallback(OnFileChooserResult);
                requestCodes.Add(requestCode);
                context.StartActivityForResult(chooserIntent, requestCode);
            }
        }
        
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                UnregisterCallbacks();
            }
            
            base.Dispose(disposing);
        }
        
        /// <summary>
        /// Virtual so subclasses can change how results become URIs; FileChooserParams.ParseResult
        /// returns a Uri array, or null when the intent holds no usable result.
        /// </summary>
        protected virtual Java.Lang.Object ParseResult(Android.App.Result resultCode, Android.Content.Intent data)
        {
            var uris = FileChooserParams.ParseResult((int)resultCode, data);
            return uris;
        }

        private async Task OnActivityResult(Android.App.Result resultCode, Android.Content.Intent intentData, IValueCallback filePathCallback)
        {
            if (filePathCallback != null)
            {
                /* Para evitar el siguiente comportamiento
                 * "Ha ocurrido un evento inesperado de Android durante la subida de un archivo". 
                 */

                if (resultCode != Result.Ok)
                {
                    // A cancelled or failed pick still completes the WebView's callback with null,
                    // so the page is not left waiting.
                    filePathCallback.OnReceiveValue(null);
                    return;
                }
                
                Java.Lang.Object selectedFile = null;

                // Storage permission is requested after the pick; if it is denied, selectedFile
                // stays null and the callback receives null.
                var permissionStatus = await PermissionsService.Instance.RequestPermissionAsync(Permission.Storage);

                if (permissionStatus == PermissionStatus.Granted)
                {
                    selectedFile = ParseResult(resultCode, intentData);
                    
                    // Camera captures usually return no data URI, so the temp files are checked,
                    // image first, with video tried only when the image file is empty.
                    if (selectedFile == null)
                    {
                        if (this.cameraFileWebView != null && this.cameraFileWebView.Length() > 0)
                        {
                            if (UriHelper.TryCreate(cameraFileWebView, out var output))
                            {
                                selectedFile = new [] {output};
                            }
                        }
                        else if (this.cameraVideoWebView != null && this.cameraVideoWebView.Length() > 0)
                        {
                            if (UriHelper.TryCreate(cameraVideoWebView, out var output))
                            {
                                selectedFile = new [] {output};
                            }
                        }
                        
                        // Runs only on the camera fallback path, whether or not a temp file had
                        // content.
                        CameraHandler.Instance().Dispose();
                        GC.Collect();
                    }
                }
                // Completes the callback once for this result, possibly with null.
                filePathCallback.OnReceiveValue(selectedFile);
            }
        }

        /// <summary>
        /// Bridges the registered void callback to the async handler and passes whichever callback
        /// message holds when the result arrives.
        /// </summary>
        private async void OnFileChooserResult(Result resultCode, Intent intentData)
        {
            await OnActivityResult(resultCode, intentData, message);
        }
    }
}
