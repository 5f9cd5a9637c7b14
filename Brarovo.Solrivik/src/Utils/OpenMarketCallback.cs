/*
 * Opens the platform app store page for an app identifier given to the constructor or passed as
 * the callback data.
 */
using System;

using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Services;

namespace Brarovo.Solrivik.Utils
{
	public class OpenMarketCallback : IWebCallback
    {
        private string appIdentifier;

        public OpenMarketCallback()
        {
        }

        public OpenMarketCallback(string appIdentifier)
        {
            this.appIdentifier = appIdentifier;
        }

        public string Identifier => "OpenMarket";

        public Action<object> Action => OpenMarket;

        private void OpenMarket(object data)
        {
            if (data != null)
            {
                // The raw data text becomes the identifier and is kept for later calls without
                // data.
                appIdentifier = data.ToString();
            }
            PlatformService.OpenMarket(appIdentifier);
        }
    }
}
