/*
 * Renders PublicExtendedWebView and configures the native WebView once, when it first gets an
 * element. It enables JavaScript and DOM storage and sets the user agent from RouterUtils. File
 * and content access are allowed but file URLs cannot reach other origins, and zoom is off. It
 * attaches PublicExtendedWebViewClient and ChromeFullScreenVideoClient and turns cookies on.
 * InjectJS runs the NativeFunction script in the loaded page until the renderer is disposed.
 */
using System;
using Android.Content;
using Android.Webkit;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.Views;
using Java.Interop;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Brarovo.Solrivik.Droid.Renderers
{
    public class PublicExtendedWebViewRenderer : WebViewRenderer
    {
        /// <summary>
        /// Set in Dispose and checked by InjectJS, so no script is loaded into a torn-down control.
        /// </summary>
        private bool isDisposed;

        /// <summary>
        /// Adapts the native value callback to a .NET Action, passing the received value as a
        /// string.
        /// </summary>
        internal class JavascriptCallback : Java.Lang.Object, IValueCallback
        {
            private Action<string> _callback;

            public JavascriptCallback(Action<string> callback)
            {
                _callback = callback;
            }

            public void OnReceiveValue(Java.Lang.Object value)
            {
                _callback?.Invoke(Convert.ToString(value));
            }
        }
        /// <summary>
        /// Static, so all renderer instances share it and the element attached most recently is the
        /// one used.
        /// </summary>
        private static PublicExtendedWebView _xwebView;
        private Android.Webkit.WebView _webView;

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.WebView> e)
        {
            base.OnElementChanged(e);

            _xwebView = e.NewElement as PublicExtendedWebView;
            _webView = Control;

            var context = Context as Android.App.Activity;
            // No old element means this is the first attach, so the settings and clients are
            // applied once per native control.
            if (e.OldElement == null)
            {
                InitializeWebView();
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            isDisposed = true;
        }

        void InitializeWebView()
        {
            _webView.Settings.JavaScriptEnabled = true;
            _webView.Settings.DomStorageEnabled = true;
            _webView.Settings.UserAgentString = RouterUtils.GetUserAgent();
            _webView.Settings.AllowUniversalAccessFromFileURLs = false;
            _webView.Settings.AllowFileAccess = true;
            _webView.Settings.AllowContentAccess = true;
            _webView.Settings.AllowFileAccessFromFileURLs = false;
            _webView.Settings.LoadsImagesAutomatically = true;
            _webView.Settings.BuiltInZoomControls = false;
            _webView.Settings.SetSupportZoom(false);

            _webView.SetWebViewClient(new PublicExtendedWebViewClient(this, _xwebView));
            // ChromeFullScreenVideoClient needs an Activity; the cast gives null if Context is not
            // one.
            _webView.SetWebChromeClient(new ChromeFullScreenVideoClient(Context as Android.App.Activity));

            // CookieManager.Instance is process-wide, so this affects every WebView in the app.
            CookieManager.Instance.SetAcceptCookie(true);
        }

        internal void InjectJS()
        {
            if (!isDisposed)
            {
                // A "javascript:" URL runs the script inside the currently loaded page rather than
                // navigating away.
                Control?.LoadUrl($"javascript: {PublicExtendedWebView.NativeFunction}");
            }
        }
    }
}
