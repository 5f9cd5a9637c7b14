/*
 * Plain JSON data classes for a push alert: Alert carries the body text and can nest one
 * platform-specific block, AlertAPNS or AlertGCM, which share the same localization and
 * launch-image fields. Newtonsoft.Json maps each property to the camel-case name in its
 * JsonProperty attribute.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Newtonsoft.Json;

namespace GarroRia.Plugin.PushNotification.Data
{
    public class Alert
    {
        /// <summary>
        /// DefaultValue does not set the property; Newtonsoft.Json only uses it under a
        /// DefaultValueHandling setting such as Populate or Ignore, so DataType stays null on a
        /// plain new Alert.
        /// </summary>
        [JsonProperty("datatype")]
        [DefaultValue("alert")]
        public string DataType { get; set; }

        [JsonProperty("body")]
        public string Body { get; set; }

        [JsonProperty("extraAPNS")]
        [DefaultValue(null)]
        public AlertAPNS ExtraAPNS { get; set; }

        [JsonProperty("extraGCM")]
        [DefaultValue(null)]
        public AlertGCM  ExtraGCM { get; set; }
    }

    public class AlertAPNS
    {
        [JsonProperty("datatype")]
        [DefaultValue("alertAPNS")]
        public string DataType { get; set; }

        [JsonProperty("actionLocKey")]
        [DefaultValue(null)]
        public string ActionLocKey { get; set; }

        [JsonProperty("locKey")]
        [DefaultValue(null)]
        public string LocKey { get; set; }

        [JsonProperty("locArgs")]
        public List<string> LocArgs { get; set; }

        [JsonProperty("launchImage")]
        [DefaultValue(null)]
        public string LaunchImage { get; set; }
    }

    public class AlertGCM
    {
        [JsonProperty("datatype")]
        [DefaultValue("alertGCM")]
        public string DataType { get; set; }

        [JsonProperty("actionLocKey")]
        [DefaultValue(null)]
        public string ActionLocKey { get; set; }

        [JsonProperty("locKey")]
        [DefaultValue(null)]
        public string LocKey { get; set; }

        [JsonProperty("locArgs")]
        public List<string> LocArgs { get; set; }

        [JsonProperty("launchImage")]
        [DefaultValue(null)]
        public string LaunchImage { get; set; }
    }
}
