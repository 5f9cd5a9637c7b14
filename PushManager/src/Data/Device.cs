/*
 * Plain data classes that Json.NET maps to and from the push server's device payloads: a Device
 * record with an optional time window and key/value filters, a DeviceList wrapper, the DeviceKey
 * object that UpdateDevice returns, and an Error body with a numeric code. Each class has a
 * datatype string whose [DefaultValue] names the payload type. That attribute never assigns the
 * property, so the property stays null until it is set or deserialized. Json.NET only reads the
 * attribute under a DefaultValueHandling setting.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Collections.Generic;
using System.ComponentModel;

namespace PushManager.Data
{
    public class Device
    {
        [DefaultValue("device")]
        public string datatype { get; set; }
        [DefaultValue(null)]
        public string key { get; set; }
        [DefaultValue(null)]
        public string alias { get; set; }
        [DefaultValue(null)]
        public string token { get; set; }
        public string endPointKey { get; set; }
        public string brand { get; set; }
        public string model { get; set; }
        /// <summary>
        /// StringEnumConverter writes os as its member name, iOS or android, rather than as 0 or 1.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public os os { get; set; }
        public string osVersion { get; set; }
        public string country { get; set; }
        public string timezone { get; set; }
        public string language { get; set; }
        [DefaultValue(null)]
        public TimeWindow timeWindow { get; set; }
        public List<KeyValue> filters { get; set; }
        [DefaultValue(null)]
        public double? longitude { get; set; }
        [DefaultValue(null)]
        public double? latitude { get; set; }
        [DefaultValue(null)]
        public string registerDate { get; set; }
        [DefaultValue(null)]
        public string lastUseDate { get; set; }
    }

    public class DeviceList {
        public List<Device> devices { get; set; }
    }

    public class DeviceKey
    {
        public string deviceKey { get; set; }
    }

    public class KeyValue
    {
        [DefaultValue("keyValue")]
        public string datatype { get; set; }
        public string key { get; set; }
        public string value { get; set; }
    }

    public class TimeWindow
    {
        [DefaultValue("timeWindow")]
        public string datatype { get; set; }
        public string fromTime { get; set; }
        public string toTime { get; set; }
    }

    /// <summary>
    /// Declared without an access modifier, so unlike its sibling classes it is internal to this
    /// assembly.
    /// </summary>
    class Error
    {
        [DefaultValue("error")]
        public string datatype { get; set; }
        public int code { get; set; }
        [DefaultValue(null)]
        public int? action { get; set; }
        [DefaultValue(null)]
        public string description { get; set; }
    }
}
