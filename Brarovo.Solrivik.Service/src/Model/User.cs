/*
 * Models a user profile bound from JSON and adds derived values: a hashed screen name, an employee
 * id cut from the screen name, and a franchisee flag. HashScreenName first uses its own cached
 * value and otherwise reads the "login-data" record from secure storage, so that record must
 * already be saved for it to produce a result. The derived properties are marked JsonIgnore, so
 * they are never written back to JSON.
 */
using System;
using Brarovo.Solrivik.Comun.Utils;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
    public class User
    {
        [JsonProperty(PropertyName = "screenname")]
        public string ScreenName { get; set; }

        [JsonProperty(PropertyName = "urlFoto")]
        public string UrlFoto { get; set; }

        [JsonProperty(PropertyName = "nombreCompleto")]
        public string NombreCompleto { get; set; }

        [JsonProperty(PropertyName = "cadena")]
        public string Cadena { get; set; }

        [JsonProperty(PropertyName = "depto")]
        public string Depto { get; set; }

        [JsonProperty(PropertyName = "uo")]
        public string Uo { get; set; }

        [JsonProperty(PropertyName = "tipoCentroTrabajo")]
        public string TipoCentroTrabajo { get; set; }

        [JsonProperty(PropertyName = "centroTrabajo")]
        public string CentroTrabajo { get; set; }

        [JsonProperty(PropertyName = "empresa")]
        public string Empresa { get; set; }

        [JsonProperty(PropertyName = "userType")]
        public string UserType { get; set; }

        /// <summary>
        /// Private, but JsonProperty still makes Newtonsoft read and write it under
        /// "hashScreenName", and HashScreenName also caches its result here.
        /// </summary>
        [JsonProperty(PropertyName = "hashScreenName")]
        private string hashScreenName { get; set; }

        [JsonProperty(PropertyName = "mercado")]
        public string Mercado { get; set; }

        [JsonProperty(PropertyName = "claseInterna")]
        public string ClaseInterna { get; set; }

        [JsonProperty(PropertyName = "puestoTrabajo")]
        public string PuestoTrabajo { get; set; }

        [JsonProperty(PropertyName = "region")]
        public string Region { get; set; }

        /// <summary>
        /// Returns the cached hash when it is non-empty. Otherwise it loads the "login-data" entry
        /// from secure storage, waiting synchronously on the async call, and deserializes it as a
        /// User. It then takes that stored user's hash, or failing that the SHA-256 of the stored
        /// user's ScreenName rather than this instance's, and caches the result.
        /// </summary>
        [JsonIgnore]
        public string HashScreenName
        {
            get
            {
                if (this.hashScreenName != null && this.hashScreenName.Length > 0)
                {
                    return this.hashScreenName;
                }
                User user = JsonConvert.DeserializeObject<User>(SecureStorageUtils.LoadDataAsync("login-data").Result);
                if (user != null && user.hashScreenName != null && user.hashScreenName.Length > 0)
                {
                    this.hashScreenName = user.hashScreenName;
                    return this.hashScreenName;
                }
                // With no stored login data there is nothing to hash, so it returns null and
                // caches nothing.
                if (user == null)
                {
                    return null;
                }
                this.hashScreenName = Comun.Utils.GenericUtils.HashSHA256(user.ScreenName);
                return this.hashScreenName;
            }
        }

        /// <summary>
        /// Drops the first three characters of ScreenName and then any leading zeros, so
        /// "ABC000123" becomes "123" and "ABC000" becomes an empty string. Screen names of three
        /// characters or fewer, and null, come back unchanged.
        /// </summary>
        [JsonIgnore]
        public string EmployeeId
        {
            get
            {

                if (ScreenName != null && ScreenName.Length > 3)
                {
                    return ScreenName.Remove(0, 3).TrimStart('0');
                }
                return ScreenName;

            }
        }

        /// <summary>
        /// Uses UserType when it is set, comparing it exactly and case-sensitively with the string
        /// form of GecoUserType.FRANCHISEE. Only when UserType is null or empty does it fall back
        /// to checking whether ScreenName starts with "F" or "f".
        /// </summary>
        [JsonIgnore]
        public bool IsFranchisee
        {
            get
            {

                if (string.IsNullOrEmpty(this.UserType))
                {
                    return ScreenName != null && ScreenName.ToUpper().StartsWith("F");
                }

                return this.UserType == GecoUserType.FRANCHISEE.ToString();
            }
        }
    }
}
