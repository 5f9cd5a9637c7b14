/*
 * Pairs an advertisement field definition with the value entered for it, as raw data and as
 * selected options.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Brarovo.Solrivik.Tablon.Service.Model
{
    public class Characteristic
    {
        [JsonProperty("data")]
        public string Data { get; set; }

        [JsonProperty("field")]
        public Field Field { get; set; }

        [JsonProperty("options")]
        public IEnumerable<Option> Options { get; set; }
    }
}
