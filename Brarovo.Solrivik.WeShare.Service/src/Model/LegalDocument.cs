/*
 * Maps a legal document and whether the user accepted it.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.WeShare.Service.Model
{
    public class LegalDocument
    {
        [JsonProperty("id")] public string Id { get; set; }

        [JsonProperty("userId")] public string UserId { get; set; }

        /// <summary>
        /// The JSON key legalAdviceId fills LegalDocumentId.
        /// </summary>
        [JsonProperty("legalAdviceId")] public string LegalDocumentId { get; set; }

        [JsonProperty("documentName")] public string DocumentName { get; set; }

        /// <summary>
        /// Not nullable, so it defaults to false when the key is absent.
        /// </summary>
        [JsonProperty("accepted")] public bool IsAccepted { get; set; }

        [JsonProperty("text")] public string Text { get; set; }

        /// <summary>
        /// The JSON key textLink fills LinkText.
        /// </summary>
        [JsonProperty("textLink")] public string LinkText { get; set; }
    }
}
