/*
 * Carries a registration flag and a device key, which Json.NET reads and writes under the JSON
 * names "registered" and "deviceKey".
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
    public class RegisterDevice
    {
        [JsonProperty("registered")]
        public bool Registered { get; set; }

        [JsonProperty("deviceKey")]
        public string DeviceKey { get; set; }

        public RegisterDevice(bool registered, string deviceKey)
        {
            Registered = registered;
            DeviceKey = deviceKey;
        }
    }
}
