/*
 * Web callback that opens an app route through NavigationServiceFacade.
 */
using System;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Services;

namespace Brarovo.Solrivik.Utils
{
    /// <summary>
    /// Opens an app route (gap-iab://InAppBrowser00002/"route").
    /// </summary>
    public class ShowPageCallback : IWebCallback
    {
        /// <summary>
        /// ShowPage overwrites it with non-null data, so later calls with null data reuse the last
        /// route.
        /// </summary>
        private string route;

        public ShowPageCallback()
        {
        }

        public ShowPageCallback(string route)
        {
            this.route = route;
        }

        public string Identifier => CallbackConstants.ShowPage;

        public Action<object> Action => ShowPage;

        private void ShowPage(object data)
        {
            if (data != null)
            {
                route = data.ToString();
            }
            // Not awaited: ShowPage returns before the navigation finishes.
            NavigationServiceFacade.NavigateAsync(route).ConfigureAwait(false);
        }
    }
}
