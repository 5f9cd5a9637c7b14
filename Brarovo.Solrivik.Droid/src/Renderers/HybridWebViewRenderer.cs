/*
 * Renders the shared HybridWebView control as an Android WebView. It forwards the element's
 * script, back and forward requests to the native view and reports back/forward availability in
 * return. InitializeWebView builds and configures the view once, when Control is still null.
 * OnElementChanged then loads the element's HtmlSource in preference to its Uri, and later
 * property changes reload content, replace cookies or update the orientation field.
 * InetWebViewClient routes each navigation to the external browser, an app action, a download, a
 * new page or the same view, and when FirstWebView has child views it resets WebView back to
 * FirstWebView. XamarinJSInterface is exposed to page script under the name "Android" and reaches
 * the renderer through a weak reference.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using AndroidX.WebKit;
using Brarovo.Solrivik.Comun;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Droid.Renderers;
using Brarovo.Solrivik.Model;
using Brarovo.Solrivik.Pages;
using Brarovo.Solrivik.Services;
using Brarovo.Solrivik.Service;
using Brarovo.Solrivik.ViewModels;
using Java.Interop;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Application = Xamarin.Forms.Application;
using Color = Android.Graphics.Color;
using CookieManager = Android.Webkit.CookieManager;
using Device = Xamarin.Forms.Device;
using LinearLayout = Android.Widget.LinearLayout;
using Uri = System.Uri;
using WebView = Android.Webkit.WebView;

[assembly: ExportRenderer(typeof(HybridWebView), typeof(HybridWebViewRenderer))]

namespace Brarovo.Solrivik.Droid.Renderers
{
    public class HybridWebViewRenderer : ViewRenderer<HybridWebView, WebView>
    {
        /// <summary>
        /// Set in Dispose whether or not disposing is true, and checked by InjectJS so that no
        /// script is loaded into a released control.
        /// </summary>
        private bool isDisposed;

        /// <summary>
        /// Copied from the element when a view is built. When true, OnPageFinished skips injecting
        /// HybridWebView.NativeFunction.
        /// </summary>
        public bool IsLiveStreaming;

        /// <summary>
        /// Updated when the element's OrientationModeProperty changes and in
        /// CreateNewInstanceWebView. InitializeWebView does not assign it.
        /// </summary>
        public DeviceOrientation OrientationMode;
        /// <summary>
        /// The view that LoadHtmlSource, LoadUrl and the multiple-window setting act on.
        /// InitializeWebView sets it and it becomes Control. CreateNewInstanceWebView replaces it
        /// and ResetToFirstWebview points it back at FirstWebView, while Control keeps the original
        /// view.
        /// </summary>
        public WebView WebView { get; set; }

        /// <summary>
        /// Read by InetWebViewClient. When this view has child views, navigations are treated as
        /// coming from an extra view, and WebView is later reset to this one.
        /// </summary>
        public WebView FirstWebView { get; set; }

        /// <summary>
        /// Copied from the new element in OnElementChanged.
        /// </summary>
        public Action CloseAction { get; set; }

        public HybridWebViewRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<HybridWebView> e)
        {
            base.OnElementChanged(e);

            // Control is null only before the first native view exists, so the WebView is built
            // once and reused when the element is swapped. InitializeWebView reads Element, which
            // the base call has already set to the new element.
            if (Control == null)
            {
                InitializeWebView();
                SetNativeControl(WebView);
            }

            // Detaching the old element stops it from driving this control after a swap. Cleanup
            // lets it release what it holds.
            if (e != null && e.OldElement != null)
            {
                Control.RemoveJavascriptInterface("XamarinJSInterface");
                e.OldElement.JavaScriptLoadRequested -= OnJavascriptRequested;
                e.OldElement.GoBackRequested -= OnGoBackRequested;
                e.OldElement.GoForwardRequested -= OnGoForwardRequested;
                e.OldElement.Cleanup();
            }

            if (e != null && e.NewElement != null)
            {
                e.NewElement.JavaScriptLoadRequested += OnJavascriptRequested;
                e.NewElement.GoBackRequested += OnGoBackRequested;
                e.NewElement.GoForwardRequested += OnGoForwardRequested;
                CloseAction = e.NewElement.CloseAction;
                
                // HtmlSource takes priority over Uri. If both are null, nothing is loaded until a
                // property change arrives.
                if (e.NewElement.HtmlSource != null)
                {
                    LoadHtmlSource(e.NewElement.HtmlSource);
                }
                else if (e.NewElement.Uri != null)
                {
                    LoadUri(e.NewElement.Uri, e.NewElement.Headers);
                }
            }
        }
        
        /// <summary>
        /// Unsubscribes from element events and loads about:blank so the page stops running. It
        /// also restores the light AppTheme on the context, because InitializeWebView may have
        /// switched it to AppDarkTheme.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && Element != null)
            {
                Element.JavaScriptLoadRequested -= OnJavascriptRequested;
                Element.GoBackRequested -= OnGoBackRequested;
                Element.GoForwardRequested -= OnGoForwardRequested;

                WebView.LoadUrl("about:blank");
            }
            
            if (Context != null)
            {
                Context.SetTheme(Resource.Style.AppTheme);
                 
            }

            isDisposed = true;
            base.Dispose(disposing);
        }


        /// <summary>
        /// Handles one property per notification. An HtmlSource change needs both a source and a
        /// WebView, and a Uri change needs an existing Control. A cookie change replaces the whole
        /// cookie store, and an orientation change only updates the field.
        /// </summary>
        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e != null && e.PropertyName == HybridWebView.HtmlSourceProperty.PropertyName)
            {
                if (Element?.HtmlSource != null && WebView != null)
                {
                    LoadHtmlSource(Element.HtmlSource);
                }
            }
            else if (e != null && e.PropertyName == HybridWebView.UriProperty.PropertyName && Control != null)
            {
                LoadUri(Element.Uri, Element.Headers);
            }
            else if (e != null && e.PropertyName == HybridWebView.CookiesProperty.PropertyName)
            {
                UpdateCookies();
            }
            else if (e != null && e.PropertyName == HybridWebView.OrientationModeProperty.PropertyName)
            {
                OrientationMode = Element.OrientationMode;
            }
        }

        /// <summary>
        /// With a base URL, relative links and scripts in the HTML resolve against BaseUrl and the
        /// history URL is left null. Without one, the HTML is loaded with no origin. Back/forward
        /// flags are refreshed afterwards in both cases.
        /// </summary>
        protected void LoadHtmlSource(HtmlSource htmlSource)
        {
            if (htmlSource != null && WebView != null)
            {
                if (htmlSource.ContainsBaseUrl)
                {
                    WebView.LoadDataWithBaseURL(htmlSource.BaseUrl, htmlSource.Html, "text/html",
                        "UTF-8", null);
                }
                else
                {
                    WebView.LoadData(htmlSource.Html, "text/html", "UTF-8");
                }

                UpdateCanGoBackForward();
            }
        }

        /// <summary>
        /// When the URL matches the target-blank rule, multiple-window support is switched on
        /// before loading, so the WebView asks its chrome client for a new window instead of
        /// loading such links in place. This method loads through Control, not through the current
        /// WebView, and sends the given headers with the request.
        /// </summary>
        public void LoadUri(Uri uri, IDictionary<string, string> headers)
        {
            if (uri != null && !string.IsNullOrEmpty(uri.AbsoluteUri))
            {
                if (RouterUtils.IsUrlTargetBlankCreateWebView(uri.AbsoluteUri))
                {
                    WebView?.Settings?.SetSupportMultipleWindows(true);
                }
                
                Control.LoadUrl(uri.AbsoluteUri, headers);
                
                UpdateCanGoBackForward();
            }
        }

        /// <summary>
        /// Same multiple-window rule as LoadUri, but it loads into the current WebView. It sends
        /// the element's headers, or an empty dictionary when the element or its headers are
        /// missing, and does nothing for a null or empty URL.
        /// </summary>
        public void LoadUrl(string url)
        {
            if (!string.IsNullOrEmpty(url))
            {
                if (RouterUtils.IsUrlTargetBlankCreateWebView(url))
                {
                    WebView?.Settings?.SetSupportMultipleWindows(true);
                }

                WebView?.LoadUrl(url, Element?.Headers ?? new Dictionary<string, string>());     
            }
        }

        /// <summary>
        /// Builds the first view with JavaScript and DOM storage on, file-URL cross access off and
        /// caching disabled. The context theme follows the app's requested theme. The same
        /// InetWebViewClient instance serves as both page client and download listener.
        /// </summary>
        private void InitializeWebView()
        {
            WebView = new WebView(Forms.Context)
            {
                LayoutParameters = new ViewGroup.LayoutParams(LinearLayout.LayoutParams.MatchParent,
                    LinearLayout.LayoutParams.MatchParent)
            };

            WebView.Settings.JavaScriptEnabled = true;
            WebView.Settings.DomStorageEnabled = true;
            WebView.Settings.UserAgentString = RouterUtils.GetUserAgent();
            WebView.Settings.AllowUniversalAccessFromFileURLs = false;
            WebView.Settings.AllowFileAccess = true;
            WebView.Settings.AllowContentAccess = true;
            WebView.Settings.AllowFileAccessFromFileURLs = false;
            WebView.Settings.LoadsImagesAutomatically = true;
            WebView.Settings.UseWideViewPort = true;
            WebView.Settings.LoadWithOverviewMode = true;
            WebView.Settings.CacheMode = CacheModes.NoCache;
            // Clears the process-wide cookie store, so the first view starts without a session.
            // Cookies are restored only through UpdateCookies when the element's Cookies property
            // changes.
            CookieManager.Instance.RemoveAllCookies(null);
            
            if (Application.Current.RequestedTheme == OSAppTheme.Dark)
            {
                Context.SetTheme(Resource.Style.AppDarkTheme);
            } else {
                Context.SetTheme(Resource.Style.AppTheme);
            }

            // Force-dark calls are guarded because older WebView providers do not support these
            // features. The darkening-only strategy makes the page's own dark styles apply instead
            // of algorithmic darkening.
            if (WebViewFeature.IsFeatureSupported(WebViewFeature.ForceDark))
            {    
                WebSettingsCompat.SetForceDark(WebView.Settings, Application.Current.RequestedTheme == OSAppTheme.Dark
                    ? WebSettingsCompat.ForceDarkOn
                    : WebSettingsCompat.ForceDarkOff);
            }

            if (WebViewFeature.IsFeatureSupported(WebViewFeature.ForceDarkStrategy))
            {
                WebSettingsCompat.SetForceDarkStrategy(WebView.Settings,
                    WebSettingsCompat.DarkStrategyWebThemeDarkeningOnly);
            }

            // Zoom controls are enabled only when the element asks for them, and stay at WebView
            // defaults otherwise.
            if (Element.EnableZoom)
            {               
               WebView.Settings.BuiltInZoomControls = true;
               WebView.Settings.SetSupportZoom(true);
            }

            // Page script reaches the bridge methods as window.Android, for example
            // window.Android.call("msg").
            WebView.AddJavascriptInterface(new XamarinJSInterface(this, Element), "Android");

            IsLiveStreaming = Element.IsLiveStreaming;

            var webViewClient = new InetWebViewClient(this, Element);
            WebView.SetWebViewClient(webViewClient);
            WebView.SetWebChromeClient(new InetWebChromeClient(this.Context as Activity, this));
            WebView.SetDownloadListener(webViewClient);
            WebView.SetBackgroundColor(Color.Transparent);
        }

        /// <summary>
        /// Builds a replacement view on the given context with the same settings as
        /// InitializeWebView, except that it keeps the cache mode and does not clear cookies, so
        /// the current session carries over. It also copies OrientationMode. It only replaces
        /// WebView; Control and the view hierarchy are left as they are.
        /// </summary>
        public void CreateNewInstanceWebView(Context context)
        {
            WebView = new WebView(context)
            {
                LayoutParameters = new ViewGroup.LayoutParams(LinearLayout.LayoutParams.MatchParent,
                    LinearLayout.LayoutParams.MatchParent)
            };

            WebView.Settings.JavaScriptEnabled = true;
            WebView.Settings.DomStorageEnabled = true;
            WebView.Settings.UserAgentString = RouterUtils.GetUserAgent();
            WebView.Settings.AllowUniversalAccessFromFileURLs = false;
            WebView.Settings.AllowFileAccess = true;
            WebView.Settings.AllowContentAccess = true;
            WebView.Settings.AllowFileAccessFromFileURLs = false;
            WebView.Settings.LoadsImagesAutomatically = true;
            WebView.Settings.UseWideViewPort = true;
            WebView.Settings.LoadWithOverviewMode = true;

            if (Application.Current.RequestedTheme == OSAppTheme.Dark)
            {
                Context.SetTheme(Resource.Style.AppDarkTheme);
            } else {
                Context.SetTheme(Resource.Style.AppTheme);
            }

            if (WebViewFeature.IsFeatureSupported(WebViewFeature.ForceDark))
            {    
                WebSettingsCompat.SetForceDark(WebView.Settings, Application.Current.RequestedTheme == OSAppTheme.Dark
                    ? WebSettingsCompat.ForceDarkOn
                    : WebSettingsCompat.ForceDarkOff);
            }

            if (WebViewFeature.IsFeatureSupported(WebViewFeature.ForceDarkStrategy))
            {
                WebSettingsCompat.SetForceDarkStrategy(WebView.Settings,
                    WebSettingsCompat.DarkStrategyWebThemeDarkeningOnly);
            }

            if (Element.EnableZoom)
            {
                WebView.Settings.BuiltInZoomControls = true;
                WebView.Settings.SetSupportZoom(true);
            }

            WebView.AddJavascriptInterface(new XamarinJSInterface(this, Element), "Android");

            IsLiveStreaming = Element.IsLiveStreaming;
            OrientationMode = Element.OrientationMode;

            var webViewClient = new InetWebViewClient(this, Element);
            WebView.SetWebViewClient(webViewClient);
            WebView.SetWebChromeClient(new InetWebChromeClient(this.Context as Activity, this));
            WebView.SetDownloadListener(webViewClient);
            WebView.SetBackgroundColor(Color.Transparent);
        }


        /// <summary>
        /// Loads HybridWebView.NativeFunction as a javascript: URL, for example "javascript: "
        /// followed by the function source. It runs in Control, not in the current WebView.
        /// </summary>
        internal void InjectJS()
        {
            if (!isDisposed && Control != null)
            {
                Control.LoadUrl(string.Format("javascript: {0}", HybridWebView.NativeFunction));
            }
        }

        /// <summary>
        /// Replaces the whole cookie store with the element's list. Each entry becomes "name=value"
        /// under its domain, for example Name "sid", Value "42" gives "sid=42". A null list leaves
        /// the store empty.
        /// </summary>
        private void UpdateCookies()
        {
            CookieManager.Instance.SetAcceptCookie(true);
            CookieManager.Instance.RemoveAllCookies(null);
            if (Element.Cookies != null)
            {
                foreach (var cookie in Element.Cookies)
                {
                    CookieManager.Instance.SetCookie(cookie.Domain, $"{cookie.Name}={cookie.Value}");
                }
            }
        }

        /// <summary>
        /// Pushes the history state of Control to the element, so bindings for back and forward
        /// buttons follow the native view.
        /// </summary>
        public void UpdateCanGoBackForward()
        {
            if (Element != null && Control != null)
            {
                Element.OnCanGoBackChanged(Control.CanGoBack());
                Element.OnCanGoForwardChanged(Control.CanGoForward());
            }
        }

        /// <summary>
        /// The request can come from any thread, but the WebView must be touched on the UI thread.
        /// The null callback discards the script's result.
        /// </summary>
        private void OnJavascriptRequested(object sender, string script)
        {
            Device.BeginInvokeOnMainThread(() => { Control?.EvaluateJavascript(script, null); });
        }

        /// <summary>
        /// The flags are refreshed even when there is no history to move through, so the element
        /// always ends in step with Control.
        /// </summary>
        private void OnGoBackRequested(object sender, EventArgs e)
        {
            if (Control != null && Control.CanGoBack())
            {
                Control.GoBack();
            }

            UpdateCanGoBackForward();
        }

        /// <summary>
        /// Mirrors OnGoBackRequested for forward history.
        /// </summary>
        private void OnGoForwardRequested(object sender, EventArgs e)
        {
            if (Control != null && Control.CanGoForward())
            {
                Control.GoForward();
            }

            UpdateCanGoBackForward();
        }
    }
    
    /// <summary>
    /// Routes navigations and downloads for a renderer and its element. It holds both until
    /// disposed, and services are resolved once, when it is constructed.
    /// </summary>
    internal class InetWebViewClient : WebViewClient, IDownloadListener
    {
        private const string TAG = "InetWebViewClient";
        
        private HybridWebView hybridWebView;
        private HybridWebViewRenderer renderer;
        private readonly IActionableUriService actionableUriService = DependencyService.Get<IActionableUriService>();
        private readonly Logger log = LoggerFactory.GetLogger(typeof(InetWebViewClient));
        private readonly IDownloadService downloadService = DependencyService.Get<IDownloadService>();

        public InetWebViewClient(HybridWebViewRenderer renderer, HybridWebView hybridWebView)
        {
            this.renderer = renderer;
            this.hybridWebView = hybridWebView;
        }

        /// <summary>
        /// Returns true on every path, so the WebView never loads the URL on its own. Each branch
        /// either loads the URL itself or hands it off, and then refreshes the back/forward flags.
        /// </summary>
        [Obsolete]
        public override bool ShouldOverrideUrlLoading(WebView view, string url)
        {
            NativeLogService.WriteLog("App", "-------- WebView ShouldOverrideUrlLoading: " + url);
            if (url.Contains("https://teams.microsoft.com"))
            {
                url = url.Replace("https", "msteams");
            }

            // External links open in the system handler on the main thread. The element's
            // CloseAction runs, and any extra view is dropped.
            if (RouterUtils.IsUrlShowExternal(url))
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    //Open Link in Browser
                    Device.OpenUri(new Uri(url));
                });
                hybridWebView.CloseAction?.Invoke();
                
                if (HasMoreViews())
                {
                    ResetToFirstWebview();
                }
                
                return true;
            }

            // Only absolute URLs that the action service claims are handled here. Downloadable
            // files start DownloadAttachment without awaiting it, so the method returns at once;
            // other actions run directly.
            if (Uri.TryCreate(url, UriKind.Absolute, out var URI) && actionableUriService.ContainsAppAction(URI))
            {
                if (actionableUriService.ContainsDownloadableFile(URI))
                {
                    DownloadAttachment(url);
                }
                else
                {
                    actionableUriService.ExecuteAppAction(URI);
                }

                if (HasMoreViews())
                {
                    ResetToFirstWebview();
                }

                return true;
            }
            
            // With extra views open, PDF URLs load in the view that raised the event. Any other
            // URL opens a new page through the page service, and the extra views are discarded.
            // With no extra views, the URL loads in place with the element's headers.
            if (HasMoreViews() && RouterUtils.IsPDFUrl(url))
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    view.LoadUrl(url, hybridWebView.Headers);
                });
            }
            
            else if (HasMoreViews())
            {
                var pageService = Facades.Get<IPageService>();
                pageService.OpenNewWebView(url, true);         
                ResetToFirstWebview();
            }
            
            else
            {
                view.LoadUrl(url, hybridWebView.Headers);
            }
            
            renderer.UpdateCanGoBackForward();

            return true;
        }

        /// <summary>
        /// Supplies the element's BasicAuthentication user and password only when
        /// HybridWebViewUtils accepts the host, then calls the base handler.
        /// </summary>
        public override void OnReceivedHttpAuthRequest(WebView view, HttpAuthHandler handler, string host,
            string realm)
        {
            if (HybridWebViewUtils.CanBeAutenticated(hybridWebView, host))
            {   
                handler.Proceed(hybridWebView.BasicAuthentication.User, hybridWebView.BasicAuthentication.Password);
            }

            base.OnReceivedHttpAuthRequest(view, handler, host, realm);
        }
        
        
        /// <summary>
        /// Runs off the UI thread. Interceptable URLs get an InetWebResourceResponse built from the
        /// request. For all other URLs, each element header missing from the request's header map
        /// is added, a header already present keeps its value, and errors on one key do not stop
        /// the rest.
        /// </summary>
        public override WebResourceResponse ShouldInterceptRequest(WebView view, IWebResourceRequest request) {

            if (HybridWebViewUtils.IsInterceptableUrl(hybridWebView, request?.Url?.ToString()))
            {
                return new InetWebResourceResponse(request);
            }
            else
            {
                if (hybridWebView?.Headers?.Keys != null)
                {
                    foreach (string key in hybridWebView?.Headers?.Keys)
                    {
                        try
                        {
                            var value = "";
                            hybridWebView.Headers.TryGetValue(key, out value);

                            bool containsKey = request.RequestHeaders.ContainsKey(key);
                            if (!containsKey)
                                request.RequestHeaders.Add(key, value);
                        } catch (Exception) { }
                    }
                }
            }

            return base.ShouldInterceptRequest(view, request);
        }

        /// <summary>
        /// Re-registers this client as download listener on the view that started loading, which
        /// may be a newly created instance, and raises the element's loading flag.
        /// </summary>
        public override void OnPageStarted(WebView view, string url, Bitmap favicon)
        {
            view.SetDownloadListener(this);
            hybridWebView?.SetLoading(true);
            NativeLogService.WriteLog("App", "-------- WebView OnPageStarted: " + url);
            base.OnPageStarted(view, url, favicon);
        }

        /// <summary>
        /// Clears the loading flag, refreshes the flags and injects the native bridge unless live
        /// streaming is active. It enables multiple windows for target-blank pages, and errors in
        /// these steps are ignored. The finally block always runs the login-page check.
        /// </summary>
        public override void OnPageFinished(WebView view, string url)
        {
            try
            {
                hybridWebView?.SetLoading(false);
                renderer?.UpdateCanGoBackForward();

                if (!renderer.IsLiveStreaming)
                {
                    renderer?.InjectJS();
                }
                
                if (RouterUtils.IsUrlTargetBlankCreateWebView(url))
                {
                    renderer?.WebView?.Settings?.SetSupportMultipleWindows(true);
                }
            }
            catch (Exception)
            {
            }

            finally
            {
                base.OnPageFinished(view, url);
                // Reads the "loginPathPage" entry from the OpenAM configuration dictionary. A URL
                // containing it hides the screen behind the loader and runs the element's login
                // injection script.
                var openAMLoginURL =
                    (ConfigurationFacade.Configuration.OpenAM as Dictionary<string, object>)["loginPathPage"]
                        .ToString();
                if (url.Contains(openAMLoginURL))
                {
                    hybridWebView?.SetLoadingHideScreen(true);
                    view.EvaluateJavascript(HybridWebView.CallInjectOpenAMFunction(), null);
                }

                NativeLogService.WriteLog("App", "-------- WebView OnPageFinished: " + url);
            }
        }

        /// <summary>
        /// Dropping the references keeps a disposed client from holding the renderer and element
        /// alive.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                renderer = null;
                hybridWebView = null;
            }
        }

        public override void OnPageCommitVisible(WebView view, string url)
        {
            base.OnPageCommitVisible(view, url);
            NativeLogService.WriteLog("App", "-------- WebView OnPageCommitVisible: " + url);
        }
        
        /// <summary>
        /// Listener callbacks return void, hence async void. Failures are caught and logged inside
        /// DownloadAttachment.
        /// </summary>
        public async void OnDownloadStart(string url, string userAgent, string contentDisposition, string mimetype, long contentLength)
        {
            await DownloadAttachment(url);
        }

        /// <summary>
        /// The cookie string for the URL is passed to the file-name lookup and attached to the item
        /// only when the URL qualifies for cookie downloads; otherwise an empty string is passed.
        /// Once the modal download page is shown, any extra views are dropped, and every failure is
        /// only logged.
        /// </summary>
        private async Task DownloadAttachment(string url)
        {
            try
            {
                Tracker.TrackEventInfo(TAG, nameof(DownloadAttachment), "Download File Attachment", "WEBVIEW", url);
            
                var cookies = GetAllCookies(url);
                var fileName = await downloadService.GetFileNameAsync(url,
                    RouterUtils.IsUrlDownloadCookies(url) ? cookies : string.Empty);
                var downloadItem = new DownloadItem(fileName, url);
                if (RouterUtils.IsUrlDownloadCookies(url)) downloadItem.Cookies = cookies;
                
                var downloadPage = new DownloadPage {BindingContext = new DownloadViewModel(downloadItem, false)};
                await RootPage.Instance().ShowModalAsync(downloadPage);
                if (HasMoreViews())
                {
                    ResetToFirstWebview();
                }
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
        }
        
        /// <summary>
        /// True only when FirstWebView exists and has at least one child view. For example, a null
        /// FirstWebView makes ChildCount null and the result false, and any exception also gives
        /// false.
        /// </summary>
        private bool HasMoreViews()
        {
            try
            {
                return renderer?.FirstWebView?.ChildCount != null 
                       && (renderer.FirstWebView as ViewGroup).ChildCount > 0;      
            }
            catch
            {
                return false;
            }
        }
        
        /// <summary>
        /// Removes every child view and points the renderer's WebView back at FirstWebView. Every
        /// caller checks HasMoreViews first, which ensures FirstWebView is not null.
        /// </summary>
        private void ResetToFirstWebview()
        {
            (renderer.FirstWebView as ViewGroup).RemoveAllViews();
            renderer.WebView = renderer.FirstWebView;
        }
        
        /// <summary>
        /// Returns the cookie header for the URL in "a=1; b=2" form, or null when the store has no
        /// cookies for it.
        /// </summary>
        private string GetAllCookies(string url)
        {
            return CookieManager.Instance.GetCookie(url);
        }
    }
    
    /// <summary>
    /// Methods marked JavascriptInterface run on a WebView background thread, not the UI thread.
    /// The renderer is held weakly so the page binding does not keep it alive, while the element
    /// and context are held strongly.
    /// </summary>
    internal class XamarinJSInterface : Java.Lang.Object
    {
        private readonly WeakReference<HybridWebViewRenderer> weakHybridWebViewRenderer;
        private HybridWebView hybridWebView;
        private Context context;

        public XamarinJSInterface(HybridWebViewRenderer hybridWebViewRenderer, HybridWebView hybridWebView)
        {
            weakHybridWebViewRenderer = new WeakReference<HybridWebViewRenderer>(hybridWebViewRenderer);
            context = hybridWebViewRenderer.Context;
            this.hybridWebView = hybridWebView;
        }

        /// <summary>
        /// Places the text on the clipboard as plain text under the label "label". Any failure is
        /// ignored, so the page gets no error.
        /// </summary>
        [JavascriptInterface]
        [Export("copyToClipboard")]
        public void CopyToClipboard(string textToCopy)
        {
            try
            {
                var clipboard = (ClipboardManager) context.GetSystemService(Context.ClipboardService);
                ClipData clip = ClipData.NewPlainText("label", textToCopy);
                clipboard.PrimaryClip = clip;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Forwards the page's message to the element only while the renderer is still alive. The
        /// call runs on the bridge thread.
        /// </summary>
        [JavascriptInterface]
        [Export("call")]
        public void Call(string message)
        {
            if (weakHybridWebViewRenderer != null && weakHybridWebViewRenderer.TryGetTarget(out HybridWebViewRenderer hybridRenderer))
            {
                hybridRenderer?.Element?.MessageReceived(message);
            }
        }

        /// <summary>
        /// Maps the app language to a page locale: "es" gives "es-ES", and every other language
        /// gives "en-GB".
        /// </summary>
        [JavascriptInterface]
        [Export("getCurrentLocale")]
        public string GetCurrentLocale()
        {
            if (LocalizeService.GetLanguage().Equals("es"))
            {
                return "es-ES";
            }

            return "en-GB";
        }
        
        [JavascriptInterface]
        [Export("getCurrentCurrency")]
        public string GetCurrentCurrency()
        {
            return "EUR";
        }
        
        /// <summary>
        /// Writes the message to console output.
        /// </summary>
        [JavascriptInterface]
        [Export("showToast")]
        public void ShowToast(string message)
        {
            Console.WriteLine(message);
        }

        /// <summary>
        /// Runs the element's CloseAction on the main thread, because bridge calls arrive on a
        /// background thread.
        /// </summary>
        [JavascriptInterface]
        [Export("handleClose")]
        public void HandleClose()
        {
            if (weakHybridWebViewRenderer != null && weakHybridWebViewRenderer.TryGetTarget(out HybridWebViewRenderer hybridRenderer))
            {
                Device.BeginInvokeOnMainThread(() => { hybridRenderer?.Element?.CloseAction?.Invoke(); });
            }
        }

        /// <summary>
        /// Passes the status straight to the element from the bridge thread.
        /// </summary>
        [JavascriptInterface]
        [Export("setLoadingHideScreen")]
        public void SetLoadingHideScreen(bool status)
        {
            hybridWebView?.SetLoadingHideScreen(status);
        }
    }
}
