/*
 * Tells whether a URL starts, ignoring case, with any prefix in the web view's InterceptableUrls;
 * a null view, a null list or a blank URL gives false.
 */
using Brarovo.Solrivik.Comun.Views;
using System;
using System.Linq;

namespace Brarovo.Solrivik.Comun.Utils
{
    public static class ExtendedWebViewUtils
    {
        public static bool IsInterceptableUrl(this PublicExtendedWebView publicExtendedWebView, string url)
        {
            return (publicExtendedWebView?.InterceptableUrls != null && !string.IsNullOrWhiteSpace(url) && publicExtendedWebView.InterceptableUrls.Any(i => url.StartsWith(i, System.StringComparison.OrdinalIgnoreCase)));
        }
    }
}
