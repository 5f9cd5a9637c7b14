/*
 * Maps a user profile: its ids, name parts, contact details, image and a nested Country. Property
 * names mirror the JSON keys, so idPaisOrigen, idPersonaPais and idTipoPersona keep those
 * spellings on both sides. Every value is a string or an object that stays null when its key is
 * missing, and nothing here checks or combines the name parts.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.WeShare.Service.Model
{

    public class WeshareUser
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
        /// <summary>
        /// A full Country object, so its DescriptionTranslate gives the country text in the current
        /// language.
        /// </summary>
        [JsonProperty("country")]
        public Country Country { get; set; }
        [JsonProperty("image")]
        public string Image { get; set; }
        [JsonProperty("telephone")]
        public string Telephone { get; set; }
        [JsonProperty("email")]
        public string Email { get; set; }
        [JsonProperty("firstName")]
        public string FirstName { get; set; }
        [JsonProperty("middleName")]
        public string MiddleName { get; set; }
        [JsonProperty("lastName")]
        public string LastName { get; set; }
    }
}
