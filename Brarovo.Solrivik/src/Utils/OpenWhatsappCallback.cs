/*
 * Shares text to WhatsApp through PlatformService.SendToWhatsapp.
 */
using System;

using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Services;

namespace Brarovo.Solrivik.Utils
{
	public class OpenWhatsappCallback : IWebCallback
    {
        private readonly string body;

        public OpenWhatsappCallback()
        {
        }

        public OpenWhatsappCallback(string body)
        {
            this.body = body;
        }

        public string Identifier => "OpenWhatsapp";

        public Action<object> Action => OpenWhatsapp;

        private void OpenWhatsapp(object data)
        {
            // The data text takes priority over the constructor body. Because body is readonly, a
            // call's data is never kept for the next call.
            var dataString = data?.ToString() ?? body;
            PlatformService.SendToWhatsapp(dataString);
        }
    }
}
