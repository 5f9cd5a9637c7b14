/*
 * Opens the platform mail composer through PlatformService.SendEmail, with recipients, subject and
 * body from the constructor or, when the callback gets data, from a JSON payload. The payload's
 * mail array, subject and body replace the stored fields. Those values stay for later calls, so a
 * call without data resends the last message.
 */
using System;

using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Services;

using Newtonsoft.Json.Linq;

namespace Brarovo.Solrivik.Utils
{
	public class OpenMailCallback : IWebCallback
    {
        private string[] email;
        private string subject;
        private string body;

        public OpenMailCallback()
        {
        }

        public OpenMailCallback(string subject, string body)
        {
            this.subject = subject;
            this.body = body;
        }

        public OpenMailCallback(string[] email, string subject, string body)
        {
            this.email = email;
            this.subject = subject;
            this.body = body;
        }

        public string Identifier => "OpenMail";

        public Action<object> Action => OpenMail;

        private void OpenMail(object data)
        {
            // A missing or empty recipient list becomes one empty address, so SendEmail always
            // gets at least one entry.
            if (email == null || email.Length == 0)
            {
                email = new[] { string.Empty };
            }
            if (data != null)
            {
                dynamic json = JObject.Parse(data.ToString());
                try
                {
                    var mail = (json as JObject).GetValue("mail");
                    if (mail != null) 
                    {
                        // The array is sized from the JSON array's count, so ["a@x","b@x"] gives
                        // two slots. If mail is not an array, the cast yields null and the catch
                        // blanks the first recipient.
                        email = new string[(mail as JContainer).Count];
                        int index = 0;
                        foreach (var item in mail)
                        {
                            email[index++] = item.ToString();
                        }
                    }
                } catch
                {
                    email[0] = string.Empty;
                }
                subject = json.subject;
                body = json.body;
            }
            PlatformService.SendEmail(email, subject, body);
        }
    }
}
