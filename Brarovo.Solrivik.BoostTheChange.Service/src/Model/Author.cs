/*
 * JSON shape of a content author: name parts, employee id, and lists of country, work center and
 * business unit ids.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

namespace Brarovo.Solrivik.BoostTheChange.Service.Model
{
    public class Author
    {
        [JsonProperty("firstName")]
        public string FirstName { get; set; }

        [JsonProperty("middleName")]
        public string MiddleName { get; set; }

        [JsonProperty("lastName")]
        public string LastName { get; set; }

        [JsonProperty("employeeId")]
        public string EmployeeId { get; set; }

        [JsonProperty("countryList")]
        public List<string> CountryList { get; set; }

        /// <summary>
        /// The JSON key here starts with a capital W, unlike the camelCase keys around it, so
        /// serialized output uses that spelling.
        /// </summary>
        [JsonProperty("WorkCenterIdList")]
        public List<string> WorkCenterIdList { get; set; }

        [JsonProperty("businessUnitIdList")]
        public List<string> BusinessUnitIdList { get; set; }
    }
}
