/*
 * Binds a user's login, name, mail, mobile and country together with a nullable validity flag and
 * a cpType code that sets the minimum password length.
 */
using Brarovo.Solrivik.Comun.Utils;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
    public class UserData
    {
        /// <summary>
        /// Nullable, so null records that no validity was reported, as opposed to true or false.
        /// </summary>
        [JsonProperty(PropertyName = "userValid")]
        public bool? UserValid { get; set; }

        [JsonProperty(PropertyName = "login")]
        public string Login { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "lastName")]
        public string LastName { get; set; }

        [JsonProperty(PropertyName = "mail")]
        public string Mail { get; set; }

        [JsonProperty(PropertyName = "mobile")]
        public string Mobile { get; set; }

        [JsonProperty(PropertyName = "country")]
        public string Country { get; set; }

        [JsonProperty(PropertyName = "cpType")]
        public string CpType { get; set; }

        /// <summary>
        /// CpType "0" gives 8, and any other value, null included, gives 12. Because it has a
        /// getter and no JsonIgnore, Newtonsoft also writes it when serializing, and ignores it on
        /// read since it has no setter.
        /// </summary>
        public int MinimumLengthPassword
        {
            get
            {
                return this.CpType == "0" ? 8 : 12;
            }
        }
    }
}
