/*
 * Renders HtmlWebView on Android by showing either styled HTML or a URL in a native WebView, sized
 * to its content. Changes to content, base URL, colors or CSS rebuild a new WebViewSource whose
 * HTML starts with a generated style block. An OS theme change rewrites CssStyle, which in turn
 * triggers that rebuild. The nested ExtendedWebViewClient routes link taps to app actions or the
 * system browser, sets the height after load, and fetches image and video requests itself, adding
 * an Authorization header for GraphQL URLs.
 */
using Android.Content;
using Android.Views;
using Android.Webkit;
using Brarovo.Solrivik.Comun;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils.Globals;
using Brarovo.Solrivik.Comun.Views;
using Brarovo.Solrivik.Droid.Renderers;
using Brarovo.Solrivik.Droid.Utils;
using Brarovo.Solrivik.Services;
using Brarovo.Solrivik.Utils;
using System;
using System.ComponentModel;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(HtmlWebView), typeof(HtmlWebViewRenderer))]

namespace Brarovo.Solrivik.Droid.Renderers
{
    public class HtmlWebViewRenderer : WebViewRenderer
    {
        private Android.Webkit.WebView _webView;
        private HtmlWebView _xwebView;

        public HtmlWebViewRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.WebView> e)
        {
            base.OnElementChanged(e);

            if (e != null)
            {
                _xwebView = e.NewElement as HtmlWebView;
                _webView = Control;

                // Native setup runs only on first attach, because the same WebView is kept when
                // the element changes.
                if (e.OldElement == null)
                {
                    _webView.SetWebViewClient(new ExtendedWebViewClient(this, _xwebView));
                    _webView.VerticalScrollBarEnabled = false;
                    _webView.HorizontalScrollBarEnabled = false;
                    _webView.Settings.LoadsImagesAutomatically = true;

                    // Marking Move events as handled keeps them from reaching the WebView's own
                    // touch handling, so its content does not scroll.
                    _webView.Touch += (senderr, touch) =>
                    {
                        touch.Handled = touch.Event.Action == MotionEventActions.Move;
                    };
                }

                if (e.NewElement != null)
                {
                    // Unsubscribing first prevents a second handler on repeated element changes;
                    // the static event is released in Dispose.
                    App.UpdateOSAppTheme -= App_UpdateOSAppTheme;
                    App.UpdateOSAppTheme += App_UpdateOSAppTheme;
                    _xwebView = e.NewElement as HtmlWebView;
                    _webView.SetBackgroundColor(_xwebView.BackgroundColor.ToAndroid());
                    SetHtmlWebViewControl(_xwebView);
                }
            }

        }

        private void App_UpdateOSAppTheme(object sender, OSAppTheme e)
        {
            // Doubled braces are literal braces for String.Format, and {0} receives the theme's
            // bullet image URL. Only the link color differs between the dark and light styles.
            var style = Application.Current.RequestedTheme == OSAppTheme.Dark ? "a {{ color: rgb(98,98,98); }} li {{ margin-bottom: 20px;padding-left: 9px;}} ul {{padding-inline-start: 12px; list-style-image: url(\"{0}\");}}" : "a {{ color: rgb(255,255,255); }} li {{ margin-bottom: 20px;padding-left: 9px;}} ul {{padding-inline-start: 12px; list-style-image: url(\"{0}\");}}";
            // Assigning CssStyle raises a property change, which OnElementPropertyChanged turns
            // into a rebuilt source.
            _xwebView.CssStyle = String.Format(style, Globals.GetBulletListHtmlWebViewFromTheme());
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e != null)
            {
                // Styling changes also refresh the native background before the source is rebuilt.
                if (e.PropertyName.Equals(VisualElement.BackgroundColorProperty.PropertyName) ||
                    e.PropertyName.Equals(HtmlWebView.ColorProperty.PropertyName) ||
                    e.PropertyName.Equals(HtmlWebView.CssStyleProperty.PropertyName))
                {
                    Control.SetBackgroundColor(Element.BackgroundColor.ToAndroid());
                    SetHtmlWebViewControl(sender as HtmlWebView);
                }
            }

            if (e != null)
            {
                if (e.PropertyName.Equals(HtmlWebView.ContentProperty.PropertyName) ||
                    e.PropertyName.Equals(HtmlWebView.BaseUrlProperty.PropertyName))
                {
                    SetHtmlWebViewControl(sender as HtmlWebView);
                }
            }
        }

        private void SetHtmlWebViewControl(Xamarin.Forms.WebView newElement)
        {
            if (newElement is HtmlWebView element)
            {
                // IsHtml chooses between rendering Content as markup and loading Content as a URL.
                if (element.IsHtml)
                {
                    element.Source = new HtmlWebViewSource
                    {
                        Html = CreateStyledHtml(element.Content),
                        BaseUrl = element.BaseUrl
                    };

                    // The stylesheet link goes before the generated style block, so inline rules
                    // of equal specificity override the file.
                    if (!String.IsNullOrEmpty(element.CssFile))
                    {
                        ((HtmlWebViewSource)element.Source).Html = "<link rel=\"stylesheet\" href=\"" + element.CssFile + "\"> " + ((HtmlWebViewSource)element.Source).Html;
                    }
                }
                else
                {
                    element.Source = new UrlWebViewSource
                    {
                        Url = element.Content
                    };
                }
            }
        }

        public string CreateStyledHtml(string content)
        {
            // Style values are read from the stored _xwebView element.
            return "<style type =\"text/css\">" + CreateStyleString(_xwebView) + "</style>" + content;
        }

        private string CreateStyleString(HtmlWebView element)
        {
            // Builds four @font-face rules for the regular, bold, italic and bold-italic variants
            // of the element's font. It then adds body, paragraph and emphasis rules that map onto
            // those fonts, and appends the element's own CssStyle last so that it can override
            // them.
            var color = element.Color;
            var description = FontDescriptionUtils.CreateFontDescription(element.FontFamily);
            var myFont = HtmlFontUtils.CreateFontFace("MyFont", element.FontFamily);
            var myFontBold = HtmlFontUtils.CreateFontFace("MyFont-Bold", description.Bold);
            var myFontItalic = HtmlFontUtils.CreateFontFace("MyFont-Italic", description.Italic);
            var myFontBoldItalic = HtmlFontUtils.CreateFontFace("MyFont-BoldItalic", description.BoldItalic);
            var fontAttributtes = HtmlFontUtils.GetFontAttributes(element.FontFamily);

            // Color channels are doubles from 0 to 1, scaled and truncated to 0 to 255, e.g. R 0.5
            // becomes 127.
            var r = ((int)(color.R * 255)).ToString();
            var g = ((int)(color.G * 255)).ToString();
            var b = ((int)(color.B * 255)).ToString();
            string colorconvert = "rgb(" + r + "," + g + "," + b + ")";

            var bgColor = "transparent";

            StringBuilder sb = new StringBuilder();
            sb.Append(myFont);
            sb.Append(myFontBold);
            sb.Append(myFontItalic);
            sb.Append(myFontBoldItalic);
            sb.Append("body { background-color: " + bgColor + "; font-family: 'MyFont'; font-size:" + element.FontSize + ";" + fontAttributtes + "text-align: " + element.HorizontalTextAlignment + "; color :" + colorconvert + "; } ");
            // Commas are replaced so that cultures with a decimal comma still produce valid CSS,
            // e.g. 1,5 becomes 1.5.
            sb.Append("p {  margin-top: 20px; margin-bottom: 20px; line-height: " + element.LineSpacing.ToString().Replace(',', '.') + "; } ");
            sb.Append("strong { font-family: 'MyFont-Bold'; }");
            sb.Append("em { font-family: 'MyFont-Italic'; }");
            sb.Append("em strong , strong em { font-family: 'MyFont-BoldItalic';}");
            sb.Append(element.CssStyle);

            return sb.ToString();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Removing the handler from the static event lets the renderer be collected.
                App.UpdateOSAppTheme -= App_UpdateOSAppTheme;
                GC.Collect();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Holds the renderer and the element until disposal clears them.
        /// </summary>
        internal class ExtendedWebViewClient : WebViewClient
        {
            private HtmlWebView htmlWebView;
            private HtmlWebViewRenderer renderer;
            private readonly IActionableUriService actionableUriService = DependencyService.Get<IActionableUriService>();
            private readonly Logger log = LoggerFactory.GetLogger(typeof(ExtendedWebViewClient));

            public ExtendedWebViewClient(HtmlWebViewRenderer renderer, HtmlWebView htmlWebView)
            {
                this.renderer = renderer;
                this.htmlWebView = htmlWebView;
            }

            [Obsolete]
            public override bool ShouldOverrideUrlLoading(Android.Webkit.WebView view, string url)
            {
                // Every navigation is handled here and true is returned, so the WebView never
                // loads a followed link itself. App-action URIs run inside the app; anything else
                // opens externally on the main thread, and failures are only logged.
                var uri = new Uri(url);

                if (actionableUriService.ContainsAppAction(uri))
                {
                    actionableUriService.ExecuteAppAction(uri);
                }
                else
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        try
                        {
                            Device.OpenUri(uri);
                        }
                        catch (Exception ex)
                        {
                            log.WriteLine(ex);
                        }
                    });
                }

                return true;
            }

            public override async void OnPageFinished(Android.Webkit.WebView view, string url)
            {
                if (htmlWebView != null)
                {
                    // An ObjectDisposedException from a view disposed during the waits ends sizing
                    // without an error.
                    try
                    {
                        // Content height can still be 0 when this fires, so the code polls: one
                        // 100 ms wait, plus up to 12 more while the height stays 0, about 1.3 s at
                        // most. It then uses whatever height is reported.
                        await Task.Delay(100);

                        for (int i = 12; view.ContentHeight == 0 && i > 0; i--)
                        {
                            await Task.Delay(100);
                        }

                        htmlWebView.HeightRequest = view.ContentHeight;

                        // Empty content collapses the view regardless of the measured height.
                        if (String.IsNullOrEmpty(htmlWebView.Content))
                        {
                            htmlWebView.HeightRequest = 0;
                        }
                    }
                    catch (ObjectDisposedException)
                    {
                    }
                }
                base.OnPageFinished(view, url);
            }


            public override WebResourceResponse ShouldInterceptRequest(Android.Webkit.WebView view, IWebResourceRequest request)
            {
                // Only GET requests over http or https are fetched here. Anything else, and any
                // failure, returns null so the WebView loads the resource normally.
                if (request != null && request.Url?.Scheme != null && request.Method != null && request.Method.Equals("GET"))
                {
                    var scheme = request.Url.Scheme.Trim();
                    if (scheme.Equals("http") || scheme.Equals("https"))
                    {
                        try
                        {
                            var url = new Java.Net.URL(request.Url.ToString());
                            var urlConnection = url.OpenConnection();

                            // GraphQL URLs get an Authorization header: the bearer value when
                            // IsOpenAMoAuth is set, and the basic value otherwise.
                            if (Comun.Utils.RouterUtils.IsGraphQLUrl(request.Url.ToString()) && Globals.IsOpenAMoAuth)
                                urlConnection.SetRequestProperty(HttpRequestHeader.Authorization.ToString(),
                                CredentialsService.AuthenticationBearerHeaderValue?.ToString());
                            else if (Comun.Utils.RouterUtils.IsGraphQLUrl(request.Url.ToString()))
                            urlConnection.SetRequestProperty(HttpRequestHeader.Authorization.ToString(),
                                CredentialsService.AuthenticationBasicHeaderValue?.ToString());

                            if (urlConnection.ContentType != null)
                            {
                                // Only responses whose content type mentions image or video are
                                // served from this connection; other types return null and the
                                // WebView fetches them itself.
                                if (urlConnection.ContentType.Contains("image") || urlConnection.ContentType.Contains("video"))
                                {
                                    // The header named encoding supplies the charset, and the
                                    // connection's input stream is handed to the WebView as the
                                    // body.
                                    return new WebResourceResponse(
                                        urlConnection.ContentType,
                                        urlConnection.GetHeaderField("encoding"),
                                        urlConnection.InputStream);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            log.WriteLine(ex);
                        }
                    }
                }

                return null;
            }
            protected override void Dispose(bool disposing)
            {
                base.Dispose(disposing);

                if (disposing)
                {
                    renderer = null;
                    htmlWebView = null;
                }
            }
        }
    }
}
