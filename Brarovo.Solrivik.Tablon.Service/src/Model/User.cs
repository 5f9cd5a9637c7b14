/*
 * Maps a complete user record from the server: identifiers, name, country, creation date,
 * subscriptions with their language, authorities and favourites. All members are plain settable
 * properties with no logic.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Brarovo.Solrivik.Tablon.Service.Model
{
    /// <summary>
    /// Class representing a complete user object
    /// </summary>
    public class User
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("userID")]
        public string UserID { get; set; }

        [JsonProperty("idPaisOrigen")]
        public string IdPaisOrigen { get; set; }

        [JsonProperty("idPersonaPais")]
        public string IdPersonaPais { get; set; }

        [JsonProperty("idTipoPersona")]
        public string IdTipoPersona { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("country")]
        public Country Country { get; set; }

        [JsonProperty("creationDate")]
        public long? CreationDate { get; set; }

        /// <summary>
        /// Each entry names one country through Subscription.
        /// </summary>
        [JsonProperty("subscriptions")]
        public IEnumerable<Subscription> Subscriptions { get; set; }

        [JsonProperty("subscriptionsLanguage")]
        public string SubscriptionsLanguage { get; set; }

        /// <summary>
        /// Kept as raw strings; nothing here interprets them.
        /// </summary>
        [JsonProperty("authorities")]
        public IEnumerable<string> Authorities { get; set; }

        /// <summary>
        /// Untyped, so any JSON shape is accepted. The favourite ids come separately as strings.
        /// </summary>
        [JsonProperty("favoriteAdvertisements")]
        public object FavoriteAdvertisements { get; set; }

        [JsonProperty("favoriteAdvertisementIds")]
        public IEnumerable<string> FavoriteAdvertisementIds { get; set; }
    }
}
