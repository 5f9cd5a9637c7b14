/*
 * Opens an SMS composer through PlatformService.SendSms with a number and a message body.
 */
using System;

using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Services;

using Newtonsoft.Json.Linq;

namespace Brarovo.Solrivik.Utils
{
	public class OpenSMSCallback : IWebCallback
    {
        private string number;
        private string body;

        public OpenSMSCallback()
        {
        }

        public OpenSMSCallback(string number, string body)
        {
            this.number = number;
            this.body = body;
        }

        public string Identifier => "OpenSMS";

        public Action<object> Action => OpenSms;

        private void OpenSms(object data)
        {
            if (data != null)
            {
                // A JSON payload with number and body keys replaces both stored values, which
                // later calls without data reuse; a missing key leaves that field null.
                dynamic json = JObject.Parse(data.ToString());
                number = json.number;
                body = json.body;
            }
            PlatformService.SendSms(number, body);
        }
    }
}
