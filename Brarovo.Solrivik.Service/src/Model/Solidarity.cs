/*
 * One item from ISolidarityService.GetListSolidarityAsync, bound through the attribute keys, so C#
 * names such as Title, Image and Body read from "titulo", "imagen" and "cuerpo".
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
    public class Solidarity
    {
        [JsonProperty("date")]
        public string Date { get; set; }

        [JsonProperty("numero_comentarios")]
        public int NumberComents { get; set; }

        [JsonProperty("titleRequired")]
        public string TitleRequired { get; set; }

        [JsonProperty("subtitle")]
        public string Subtitle { get; set; }

        [JsonProperty("titulo")]
        public string Title { get; set; }

        [JsonProperty("imagen")]
        public string Image { get; set; }

        /// <summary>
        /// An int, the same type as the articleId taken by the solidarity like methods; a JSON
        /// value above int.MaxValue fails deserialization.
        /// </summary>
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("comentarios")]
        public bool Coments { get; set; }

        [JsonProperty("resourcePrimKey")]
        public int ResourcerPrimKey { get; set; }

        [JsonProperty("cuerpo")]
        public string Body { get; set; }
    }
}
