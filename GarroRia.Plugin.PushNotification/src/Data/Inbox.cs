using System.Collections.Generic;
using System.ComponentModel;

namespace GarroRia.Plugin.PushNotification.Data
{
    /// <summary>
    /// One notification of the inbox; T is the type its "content" is read as.
    /// </summary>
    public class Notification<T> where T : new()
    {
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

    /// <summary>
    /// A page of the inbox; nextPage is the page argument of the following request, empty on the
    /// last page.
    /// </summary>
    public class Inbox<T> where T : new()
    {
        [DefaultValue("inbox")]
        public string datatype { get; set; }
        public List<Notification<T>> notifications { get; set; }
        [DefaultValue(null)]
        public string nextPage { get; set; }
    }
}
