/*
 * Holds one answer message read from JSON, with JsonProperty attributes mapping the service's
 * field names onto the C# property names.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
    public class Answer
    {
        [JsonProperty("createDateFormatted")]
        public string DateFormatted { get; set; }
        /// <summary>
        /// Date is a whole number taken from createDate, while DateFormatted keeps the display text
        /// from createDateFormatted.
        /// </summary>
        [JsonProperty("createDate")]
        public long Date { get; set; }
        [JsonProperty("urlFoto")]
        public string UrlPhoto { get; set; }
        /// <summary>
        /// A key absent from the JSON leaves these long ids at 0 and HasMore at false.
        /// </summary>
        [JsonProperty("parentMessageId")]
        public long ParentMessageId { get; set; }
        [JsonProperty("messageId")]
        public long MessageId { get; set; }
        [JsonProperty("msgBody")]
        public string MessageBody { get; set; }
        [JsonProperty("userName")]
        public string UserName { get; set; }
        [JsonProperty("screenname")]
        public string ScreenName { get; set; }
        [JsonProperty("userId")]
        public long UserId { get; set; }
        [JsonProperty("nextCursorMarkObject")]
        public string NextCursorMark { get; set; }
        [JsonProperty("existenRegistros")]
        public bool HasMore { get; set; }
    }
}
