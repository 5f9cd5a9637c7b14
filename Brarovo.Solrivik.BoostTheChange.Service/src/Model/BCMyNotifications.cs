/*
 * Maps a notification record: the id of the content it concerns, a type string, the id of the
 * notification's own content, and that content itself read as a BCJasonBaseItem.
 */
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Model.ContentGraphQL;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.BoostTheChange.Service.Model
{
    public class BCMyNotifications
    {
        [JsonProperty("contentId")]
        public string ContentId { get; set; }

        [JsonProperty("notificationType")]
        public string NotificationType { get; set; }

        [JsonProperty("notificationContentId")]
        public string NotificationContentId { get; set; }

        [JsonProperty("notificationContent")]
        public BCJasonBaseItem Content { get; set; }
    }
}
