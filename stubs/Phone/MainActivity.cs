// Stand-in for the Android head's MainActivity: what the activity does for the running app.
//   start       Globals.ExternalUrl takes the URL of the starting intent (inetapp: URLs only), then the app
//               (Program.AppFactory: `new App()`, as LoadApplication(new App())) is created;
//   back key    OnBackPressed: the top popup, then RootPage.HandleBackButtonPressed; unhandled, the platform's own
//               back (Phone.Back);
//   new intent  OnNewIntent (`open <url>`): the activity pauses, Globals.ExternalUrl takes an inetapp: URL, an
//               https link reaches the app as an app link (the activity's https intent filters), and the activity
//               resumes.
using System;
using System.Linq;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Utils.Globals;
using Brarovo.Solrivik.Pages;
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
            Globals.ExternalUrl = GetExternalUrl(phone.ExternalUrl);
            phone.BackPressed ??= OnBackPressed;
            phone.OpenUrl ??= url => OnNewIntent(phone, url);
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
            return handled;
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

        // Only inetapp: URLs are handed to the app as its start URL.
        static string GetExternalUrl(string url)
        {
            return url != null && url.StartsWith("inetapp:", StringComparison.OrdinalIgnoreCase) ? url : null;
        }
    }
}
