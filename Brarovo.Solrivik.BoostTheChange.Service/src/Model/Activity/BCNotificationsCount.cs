/*
 * Holds the notification total read from "totalNotifications", kept as a string rather than a
 * number.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.BoostTheChange.Service.Model.Activity
{
    public class BCNotificationsCount
    {
        [JsonProperty("totalNotifications")]
        public string TotalNotifications { get; set; }
    }
}
