/*
 * Legacy login record read from preferences under the login-data key, with its JSON names set by
 * attributes. DecryptLegacyCredentialsService reads only Username and Password, which hold
 * ciphertext.
 */
using System;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Comun.Legacy
{
    public class LegacyLoginData
    {
        [JsonProperty("encrypted")]
        public bool Encrypted { get; set; }

        [JsonProperty("nombreCompleto")]
        public string NombreCompleto { get; set; }

        [JsonProperty("password")]
        public string Password { get; set; }

        [JsonProperty("screenName")]
        public string ScreenName { get; set; }

        [JsonProperty("tipoCentroTrabajo")]
        public string TipoCentroTrabajo { get; set; }

        [JsonProperty("urlFoto")]
        public Uri UrlFoto { get; set; }

        [JsonProperty("username")]
        public string Username { get; set; }
    }
}
