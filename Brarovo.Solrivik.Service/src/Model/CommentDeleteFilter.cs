/*
 * Request body for deleting a comment. It names the message, the class and key it belongs to, and
 * the group, plus a separate permission class, key and owner id, each under the camelCase JSON
 * name in its attribute.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
    public class CommentDeleteFilter
    {
        [JsonProperty("className")]
        public string ClassName { get; set; }
        [JsonProperty("classPk")]
        public long ClassPk { get; set; }
        [JsonProperty("groupId")]
        public string GroupId { get; set; }
        [JsonProperty("messageId")]
        public long MessageId { get; set; }
        [JsonProperty("permissionClassName")]
        public string PermissionClassName { get; set; }
        [JsonProperty("permissionClassPk")]
        public long PermissionClassPk { get; set; }
        [JsonProperty("permissionOwnerId")]
        public long PermissionOwnerId { get; set; }
    }
}
