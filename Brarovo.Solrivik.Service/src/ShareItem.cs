/*
 * Turns a share link into a ShareItem that SharingService can open. TryCreate parses the URL,
 * ParseUri picks a network by host or by the mailto scheme, and one factory per network fills in
 * the share text, app scheme, package and the URIs to open. Each factory reads its text from a
 * network-specific query parameter through GetQueryParameterValue. On Android, Facebook and
 * LinkedIn get app-specific routes; on other platforms Facebook is sent to the mobile sharer page.
 */
using System;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Service
{
    public class ShareItem
    {
        #region Properties

        public string AppScheme { get; private set; }
        public string PackageName { get; private set; }
        public string Title { get; private set; }
        public string Text { get; private set; }
        /// <summary>
        /// SharingService calls this first when set and stops if it returns true; only the Android
        /// LinkedIn item sets it.
        /// </summary>
        public Func<bool> CustomAppOpening { get; private set; }
        /// <summary>
        /// Opened only if the app named by AppScheme and PackageName is installed; it stays null
        /// for LinkedIn, mail, and Facebook outside Android.
        /// </summary>
        public Uri InstalledAppUri { get; private set; }
        public Uri BrowserUri { get; private set; }

        #endregion Properties

        /// <summary>
        /// Returns false with a null result in three cases: the string is not an absolute URI,
        /// ParseUri finds no match, or building the item throws, since the bare catch swallows any
        /// exception.
        /// </summary>
        public static bool TryCreate(string url, out ShareItem result)
        {
            if (!Uri.TryCreate(url, UriKind.Absolute, out Uri parsedUri))
            {
                result = null;
                return false;
            }

            try
            {
                result = ParseUri(parsedUri);
            }
            catch
            {
                result = null;
            }

            return result != null;
        }

        private static ShareItem ParseUri(Uri uri)
        {
            var host = uri.Host;
            if (host.Contains(ShareItemConstants.URI_HOST_FACEBOOK))
            {
                return CreateForFacebook(uri);
            }

            if (host.Contains(ShareItemConstants.URI_HOST_TWITTER))
            {
                return CreateForTwitter(uri);
            }

            if (host.Contains(ShareItemConstants.URI_HOST_LINKEDIN))
            {
                return CreateForLinkedin(uri);
            }

            if (host.Contains(ShareItemConstants.URI_HOST_WHATSAPP))
            {
                return CreateForWhatsapp(uri);
            }

            if (uri.Scheme == ShareItemConstants.URI_SCHEME_MAIL)
            {
                return CreateForMail(uri);
            }

            // An unmatched link yields null, which TryCreate reports as failure.
            return null;
        }

        private static ShareItem CreateForFacebook(Uri uri)
        {
            var facebookItem = new ShareItem
            {
                AppScheme = ShareItemConstants.SCHEME_FACEBOOK,
                PackageName = ShareItemConstants.PACKAGE_FACEBOOK,
                Text = uri.GetQueryParameterValue("u"),
                Title = uri.GetQueryParameterValue("title")
            };

            // The browser route keeps the original link on Android, while the app route wraps the
            // mobile sharer page.
            if (Device.RuntimePlatform == "Android")
            {
                // The "u" value is kept as it came, still encoded, and the whole sharer URL is
                // encoded as href, so the shared link's own query string stays inside it.
                facebookItem.InstalledAppUri = new Uri($"fb://faceweb/f?href={Uri.EscapeDataString($"https://m.facebook.com/sharer/sharer.php?u={facebookItem.Text}")}");
                facebookItem.BrowserUri = uri;
            }
            else
            {
                // Outside Android no app route is set, so SharingService opens this sharer URL
                // built from the raw u value.
                facebookItem.BrowserUri = new Uri($"https://m.facebook.com/sharer/sharer.php?u={facebookItem.Text}");
            }

            return facebookItem;
        }

        private static ShareItem CreateForTwitter(Uri uri)
        {
            var twitterItem = new ShareItem
            {
                AppScheme = ShareItemConstants.SCHEME_TWITTER,
                PackageName = ShareItemConstants.PACKAGE_TWITTER,
                Text = uri.GetQueryParameterValue("url"),
                Title = uri.GetQueryParameterValue("text")
            };
            twitterItem.InstalledAppUri = new Uri($"twitter://post?message={twitterItem.Title} {twitterItem.Text}");
            twitterItem.BrowserUri = uri;

            return twitterItem;
        }

        private static ShareItem CreateForLinkedin(Uri uri)
        {
            // LinkedIn items get no scheme, package or InstalledAppUri, so only the custom opener
            // or the original URL can be used.
            var linkedinItem = new ShareItem
            {
                Text = uri.GetQueryParameterValue("url"),
                Title = uri.GetQueryParameterValue("summary")
            };

            if (Device.RuntimePlatform == "Android")
            {
                // The lambda captures the item and reads Title and Text when invoked; its bool
                // result decides whether the browser fallback runs.
                linkedinItem.CustomAppOpening = () => PlatformService.ShareWithLinkedinApp($"{linkedinItem.Title} {linkedinItem.Text}");
            }

            linkedinItem.BrowserUri = uri;

            return linkedinItem;
        }

        private static ShareItem CreateForWhatsapp(Uri uri)
        {
            var whatsappItem = new ShareItem
            {
                AppScheme = ShareItemConstants.SCHEME_WHATSAPP,
                PackageName = ShareItemConstants.PACKAGE_WHATSAPP,
                Text = uri.GetQueryParameterValue("text")
            };

            // The same text value feeds both the app link and the web API link, so the browser
            // route still shares it without the app.
            whatsappItem.InstalledAppUri = new Uri($"whatsapp://send?text={whatsappItem.Text}");
            whatsappItem.BrowserUri = new Uri($"https://api.whatsapp.com/send?text={whatsappItem.Text}");

            return whatsappItem;
        }

        /// <summary>
        /// Mail items keep the original mailto URI as their browser route and have no app route, so
        /// SharingService opens that URI directly.
        /// </summary>
        private static ShareItem CreateForMail(Uri uri)
        {
            var mailItem = new ShareItem
            {
                Text = uri.GetQueryParameterValue("body"),
                BrowserUri = uri
            };

            return mailItem;
        }

        #region Constants

        /// <summary>
        /// The package names and schemes are what CheckIfAppIsInstalled receives; the host
        /// fragments are the substrings ParseUri tests.
        /// </summary>
        private class ShareItemConstants
        {
            public const string PACKAGE_FACEBOOK = "com.facebook.katana";
            public const string PACKAGE_TWITTER = "com.twitter.android";
            public const string PACKAGE_WHATSAPP = "com.whatsapp";

            public const string SCHEME_FACEBOOK = "fb://";
            public const string SCHEME_TWITTER = "twitter://";
            public const string SCHEME_WHATSAPP = "whatsapp://";

            public const string URI_HOST_FACEBOOK = "facebook";
            public const string URI_HOST_TWITTER = "twitter";
            public const string URI_HOST_LINKEDIN = "linkedin";
            public const string URI_HOST_WHATSAPP = "whatsapp";
            public const string URI_SCHEME_MAIL = "mailto";
        }

        #endregion Constants
    }
}
