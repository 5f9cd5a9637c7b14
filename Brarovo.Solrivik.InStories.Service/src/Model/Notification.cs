/*
 * JSON model of a notification and the two string enums it uses. TargetEntity is declared as
 * object and decoded through a custom converter, so consumers must check its runtime type before
 * use.
 */
namespace Brarovo.Solrivik.InStories.Service.Model
{
    using System;    
    using Brarovo.Solrivik.Comun.Utils;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;

    public class Notification
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("read")]
        public bool Read { get; set; }

        [JsonProperty("targetEntityId")]
        public string TargetEntityId { get; set; }

        [JsonProperty("type")]
        public NotificationType NotificationType { get; set; }

        [JsonProperty("createDate")]
        public DateTime CreateDate { get; set; }

        [JsonProperty("targetEntityType")]
        public NotificationTargetEntityType NotificationTargetEntityType { get; set; }

        /// <summary>
        /// The converter is handed the key __typename and pairs that link the names Like, Comment,
        /// Follow, Content and Answer to the model types Like, FeedComment, Follow, Feed and
        /// Answer.
        /// </summary>
        [JsonProperty("targetEntity")]
        [JsonConverter(typeof(JsonPropertyToTypeConverter), "__typename", new object[] { "Like", typeof(Like), "Comment", typeof(FeedComment), "Follow", typeof(Follow), "Content", typeof(Feed), "Answer", typeof(Answer) })]
        public object TargetEntity { get; set; }        
    }

    /// <summary>
    /// StringEnumConverter reads and writes these members as their EnumMember strings, such as
    /// VALIDATE_FOLLOW for ValidateFollow, rather than as numbers.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum NotificationType
    {
        [System.Runtime.Serialization.EnumMember(Value = "LIKE")]
        Like,

        [System.Runtime.Serialization.EnumMember(Value = "COMMENT")]
        Comment,
        
        [System.Runtime.Serialization.EnumMember(Value = "ANSWER")]
        Answer,

        [System.Runtime.Serialization.EnumMember(Value = "FOLLOW")]
        Follow,

        [System.Runtime.Serialization.EnumMember(Value = "MENTION")]
        Mention,

        [System.Runtime.Serialization.EnumMember(Value = "VALIDATE_FOLLOW")]
        ValidateFollow,

        [System.Runtime.Serialization.EnumMember(Value = "CONTENT")]
        Content,

        [System.Runtime.Serialization.EnumMember(Value = "SITE_NOTIFICATION")]
        siteNotification
    }

    /// <summary>
    /// This enum's members differ from NotificationType's, so their numeric values do not line up.
    /// Content is 6 in NotificationType but 4 here, which means a cast between the two enums gives
    /// the wrong member.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum NotificationTargetEntityType
    {
        [System.Runtime.Serialization.EnumMember(Value = "LIKE")]
        Like,

        [System.Runtime.Serialization.EnumMember(Value = "COMMENT")]
        Comment,

        [System.Runtime.Serialization.EnumMember(Value = "ANSWER")]
        Answer,

        [System.Runtime.Serialization.EnumMember(Value = "FOLLOW")]
        Follow,

        [System.Runtime.Serialization.EnumMember(Value = "CONTENT")]
        Content,

        /// <summary>
        /// CONTENT_AUTOMATIC_PUSH exists only in this enum. MENTION and VALIDATE_FOLLOW exist only
        /// in NotificationType.
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "CONTENT_AUTOMATIC_PUSH")]
        ContentAutomaticPush,

        [System.Runtime.Serialization.EnumMember(Value = "SITE_NOTIFICATION")]
        SiteNotification,
    }
}
