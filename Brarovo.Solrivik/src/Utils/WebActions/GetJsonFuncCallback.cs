/*
 * Handles the CallUrl request. The callback data text is used as a URL and fetched with a GET
 * through the native internet service. The response body is returned as the single result element.
 */
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Service;

using System;
using System.Threading.Tasks;

using Xamarin.Forms;

namespace Brarovo.Solrivik.Utils.WebActions
{
    public class GetJsonFuncCallback : IWebFuncCallback
    {
        public string Identifier => "CallUrl";

        public Func<string, Task<object[]>> Function => ExecuteService;

        private async Task<object[]> ExecuteService(object data)
        {
            string responseString = await DependencyService.Get<IInetNativeService>().ExecuteGetForString(data.ToString());
            return new object[] { responseString };
        }
    }
}
