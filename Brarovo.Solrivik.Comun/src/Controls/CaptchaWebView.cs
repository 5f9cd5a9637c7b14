using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    /// <summary>
    /// Web view showing the web captcha. The platform renderer fills EvaluateJavascript with a
    /// function that runs a script in the page and returns its result, so the view model can read
    /// the captcha token.
    /// </summary>
    public class CaptchaWebView : WebView
    {
        public static readonly BindableProperty EvaluateJavascriptProperty = BindableProperty.Create(
            nameof(EvaluateJavascript), typeof(Func<string, Task<string>>), typeof(CaptchaWebView), null, BindingMode.OneWayToSource);

        public Func<string, Task<string>> EvaluateJavascript
        {
            get { return (Func<string, Task<string>>)GetValue(EvaluateJavascriptProperty); }
            set { SetValue(EvaluateJavascriptProperty, value); }
        }
    }
}
