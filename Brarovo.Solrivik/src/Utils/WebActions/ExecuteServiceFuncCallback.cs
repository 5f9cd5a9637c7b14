/*
 * Posts form data to a URL supplied in the callback data and answers with only the response's HTTP
 * status code.
 */
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Service;

using Newtonsoft.Json.Linq;

using System;
using System.Net.Http;
using System.Threading.Tasks;

using Xamarin.Forms;

namespace Brarovo.Solrivik.Utils.WebActions
{
    public class ExecuteServiceFuncCallback : IWebFuncCallback
    {
        public string Identifier => "ExecuteService";

        public Func<string, Task<object[]>> Function => ExecuteService;

        private async Task<object[]> ExecuteService(object data)
        {
            // The payload is expected to look like {"url": ..., "data": {...}}. The JSON text of
            // the data node is passed on unchanged as the form parameters.
            dynamic dataObj = JObject.Parse(data.ToString());
            string url = dataObj.url;
            string formDataParameters = dataObj.data.ToString();
            HttpResponseMessage result = await DependencyService.Get<IInetNativeService>().ExecutePostWwwUrlFormEncoded(url, formDataParameters);
            return new object[] { result.StatusCode };
        }
    }
}
