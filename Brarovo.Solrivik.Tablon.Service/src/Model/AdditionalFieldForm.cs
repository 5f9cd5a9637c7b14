/*
 * Models one additional category field in an advertisement form, serialized as the field, its text
 * data and its option list.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Brarovo.Solrivik.Tablon.Service.Model
{
    public class AdditionalFieldForm
    {
        [JsonProperty("field")]
        public FieldForm Field { get; set; }

        [JsonProperty("data")]
        public string Data { get; set; }

        [JsonProperty("options")]
        public IList<FieldForm> Options { get; set; }
    }
}
