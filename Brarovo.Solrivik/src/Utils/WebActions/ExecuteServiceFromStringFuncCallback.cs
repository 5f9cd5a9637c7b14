/*
 * Exposes, under the identifier "ExecuteServiceFromString", a function that parses a JSON payload
 * holding a url and optional data. It posts the data form-url-encoded through the native service
 * and returns only the HTTP status code, in a one-element array.
 */
using System;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Utils.WebActions
{
    public class ExecuteServiceFromStringFuncCallback : Comun.Controls.IWebFuncCallback
    {
        public string Identifier { get { return "ExecuteServiceFromString"; } }

        /// <summary>
        /// The method takes object, which can stand in for Func&lt;string, ...&gt; because delegate
        /// parameters are contravariant for reference types.
        /// </summary>
        public Func<string, Task<object[]>> Function { get { return ExecuteService; } }

        async Task<object[]> ExecuteService(object data)
        {
            dynamic jObject = JObject.Parse(data.ToString());
            string url = jObject.url;
            // The null-conditional lets a payload without data post a null body.
            string postData = jObject.data?.ToString();
            HttpResponseMessage response = await DependencyService.Get<Service.IInetNativeService>()
                                                                   .ExecutePostWwwUrlFormEncodedFromString(url, postData);
            return new object[] { response.StatusCode };
        }
    }
}
