/*
 * Sends raw HTTP requests: form-encoded POSTs built from an object or from a string, JSON POSTs
 * from a string, and a GET that returns a string.
 */
using System.Net.Http;
using System.Threading.Tasks;

namespace Brarovo.Solrivik.Service
{
    public interface IInetNativeService
    {
        Task<HttpResponseMessage> ExecutePostWwwUrlFormEncoded(string url, object data);

        /// <summary>
        /// The POSTs return the whole HttpResponseMessage, so callers check the status and read the
        /// content themselves.
        /// </summary>
        Task<HttpResponseMessage> ExecutePostWwwUrlFormEncodedFromString(string url, string data);
    
        Task<HttpResponseMessage> ExecutePostJson(string url, string data);

        Task<string> ExecuteGetForString(string url);
    }
}
