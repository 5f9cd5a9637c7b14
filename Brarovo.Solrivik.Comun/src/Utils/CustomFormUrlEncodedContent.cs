/*
 * HTTP request body that sends name=value pairs, or a ready-made string, as ISO-8859-1 bytes
 * labelled application/x-www-form-urlencoded.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;

namespace Brarovo.Solrivik.Comun.Utils
{
    public class CustomFormUrlEncodedContent : ByteArrayContent
    {
        /// <summary>
        /// The pairs are escaped and joined in GetContentByteArray before the base constructor
        /// stores the bytes; a null sequence throws ArgumentNullException there, and then the
        /// content type header is set.
        /// </summary>
        public CustomFormUrlEncodedContent(IEnumerable<KeyValuePair<string, string>> nameValueCollection) : base(GetContentByteArray(nameValueCollection))
        {
            base.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
        }

        /// <summary>
        /// The string is sent as given with no escaping, so the caller must pass a body that is
        /// already encoded, such as "a=1&amp;b=2".
        /// </summary>
        public CustomFormUrlEncodedContent(string value) : base(GetContentByteArray(value))
        {
            base.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
        }

        private static byte[] GetContentByteArray(IEnumerable<KeyValuePair<string, string>> nameValueCollection)
        {
            if (nameValueCollection == null)
            {
                throw new ArgumentNullException("nameValueCollection");
            }
            StringBuilder stringBuilder = new StringBuilder();
            foreach (KeyValuePair<string, string> current in nameValueCollection)
            {
                // The separator goes before every pair except the first, so no '&' leads or
                // trails, and an empty sequence yields an empty body.
                if (stringBuilder.Length > 0)
                {
                    stringBuilder.Append('&');
                }
                stringBuilder.Append(CustomFormUrlEncodedContent.Encode(current.Key));
                stringBuilder.Append('=');
                stringBuilder.Append(CustomFormUrlEncodedContent.Encode(current.Value));
            }
            var result = WebUtility.UrlEncode(stringBuilder.ToString());
            // The joined text holds only escaped, ASCII output here, so the Latin-1 encoding
            // writes it one byte per character.
            return Encoding.GetEncoding("iso-8859-1").GetBytes(stringBuilder.ToString());
        }

        private static byte[] GetContentByteArray(string value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append(value);
            var result = WebUtility.UrlEncode(stringBuilder.ToString());
            return Encoding.GetEncoding("iso-8859-1").GetBytes(stringBuilder.ToString());
        }

        private static string Encode(string data)
        {
            if (string.IsNullOrEmpty(data))
            {
                return string.Empty;
            }
            // A null or empty name or value becomes empty text, so ("q", null) gives "q=";
            // otherwise ("a b", "x&y") gives "a+b=x%26y".
            return WebUtility.UrlEncode(data).Replace("%20", "+");
        }
    }
}
