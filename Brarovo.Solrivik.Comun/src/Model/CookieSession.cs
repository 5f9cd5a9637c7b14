/*
 * Pairs a message string with a collection of System.Net cookies; the constructor sets both, and
 * they can be read or replaced afterwards.
 */
using System.Collections.Generic;
using System.Net;

namespace Brarovo.Solrivik.Comun.Model
{
    public class CookieSession 
    {
        public string Message { get; set; }
        public IEnumerable<Cookie> Cookies { get; set; }

        public CookieSession(string _message, IEnumerable<Cookie> _cookies)
        {
            this.Message = _message;
            this.Cookies = _cookies;
        }
    }
}
