/*
 * Starts a phone call through PlatformService.MakeCall to the constructor's number or to the
 * callback data text. When data is given, that text replaces the stored number for later calls.
 */
using System;

using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Services;

namespace Brarovo.Solrivik.Utils
{
	public class OpenPhoneCallback : IWebCallback
    {
        private string number;

        public OpenPhoneCallback()
        {
        }

        public OpenPhoneCallback(string number)
        {
            this.number = number;
        }

        public string Identifier => "OpenPhone";

        public Action<object> Action => OpenPhone;

        private void OpenPhone(object data)
        {
            if (data != null)
            {
                number = data.ToString();
            }
            PlatformService.MakeCall(number);
        }
    }
}
