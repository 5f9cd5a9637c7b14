/*
 * Holds one key/value condition on a category field, plus its type, and is sent as part of an
 * AdvertisementFilter.
 */
using Brarovo.Solrivik.Comun.Services;
using Newtonsoft.Json;
using System;

namespace Brarovo.Solrivik.Tablon.Service.Model
{
    public class AdvertisementFieldFilter
    {
        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("key")]
        public string Key { get; set; }

        [JsonProperty("value")]
        public string Value { get; set; }
    }
}
