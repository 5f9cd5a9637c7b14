/*
 * Opens the device map app through PlatformService.OpenMap, using the constructor's geolocation
 * and query unless the callback gets a JSON payload.
 */
using System;

using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Services;

using Newtonsoft.Json.Linq;

namespace Brarovo.Solrivik.Utils
{
	public class OpenMapCallback : IWebCallback
    {
        private string geolocation;
        private string query;

        public OpenMapCallback()
        {
        }

        public OpenMapCallback(string geolocation, string query)
        {
            this.geolocation = geolocation;
            this.query = query;
        }

        public string Identifier => "OpenMap";

        public Action<object> Action => OpenMap;

        private void OpenMap(object data)
        {
            if (data != null)
            {
                // The payload's geolocation and query replace the stored values and are reused by
                // later calls without data; a missing key sets that field to null.
                dynamic json = JObject.Parse(data.ToString());
                geolocation = json.geolocation;
                query = json.query;
            }
            PlatformService.OpenMap(geolocation, query);
        }
    }
}
