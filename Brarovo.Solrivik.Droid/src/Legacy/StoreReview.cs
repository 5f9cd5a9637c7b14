/*
 * Newtonsoft JSON shapes for an encrypted record. EncryptedData holds a key name, a native flag
 * and a Value whose string properties map the short JSON fields such as iv, ct and adata. Only the
 * shape is defined here; nothing is decoded.
 */
using System;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Droid.Legacy
{
    public class EncryptedData
    {
        [JsonProperty("key")]
        public string Key { get; set; }

        [JsonProperty("value")]
        public Value Value { get; set; }

        [JsonProperty("native")]
        public Boolean Native { get; set; }
    }

    public class Value
    {
        [JsonProperty("iv")]
        public string Iv { get; set; }

        [JsonProperty("v")]
        public string V { get; set; }

        [JsonProperty("ks")]
        public string Ks { get; set; }

        [JsonProperty("cipher")]
        public string Cipher { get; set; }

        [JsonProperty("mode")]
        public string Mode { get; set; }

        [JsonProperty("adata")]
        public string Adata { get; set; }

        [JsonProperty("ct")]
        public string Ct { get; set; }
    }
}
