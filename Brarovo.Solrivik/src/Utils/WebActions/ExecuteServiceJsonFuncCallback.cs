/*
 * Exposes, under the identifier "ExecuteServiceJson", a function that parses a payload with url
 * and data fields. It posts the data as JSON through the native service and returns only the
 * response status code, in a one-element array.
 */
using System;
using System.Net.Http;
using Brarovo.Solrivik.Comun.Controls;
using Newtonsoft.Json.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Utils.WebActions
{
    public class ExecuteServiceJsonFuncCallback : IWebFuncCallback
    {
        public string Identifier { get { return "ExecuteServiceJson"; } }

        public Func<string, Task<object[]>> Function { get { return ExecuteService; } }

        async Task<object[]> ExecuteService(object data)
        {
            dynamic jObject = JObject.Parse(data.ToString());
            string url = jObject.url;
            // Unlike the form-encoded variant, data is required here: a payload without it throws
            // when ToString is called on the missing value.
            string jsonData = jObject.data.ToString();
            HttpResponseMessage response = await DependencyService.Get<Service.IInetNativeService>()
                                                                   .ExecutePostJson(url, jsonData);
            return new object[] { response.StatusCode };
        }
    }
}
