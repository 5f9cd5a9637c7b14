/*
 * Holds a token response that Newtonsoft.Json fills from snake_case keys such as token_type,
 * expires_in, access_token, id_token and refresh_token onto matching properties.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Comun.Model
{
    public class CredentialsOpenId
    {
        [JsonProperty("token_type")]
        public string TokenType { get; set; }

        [JsonProperty("scope")]
        public string Scope { get; set; }

        [JsonProperty("expires_in")]
        public int ExpiresIn { get; set; }

        [JsonProperty("access_token")]
        public string AccessToken { get; set; }

        [JsonProperty("id_token")]
        public string IdToken { get; set; }

        [JsonProperty("refresh_token")]
        public string RefreshToken { get; set; }
    }
}
