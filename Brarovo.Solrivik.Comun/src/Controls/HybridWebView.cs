/*
 * A Xamarin.Forms view that holds the settings for a platform web view and carries messages
 * between page JavaScript and C#. The page calls InetNative, which is defined by the script in
 * NativeFunction. That call posts JSON with an action name, data and a callback name. The platform
 * side passes the JSON text to MessageReceived, which looks up the action among registered
 * callbacks (fire-and-forget) and native functions (async, with the result sent back to the page).
 * Outgoing script and navigation are not executed here: they are raised as events
 * (JavaScriptLoadRequested, GoBackRequested, GoForwardRequested) for a subscriber to carry out.
 * The subscriber reports state back through SetLoading, OnCanGoBackChanged and
 * OnCanGoForwardChanged.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    public class HybridWebView : View
    {
        /// <summary>
        /// Receives exceptions thrown by registered handlers and rejected callback names, so they
        /// are logged instead of propagating.
        /// </summary>
        private readonly Logger log = LoggerFactory.GetLogger(typeof(HybridWebView));

        /// <summary>
        /// Held while JavaScriptLoadRequested is raised, so script injections reach the handler one
        /// at a time; it is internal so other code in the assembly can take the same lock.
        /// </summary>
        internal readonly object injectLock = new object();

        /// <summary>
        /// JavaScript that defines InetNative(action, data, callback) in the page. It packs the
        /// arguments as JSON under keys a, d and c, the same names Message maps. On Android it
        /// posts through an object named XamarinJSInterface; on every other platform it posts
        /// through a WebKit message handler named native. The choice is made on each read.
        /// </summary>
        public static string NativeFunction => (Device.RuntimePlatform == "Android") ? NativeFunction_Android : NativeFunction_iOS;
        const string NativeFunction_iOS = "function InetNative(action, data, callback){window.webkit.messageHandlers.native.postMessage(JSON.stringify({ a: action, d: data, c: callback }));}";
        const string NativeFunction_Android = "function InetNative(action, data,callback){XamarinJSInterface.call(JSON.stringify({ a: action, d: data, c: callback }));}";
        /// <summary>
        /// Shape of an incoming bridge message; Data is object because the page may send any JSON
        /// value.
        /// </summary>
        class Message
        {
            [JsonProperty("a")]
            public string Action { get; set; }
            [JsonProperty("d")]
            public object Data { get; set; }
            [JsonProperty("c")]
            public string Callback { get; set; }
        }

        /// <summary>
        /// Handlers keyed by action name; they get the message data and send nothing back to the
        /// page.
        /// </summary>
        readonly Dictionary<string, Action<string>> registeredActions;
        /// <summary>
        /// Async handlers keyed by action name; the object[] they produce becomes the argument list
        /// of the page's callback function.
        /// </summary>
        readonly Dictionary<string, Func<string, System.Threading.Tasks.Task<object[]>>> registeredFunctions;

        public event EventHandler<string> JavaScriptLoadRequested;
        public event EventHandler<bool> CanGoBackChanged;
        public event EventHandler<bool> CanGoForwardChanged;
        public event EventHandler GoBackRequested;
        public event EventHandler GoForwardRequested;

        public static readonly BindableProperty HtmlSourceProperty = BindableProperty.Create("HtmlSource", typeof(HtmlSource), typeof(HybridWebView), default(HtmlSource), BindingMode.OneWay);
        public static readonly BindableProperty UriProperty = BindableProperty.Create("Uri", typeof(Uri), typeof(HybridWebView), default(Uri), BindingMode.OneWay);
        public static readonly BindableProperty CookiesProperty = BindableProperty.Create("Cookies", typeof(IEnumerable<Cookie>), typeof(HybridWebView), default(IEnumerable<Cookie>), BindingMode.OneWay);
        public static readonly BindableProperty InterceptableUrlsProperty = BindableProperty.Create("InterceptableUrls", typeof(IEnumerable<string>), typeof(HybridWebView), default(IEnumerable<string>), BindingMode.OneWay);
        public static readonly BindableProperty HeadersProperty = BindableProperty.Create("Headers", typeof(IDictionary<string, string>), typeof(HybridWebView), default(IDictionary<string, string>), BindingMode.OneWay);
        public static readonly BindableProperty BasicAuthenticationProperty = BindableProperty.Create("BasicAuthentication", typeof(IBasicAuthentication), typeof(HybridWebView), default(IBasicAuthentication), BindingMode.OneWay);

        /// <summary>
        /// Written only through the private setters, which OnCanGoBackChanged and
        /// OnCanGoForwardChanged call.
        /// </summary>
        public static readonly BindableProperty CanGoForwardProperty = BindableProperty.Create("CanGoForward", typeof(bool), typeof(HybridWebView), false, BindingMode.OneWay);
        public static readonly BindableProperty CanGoBackProperty = BindableProperty.Create("CanGoBack", typeof(bool), typeof(HybridWebView), false, BindingMode.OneWay);

        public static readonly BindableProperty EnableZoomProperty = BindableProperty.Create("EnableZoom", typeof(bool), typeof(HybridWebView), false, BindingMode.OneWay);

        public static readonly BindableProperty AutoAdjustHeightInIOSProperty = BindableProperty.Create("AutoAdjustHeightInIOS", typeof(bool), typeof(HybridWebView), false, BindingMode.OneWay);

        public static readonly BindableProperty MinimumHeightWhenAutoAdjustInIOSProperty = BindableProperty.Create("MinimumHeightWhenAutoAdjustInIOS", typeof(double), typeof(HybridWebView), -1.0, BindingMode.OneWay);

        public static readonly BindableProperty CloseActionProperty = BindableProperty.Create("CloseAction", typeof(Action), typeof(HybridWebView), default(Action), BindingMode.OneWay);

        /// <summary>
        /// Starts true and binds TwoWay, so a bound view model sees the values written by
        /// SetLoading.
        /// </summary>
        public static readonly BindableProperty IsLoadingProperty = BindableProperty.Create("IsLoading", typeof(bool), typeof(HybridWebView), true, BindingMode.TwoWay);

        public static readonly BindableProperty NotUseSafeAreaProperty = BindableProperty.Create("NotUseSafeArea", typeof(bool), typeof(HybridWebView), false, BindingMode.OneWay);


        public HtmlSource HtmlSource
        {
            get { return (HtmlSource)GetValue(HtmlSourceProperty); }
            set { SetValue(HtmlSourceProperty, value); }
        }

        public Uri Uri
        {
            get { return (Uri)GetValue(UriProperty); }
            set { SetValue(UriProperty, value); }
        }

        public IEnumerable<Cookie> Cookies
        {
            get { return (IEnumerable<Cookie>)GetValue(CookiesProperty); }
            set { SetValue(CookiesProperty, value); }
        }

        public IEnumerable<string> InterceptableUrls
        {
            get { return (IEnumerable<string>)GetValue(InterceptableUrlsProperty); }
            set { SetValue(InterceptableUrlsProperty, value); }
        }

        public IDictionary<string, string> Headers
        {
            get { return (IDictionary<string, string>)GetValue(HeadersProperty); }
            set { SetValue(HeadersProperty, value); }
        }

        public IBasicAuthentication BasicAuthentication
        {
            get { return (IBasicAuthentication)GetValue(BasicAuthenticationProperty); }
            set { SetValue(BasicAuthenticationProperty, value); }
        }

        public bool CanGoForward
        {
            get { return (bool)GetValue(CanGoForwardProperty); }
            private set
            {
                SetValue(CanGoForwardProperty, value);
                // CanGoBackOrForward is computed and has no bindable property, so each setter
                // raises its change notification by hand.
                OnPropertyChanged("CanGoBackOrForward");
            }
        }

        public bool CanGoBack
        {
            get { return (bool)GetValue(CanGoBackProperty); }
            private set
            {
                SetValue(CanGoBackProperty, value);
                OnPropertyChanged("CanGoBackOrForward");
            }
        }

        public bool CanGoBackOrForward
        {
            get { return CanGoBack || CanGoForward; }
        }

        public bool EnableZoom
        {
            get { return (bool)GetValue(EnableZoomProperty); }
            set { SetValue(EnableZoomProperty, value); }
        }

        public bool AutoAdjustHeightInIOS
        {
            get { return (bool)GetValue(AutoAdjustHeightInIOSProperty); }
            set { SetValue(AutoAdjustHeightInIOSProperty, value); }
        }        

        public double MinimumHeightWhenAutoAdjustInIOS
        {
            get { return (double)GetValue(MinimumHeightWhenAutoAdjustInIOSProperty); }
            set { SetValue(MinimumHeightWhenAutoAdjustInIOSProperty, value); }
        }

        public Action CloseAction
        {
            get { return (Action)GetValue(CloseActionProperty); }
            set { SetValue(CloseActionProperty, value); }
        }

        public bool IsLoading
        {
            get { return (bool)GetValue(IsLoadingProperty); }
            set { SetValue(IsLoadingProperty, value); }
        }

        public bool NotUseSafeArea
        {
            get { return (bool)GetValue(NotUseSafeAreaProperty); }
            set { SetValue(NotUseSafeAreaProperty, value); }
        }

        public bool MediaTypesRequiringUserActionForPlaybackInIOS { get; set; }

        public HybridWebView()
        {
            registeredActions = new Dictionary<string, Action<string>>();
            registeredFunctions = new Dictionary<string, Func<string, System.Threading.Tasks.Task<object[]>>>();
        }

        /// <summary>
        /// A name that is already registered keeps its first handler; a later registration is
        /// ignored without error.
        /// </summary>
        public void RegisterCallback(string name, Action<string> action)
        {
            if (!registeredActions.ContainsKey(name))
                registeredActions.Add(name, action);
        }

        public void RegisterCallback(IWebCallback webCallback)
        {
            RegisterCallback(webCallback.Identifier, (Action<string>)webCallback.Action);
        }

        public void RegisterCallback(IList<IWebCallback> webCallbacks)
        {
            // A null list is a no-op.
            if (webCallbacks == null) return;

            foreach (var webCallback in webCallbacks)
            {
                RegisterCallback(webCallback);
            }
        }

        public void RegisterNativeFunction(string name, Func<string, System.Threading.Tasks.Task<object[]>> function)
        {
            // Unlike RegisterCallback, Dictionary.Add throws ArgumentException when the name is
            // already registered. A name may also be present in both dictionaries at once.
            registeredFunctions.Add(name, function);
        }

        public void RegisterNativeFunction(IWebFuncCallback webFuncCallback)
        {
            RegisterNativeFunction(webFuncCallback.Identifier, webFuncCallback.Function);
        }

        public void RegisterNativeFunction(IList<IWebFuncCallback> webFuncCallbacks)
        {
            if (webFuncCallbacks == null) return;

            foreach (var webFuncCallback in webFuncCallbacks)
            {
                RegisterNativeFunction(webFuncCallback);
            }
        }

        public bool RemoveCallback(string name)
        {
            return registeredActions.Remove(name);
        }

        public bool RemoveCallback(IWebCallback webCallback)
        {
            return registeredActions.Remove(webCallback.Identifier);
        }

        public bool RemoveNativeFunction(string name)
        {
            return registeredFunctions.Remove(name);
        }

        public bool RemoveNativeFunction(IWebFuncCallback webFuncCallback)
        {
            return registeredFunctions.Remove(webFuncCallback.Identifier);
        }

        /// <summary>
        /// After this call every incoming message finds no handler and is dropped until handlers
        /// are registered again.
        /// </summary>
        public void Cleanup()
        {
            registeredActions.Clear();
            registeredFunctions.Clear();
        }

        bool TryGetAction(string name, out Action<string> action)
        {
            return registeredActions.TryGetValue(name, out action);
        }

        bool TryGetFunction(string name, out Func<string, System.Threading.Tasks.Task<object[]>> func)
        {
            return registeredFunctions.TryGetValue(name, out func);
        }

        public void MessageReceived(string message)
        {
            // A message of "null" deserializes to null; the null-conditional check on the next
            // line then drops it.
            var customMessage = JsonConvert.DeserializeObject<Message>(message);

            if (string.IsNullOrEmpty(customMessage?.Action)) return;

            // The action lookup and the function lookup are independent, so a name registered in
            // both runs both handlers.
            if (TryGetAction(customMessage.Action, out Action<string> action))
            {                
                // The handler is queued to the UI thread, so MessageReceived returns before it
                // runs; an exception is logged and never reaches the page.
                Device.BeginInvokeOnMainThread(() => {
                    try
                    {
                        // Missing data gives the handler null; a JSON string arrives as its plain
                        // text.
                        action.Invoke(customMessage.Data?.ToString());
                    }
                    catch (Exception ex)
                    {
                        log.WriteLine(ex);
                    }
                });
            }

            if (TryGetFunction(customMessage.Action, out Func<string, System.Threading.Tasks.Task<object[]>> func))
            {
                Device.BeginInvokeOnMainThread(async () => {
                    try
                    {
                        // If the page sent {"a":"getUser","d":"7","c":"onUser"}, the registered
                        // getUser function gets "7". If it returns { 7, "Ana" }, the page then
                        // runs onUser(7, "Ana");
                        var result = await func.Invoke(customMessage.Data?.ToString());
                        CallJsFunction(customMessage.Callback, result);
                    }
                    catch (Exception ex)
                    {
                        log.WriteLine(ex);
                    }
                });
            }
        }

        /// <summary>
        /// Accepts only identifiers, optionally dotted, with letters, digits, _ and $: "app.onDone"
        /// passes, while "onDone()" and "a;b" fail.
        /// </summary>
        static readonly Regex JsFunctionNameRegex = new Regex(@"^[A-Za-z_$][A-Za-z0-9_$]*(\.[A-Za-z_$][A-Za-z0-9_$]*)*$", RegexOptions.CultureInvariant);

        void CallJsFunction(string funcName, params object[] parameters)
        {
            // The name is pasted into script text, so anything beyond a plain identifier path is
            // refused and only logged.
            if (string.IsNullOrEmpty(funcName) || !JsFunctionNameRegex.IsMatch(funcName))
            {
                log.WriteLine(new ArgumentException("Invalid JavaScript function name", nameof(funcName)));
                return;
            }

            var sb = new StringBuilder();
            sb.Append(funcName);
            sb.Append("(");
            // Each parameter is serialized to JSON and the results are joined with ", ". With no
            // parameters the output is funcName();
            for (int i = 0; i < parameters.Length; i++)
            {
                sb.Append(JsonConvert.SerializeObject(parameters[i]));
                if (i < parameters.Length - 1)
                {
                    sb.Append(", ");
                }
            }
            sb.Append(");");

            InjectJavaScript(sb.ToString());
        }

        void InjectJavaScript(string script)
        {
            lock (injectLock)
            {
                // With no subscriber the script is dropped without any error.
                JavaScriptLoadRequested?.Invoke(this, script);
            }
        }

        public void SetLoading(bool isLoading)
        {
            IsLoading = isLoading;
        }

        public void OnCanGoBackChanged(bool canGoBack)
        {
            // The property is set before the event fires, so handlers that read CanGoBack see the
            // new value.
            CanGoBack = canGoBack;
            CanGoBackChanged?.Invoke(this, canGoBack);
        }

        public void OnCanGoForwardChanged(bool canGoForward)
        {
            CanGoForward = canGoForward;
            CanGoForwardChanged?.Invoke(this, canGoForward);
        }

        public void GoBack()
        {
            // This only raises the event; navigation happens in whatever subscribed, and nothing
            // happens if nothing did.
            GoBackRequested?.Invoke(this, EventArgs.Empty);
        }

        public void GoForward()
        {
            GoForwardRequested?.Invoke(this, EventArgs.Empty);
        }        
    }
}
