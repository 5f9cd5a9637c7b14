/*
 * Routes an Android WebView's navigation, HTTP authentication, request interception, page-load and
 * download events for a PublicExtendedWebView. URLs that parse as share items go to the sharing
 * service instead of loading. Auth challenges from the app's base host are answered with stored
 * credentials. URLs the view marks as interceptable are served by an InetWebResourceResponse. On
 * every page start and finish it injects the renderer's script and evaluates the view's native
 * function, and downloads open a modal download page.
 */
using System;
using Android.Webkit;
using Brarovo.Solrivik.Droid.Renderers;
using Android.Graphics;
using Brarovo.Solrivik.Comun;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.Views;
using Brarovo.Solrivik.Helpers;
using Brarovo.Solrivik.Model;
using Brarovo.Solrivik.Pages;
using Brarovo.Solrivik.Service;
using Brarovo.Solrivik.Services;
using Brarovo.Solrivik.ViewModels;
using PCLCrypto;
using Xamarin.Forms;
using Java.Net;
using Uri = Android.Net.Uri;
using WebSettings = Android.Webkit.WebSettings;
using System.Threading.Tasks;

namespace Brarovo.Solrivik.Droid.Renderers
{
    public partial class PublicExtendedWebViewClient : WebViewClient, IDownloadListener
    {
        /// <summary>
        /// Decides which URLs ShouldInterceptRequest serves itself; cleared in Dispose.
        /// </summary>
        private PublicExtendedWebView extendedWebView;
     
        /// <summary>
        /// Supplies InjectJS; it becomes null after disposal, so calls on it use the
        /// null-conditional operator.
        /// </summary>
        private PublicExtendedWebViewRenderer renderer;
        
        private readonly ISharingService sharingService = DependencyService.Get<ISharingService>();

        private readonly IActionableUriService actionableUriService = DependencyService.Get<IActionableUriService>();
        
        private readonly Logger log = LoggerFactory.GetLogger(typeof(InetWebViewClient));

        private IDownloadService downloadService = DependencyService.Get<IDownloadService>();

        public PublicExtendedWebViewClient(PublicExtendedWebViewRenderer renderer, PublicExtendedWebView extendedWebView)
        {
            this.renderer = renderer;
            this.extendedWebView = extendedWebView;
        }

        [Obsolete]
        public override bool ShouldOverrideUrlLoading(Android.Webkit.WebView view, string url)
        {
            var uri = new System.Uri(url);

            // Returning true tells the WebView the app handled the URL, so the page does not
            // navigate to it.
            if (ShareItem.TryCreate(url, out ShareItem item))
            {
                sharingService.Share(item);
                return true;
            }

            // False lets the WebView load the URL itself.
            return false;
        }

        public override void OnReceivedHttpAuthRequest(Android.Webkit.WebView view, HttpAuthHandler handler, string host, string realm)
        {
            String username = CredentialsService.Username;
            String password = CredentialsService.Password;
            
            // Credentials are offered only when the challenging host equals the base URL's host,
            // compared ignoring case.
            if (string.Equals(host, new System.Uri(RouterUtils.GetBaseUrl()).Host, StringComparison.OrdinalIgnoreCase))
            {
                handler.Proceed(username, password);
            }

            base.OnReceivedHttpAuthRequest(view, handler, host, realm);
        }

        public override WebResourceResponse ShouldInterceptRequest(Android.Webkit.WebView view, IWebResourceRequest request)
        {
            // The url is null when the request or its Url is null, and that null is still passed
            // to IsInterceptableUrl.
            var url = request?.Url?.ToString();

            if (extendedWebView.IsInterceptableUrl(url))
            {
                return new InetWebResourceResponse(request); //single responsibility!
            }

            return base.ShouldInterceptRequest(view, request);
        }

        public override async void OnPageStarted(Android.Webkit.WebView view, string url, Bitmap favicon)
        {
            // Registering here routes downloads started by the page to OnDownloadStart.
            view.SetDownloadListener(this);
            
            base.OnPageStarted(view, url, favicon);
            // The script is injected on both start and finish. Because the method is async void,
            // the WebView callback returns before the evaluation completes.
            renderer?.InjectJS();

            await EvaluateJs(view);
        }

        public override  async void OnPageFinished(Android.Webkit.WebView view, string url)
        {
            base.OnPageFinished(view, url);
            
            renderer?.InjectJS();

            await EvaluateJs(view);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // The references are cleared only on an explicit dispose.
            if (disposing)
            {
                renderer = null;
                extendedWebView = null;
            }
        }

        /// <summary>
        /// Only the URL is used; user agent, content disposition, MIME type and length are ignored.
        /// </summary>
        public async void OnDownloadStart(string url, string userAgent, string contentDisposition, string mimetype, long contentLength)
        {
            await DownloadAttachment(url);
        }

        private async Task DownloadAttachment(string url)
         {
            try
            {
                // The name is resolved before the page is built, so the modal shows it.
                var fileName = await downloadService.GetFileNameAsync(url);
                
                var item = new DownloadItem(fileName, url);
                var downloadPage = new Brarovo.Solrivik.Pages.DownloadPage() { BindingContext = new Brarovo.Solrivik.ViewModels.DownloadViewModel(item, false) };

                await RootPage.Instance(null).ShowModalAsync(downloadPage);
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
        }

        public async Task EvaluateJs(Android.Webkit.WebView webView)
        {
            //uso una clase para poder tener la referencia del callback (javascript es asíncrono)
            JavascriptResult res = new JavascriptResult();
            var functionStr = PublicExtendedWebView.NativeFunction;
            // The result object is the IValueCallback the WebView invokes with the script's
            // result.
            webView.EvaluateJavascript(functionStr, res);

            await res.JsResult;
        }

        partial class JavascriptResult : Java.Lang.Object, IValueCallback
        {
            /// <summary>
            /// Bridges the Java callback to a Task. A TaskCompletionSource completes once, so each
            /// evaluation needs its own instance.
            /// </summary>
            TaskCompletionSource<string> source;
            public Task<string> JsResult
            {
                get
                {
                    return source.Task;
                }
            }

            public JavascriptResult()
            {
                source = new TaskCompletionSource<string>();
            }
        }
    }
}
