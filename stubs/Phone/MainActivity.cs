// Stand-in for the Android head's MainActivity: what the activity does for the running app.
//   start       Globals.ExternalUrl takes the URL of the starting intent (inetapp: URLs only), then the app
//               (Program.AppFactory: `new App()`, as LoadApplication(new App())) is created;
//   screen      InitScreenUtils: Globals' screen sizes (pixels and density-independent units) and status bar height;
//   back key    OnBackPressed: the top popup, then RootPage.HandleBackButtonPressed, then inside BoostTheChange
//               (BCRootPage) its popup, its navigation bar's own back or the page's Close; unhandled, the
//               platform's own back (Phone.Back);
//   new intent  OnNewIntent (`open <url>`): the activity pauses, Globals.ExternalUrl takes an inetapp: URL, an
//               https link reaches the app as an app link (the activity's https intent filters), and the activity
//               resumes;
//   push        a notification tapped (`push {"route": "/...", "saveState": bool}`): OnNewIntent with an intent
//               without scheme whose extras hold "object": the app navigates to its route (saveState outside the
//               InStories, BoostTheChange, Tablon and legal routes: Globals.FromAlbeVio).
using System;
using System.Linq;
using System.Threading.Tasks;
using Brarovo.Solrivik.BoostTheChange.ContentViews;
using Brarovo.Solrivik.BoostTheChange.Pages;
using Brarovo.Solrivik.Comun.Utils.Globals;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Pages;
using Brarovo.Solrivik.Services;
using Newtonsoft.Json.Linq;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Solrivik.Phone
{
    public static partial class Program
    {
        static Program()
        {
            AppFactory = () => new Brarovo.Solrivik.App();
        }
    }

    public sealed partial class Phone
    {
        partial void CreateActivity() => MainActivity.OnCreate(this);
    }

    static class MainActivity
    {
        // Before the app is created.
        public static void OnCreate(Phone phone)
        {
            InitScreenUtils();
            Globals.ExternalUrl = GetExternalUrl(phone.ExternalUrl);
            phone.BackPressed ??= OnBackPressed;
            phone.OpenUrl ??= url => OnNewIntent(phone, url);
            phone.PushTapped ??= data => OnPushIntent(phone, data);
        }

        static async Task<bool> OnBackPressed()
        {
            var handled = false;
            var popup = PopupNavigation.Instance.PopupStack.LastOrDefault();
            if (popup != null)
            {
                handled = popup.SendBackButtonPressed();
            }
            if (!handled && Application.Current.MainPage is RootPage page)
            {
                handled = await page.HandleBackButtonPressed();
            }
            if (!handled && Application.Current.MainPage is BCRootPage rootPage)
            {
                var bcNavStack = rootPage.CurrentNavigation.Navigation.NavigationStack;
                // Any popup still open in the BC section takes the key, closable or not.
                if (PopupNavigation.Instance.PopupStack.LastOrDefault() is Rg.Plugins.Popup.Pages.PopupPage lastPopupPage)
                {
                    if (lastPopupPage is IClosable closableDialogPage)
                    {
                        await closableDialogPage.Close();
                    }
                    handled = true;
                }
                if (!handled)
                {
                    var currentPage = bcNavStack.LastOrDefault();
                    var navBar = currentPage?.FindByName<BCNavigationBar>("NavigationBar");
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
            return handled;
        }

        // The phone's screen (Platform.ScreenSize at its density) and Android's 24 dp status bar.
        static void InitScreenUtils()
        {
            var density = Device.Info.ScalingFactor;
            Globals.ScreenHeightPx = (int)Device.Info.PixelScreenSize.Height;
            Globals.ScreenWidthPx = (int)Device.Info.PixelScreenSize.Width;
            Globals.ScreenHeight = (int)(Globals.ScreenHeightPx / density);
            Globals.ScreenWidth = (int)(Globals.ScreenWidthPx / density);
            Globals.StatusBarHeight = 24;
        }

        static void OnNewIntent(Phone phone, string url)
        {
            phone.ExternalUrl = url;
            phone.App.SendSleep();
            Globals.ExternalUrl = GetExternalUrl(url);
            if (Uri.TryCreate(url, UriKind.Absolute, out var link) && link.Scheme == Uri.UriSchemeHttps)
            {
                phone.App.SendOnAppLinkRequestReceived(link);
            }
            phone.App.SendResume();
        }

        static void OnPushIntent(Phone phone, string data)
        {
            phone.App.SendSleep();
            Globals.ExternalUrl = null;
            var selectedDynamicLink = JObject.Parse(data);
            var route = selectedDynamicLink["route"]?.ToString();
            var saveState = bool.TryParse(selectedDynamicLink["saveState"]?.ToString(), out bool value) && value;
            if (!string.IsNullOrEmpty(route))
            {
                if (!RoutesConstants.IsInstories(route) && !RoutesConstants.IsBoostTheChange(route)
                    && !RoutesConstants.IsTablon(route) && !RoutesConstants.IsLegal(route) && saveState)
                {
                    Globals.FromAlbeVio = true;
                }
                NavigationServiceFacade.NavigateAsync(route);
            }
            phone.App.SendResume();
        }

        // Only inetapp: URLs are handed to the app as its start URL.
        static string GetExternalUrl(string url)
        {
            return url != null && url.StartsWith("inetapp:", StringComparison.OrdinalIgnoreCase) ? url : null;
        }
    }
}
