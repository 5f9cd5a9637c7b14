/*
 * Newtonsoft.Json shapes of the push service's records: a device with its filters and time window,
 * a list of devices, the key returned on update, and the service's error body. JsonProperty fixes
 * each wire name. [DefaultValue] takes effect only under a serializer DefaultValueHandling setting
 * and never assigns the property itself, so a new Device has DataType null until it is set.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace GarroRia.Plugin.PushNotification.Data
{
    /// <summary>
    /// Device as the push service stores it. UpdateDevice posts it whole, leaving out null
    /// properties.
    /// </summary>
    public class Device
    {
        [JsonProperty("datatype")]
        [DefaultValue("device")]
        public string DataType { get; set; }

        [JsonProperty("key")]
        [DefaultValue(null)]
        public string Key { get; set; }

        [JsonProperty("alias")]
        [DefaultValue(null)]
        public string Alias { get; set; }

        [JsonProperty("token")]
        [DefaultValue(null)]
        public string Token { get; set; }

        [JsonProperty("endPointKey")]
        public string EndPointKey { get; set; }

        [JsonProperty("brand")]
        public string Brand { get; set; }

        [JsonProperty("model")]
        public string Model { get; set; }

        /// <summary>
        /// Sent as the member name ("iOS" or "android").
        /// </summary>
        [JsonProperty("os")]
        [JsonConverter(typeof(StringEnumConverter))]
        public OsType OS { get; set; }

        [JsonProperty("osVersion")]
        public string OSVersion { get; set; }

        [JsonProperty("country")]
        public string Country { get; set; }

        [JsonProperty("timezone")]
        public string Timezone { get; set; }

        [JsonProperty("language")]
        public string Language { get; set; }

        /// <summary>
        /// Stays null unless a delivery window is given; TimeWindow carries its bounds as strings,
        /// not as times.
        /// </summary>
        [JsonProperty("timeWindow")]
        [DefaultValue(null)]
        public TimeWindow TimeWindow { get; set; }

        [JsonProperty("filters")]
        public List<KeyValue> Filters { get; set; }

        /// <summary>
        /// Nullable, so an unknown position can stay null and be left out instead of being sent as
        /// 0.
        /// </summary>
        [JsonProperty("longitude")]
        [DefaultValue(null)]
        public double? Longitude { get; set; }

        [JsonProperty("latitude")]
        [DefaultValue(null)]
        public double? Latitude { get; set; }

        [JsonProperty("registerDate")]
        [DefaultValue(null)]
        public string RegisterDate { get; set; }

        [JsonProperty("lastUseDate")]
        [DefaultValue(null)]
        public string LastUseDate { get; set; }
    }

    public class DeviceList
    {
        /// <summary>
        /// Returned by GetDeviceList, which takes an alias, so several devices sharing that alias
        /// can come back.
        /// </summary>
        [JsonProperty("devices")]
        public List<Device> Devices { get; set; }
    }

    /// <summary>
    /// Reply of UpdateDevice: the key the service gave the device.
    /// </summary>
    public class DeviceKeyResult
    {
        [JsonProperty("deviceKey")]
        public string DeviceKey { get; set; }
    }

    public class KeyValue
    {
        [JsonProperty("datatype")]
        [DefaultValue("keyValue")]
        public string DataType { get; set; }

        [JsonProperty("key")]
        public string Key { get; set; }

        [JsonProperty("value")]
        public string Value { get; set; }
    }

    public class TimeWindow
    {
        [JsonProperty("datatype")]
        [DefaultValue("timeWindow")]
        public string DataType { get; set; }

        /// <summary>
        /// FromTime and ToTime are plain strings, and nothing here checks their format.
        /// </summary>
        [JsonProperty("fromTime")]
        public string FromTime { get; set; }

        [JsonProperty("toTime")]
        public string ToTime { get; set; }
    }

    /// <summary>
    /// Error body of the service; JsonClient hands code and description to ExceptionFactory.
    /// </summary>
    internal class Error
    {
        /// <summary>
        /// There is no JsonProperty here, so the lowercase property names are the wire names
        /// themselves.
        /// </summary>
        [DefaultValue("error")]
        public string datatype { get; set; }

        /// <summary>
        /// Not nullable, so a body without a code reads as 0.
        /// </summary>
        public int code { get; set; }

        /// <summary>
        /// Nullable, so a body without an action reads as null rather than 0.
        /// </summary>
        [DefaultValue(null)]
        public int? action { get; set; }

        [DefaultValue(null)]
        public string description { get; set; }
    }
}
