/*
 * Lets shared code run JavaScript in CaptchaWebView's native WebView and await the string result.
 * On attach, the renderer assigns its own evaluator to the element's EvaluateJavascript delegate.
 * That evaluator moves to the main thread and runs the script, and a JSCallback returns the
 * decoded value through a wait handle that the awaiting caller blocks on.
 */
using Android.Content;
using Android.Webkit;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Droid.Renderers;
using Java.Lang;
using Newtonsoft.Json;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(CaptchaWebView), typeof(CaptchaWebViewRenderer))]
namespace Brarovo.Solrivik.Droid.Renderers
{
    public class CaptchaWebViewRenderer : WebViewRenderer
    {
        /// <summary>
        /// Set on disposal so that an evaluation still queued for the main thread stops before it
        /// touches a released WebView.
        /// </summary>
        private bool isDisposed;

        public CaptchaWebViewRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.WebView> e)
        {
            base.OnElementChanged(e);

            if (e != null)
            {
                if (e.NewElement is CaptchaWebView xWebView)
                {
                    xWebView.EvaluateJavascript = OnEvaluateJavascript;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            isDisposed = true;

            base.Dispose(disposing);
        }

        private async Task<string> OnEvaluateJavascript(string js)
        {
            var reset = new ManualResetEvent(false);

            var response = string.Empty;
            
            Device.BeginInvokeOnMainThread(() =>
            {
                // After disposal, or when there is no native control, the handle is released at
                // once and the caller gets an empty string.
                if (isDisposed || Control == null)
                {
                    reset.Set();
                    return;
                }

                Control?.EvaluateJavascript(js, new JSCallback(r =>
                {
                    response = r;
                    reset.Set();
                }));
            });

            // Waiting on a pool thread keeps the main thread free to run the queued evaluation and
            // its callback.
            await Task.Run(() => { reset.WaitOne(); });

            return response;
        }

        private class JSCallback : Object, IValueCallback
        {
            private readonly System.Action<string> callback;

            public JSCallback(System.Action<string> callback)
            {
                this.callback = callback;
            }

            public void OnReceiveValue(Object value)
            {
                if (value != null)
                {
                    // The WebView reports results JSON-encoded, so a script that returns abc
                    // arrives as "abc" and is unwrapped here to abc.
                    callback?.Invoke(JsonConvert.DeserializeObject<string>(value.ToString()));
                }
            }
        }
    }
}
