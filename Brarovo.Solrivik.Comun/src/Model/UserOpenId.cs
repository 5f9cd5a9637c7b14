/*
 * Holds the form fields of an OpenID token request, named in snake_case for Newtonsoft.Json,
 * covering both the password and refresh_token grants selected by grant_type.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Comun.Model
{
    public class UserOpenId
    {
        [JsonProperty("client_id")]
        public string ClientId { get; set; }

        [JsonProperty("scope")]
        public string Scope { get; set; }

        [JsonProperty("username")]
        public string  Username  { get; set; }

        [JsonProperty("password")]
        public string Password { get; set; }

		[JsonProperty("grant_type")]
		public string GrantType { get; set; }

		[JsonProperty("refresh_token")]
		public string RefreshToken { get; set; }
    }
}
