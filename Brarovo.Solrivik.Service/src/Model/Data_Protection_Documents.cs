/*
 * Response shape for a data-protection page: title, subtitle, date and id strings, plus a list of
 * DataProtectionDocument entries. Each entry has a title and the value of the JSON key document.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Brarovo.Solrivik.Service.Model
{
    public partial class DataProtectionDocument
    {
        [JsonProperty("document_title")]
        public string Title { get; set; }

        /// <summary>
        /// The JSON key is document, but the value is stored as Url.
        /// </summary>
        [JsonProperty("document")]
        public string Url { get; set; }
    }

    public partial class DataProtectionDocuments
    {
        [JsonProperty("date")]
        public string Date { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("titleRequired")]
        public string TitleRequired { get; set; }

        [JsonProperty("subtitle")]
        public string Subtitle { get; set; }

        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("documents")]
        public IList<DataProtectionDocument> Documents { get; set; }
    }
}
