/*
 * Pairs a Field definition with its data, kept as an untyped object, and the options that apply to
 * it.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.WeShare.Service.Model
{
    public class Characteristic
    {
        [JsonProperty("data")]
        public object Data { get; set; }
        [JsonProperty("field")]
        public Field Field { get; set; }
        [JsonProperty("options")]
        public IEnumerable<Option> Options { get; set; }
    }
}
