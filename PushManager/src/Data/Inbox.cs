/*
 * Generic Json.NET models for a device's notification inbox. An Inbox holds one page of
 * Notification<T> items plus a nextPage string. Each notification carries caller-typed content, an
 * optional Alert, and its delivery, read, expiry and received dates, all kept as strings. Alert
 * holds the body text and optional extras in AlertAPNS and AlertGCM, which have the same field
 * set.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace PushManager.Data {
    /// <summary>
    /// T types only the content field, and the new() constraint requires T to have a public
    /// parameterless constructor. extraContent stays an untyped object.
    /// </summary>
    public class Notification<T> where T : new() {
        [DefaultValue("notification")]
        public string datatype { get; set; }
        [DefaultValue(null)]
        public string key { get; set; }
		[DefaultValue(null)]
		public int? priority { get; set; }
		[DefaultValue(null)]
		public T content { get; set; }
        [DefaultValue(null)]
        public string category { get; set; }
        [DefaultValue(null)]
        public Alert alert { get; set; }
		[DefaultValue(null)]
		public int? badge { get; set; }
        [DefaultValue(null)]
        public string sound { get; set; }
        [DefaultValue(null)]
        public bool? isContentAvailable { get; set; }
        [DefaultValue(null)]
        public object extraContent { get; set; }
        [DefaultValue(null)]
        public string deliveryDate { get; set; }
        [DefaultValue(null)]
        public string readDate { get; set; }
        [DefaultValue(null)]
        public string expiryDate { get; set; }
        [DefaultValue(null)]
		public string receivedDate { get; set; }
    }

    public class Inbox<T> where T : new() {
        [DefaultValue("inbox")]
        public string datatype { get; set; }
        public List<Notification<T>> notifications { get; set; }
        [DefaultValue(null)]
        public string nextPage { get; set; }
    }

    /// <summary>
    /// Same fields as AlertGCM; only the default named for datatype differs.
    /// </summary>
    public class AlertAPNS
    {
        [DefaultValue("alertAPNS")]
        public string datatype { get; set; }
        [DefaultValue(null)]
        public string actionLocKey { get; set; }
        [DefaultValue(null)]
        public string locKey { get; set; }
        public List<string> locArgs { get; set; }
        [DefaultValue(null)]
        public string launchImage { get; set; }
    }

    public class AlertGCM
    {
        [DefaultValue("alertGCM")]
        public string datatype { get; set; }
        [DefaultValue(null)]
        public string actionLocKey { get; set; }
        [DefaultValue(null)]
        public string locKey { get; set; }
        public List<string> locArgs { get; set; }
        [DefaultValue(null)]
        public string launchImage { get; set; }
    }

    /// <summary>
    /// extraAPNS and extraGCM sit beside the common body, and either may be null when it is absent.
    /// </summary>
    public class Alert {
        [DefaultValue("alert")]
        public string datatype { get; set; }
        public string body { get; set; }
        [DefaultValue(null)]
        public AlertAPNS extraAPNS { get; set; }
        [DefaultValue(null)]
        public AlertGCM extraGCM { get; set; }
    }
}
