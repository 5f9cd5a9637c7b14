/*
 * Binds one person returned by a search. Most fields arrive as string arrays, so a person can
 * carry several names, mails, phones, centers or departments. The employee id, user id, full name
 * and photo URL are single strings. Any key missing from the JSON leaves its member null.
 */
using System;
using Brarovo.Solrivik.Service.Model.ContentGraphQL;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model.Search
{
    public class PersonSearchContent
    {
        [JsonProperty(PropertyName = "name")]
        public string[] Name { get; set; }

        [JsonProperty(PropertyName = "mail")]
        public string[] Mail { get; set; }

        [JsonProperty(PropertyName = "center")]
        public string[] Center { get; set; }

        [JsonProperty(PropertyName = "alias")]
        public string[] Alias { get; set; }

        /// <summary>
        /// The "switchBoard" array binds to Centralita.
        /// </summary>
        [JsonProperty(PropertyName = "switchBoard")]
        public string[] Centralita { get; set; }

        [JsonProperty(PropertyName = "dept")]
        public string[] Dept { get; set; }
        
        [JsonProperty(PropertyName = "timezone")]
        public string[] TimeZone { get; set; }

        [JsonProperty(PropertyName = "freeSet")]
        public string[] Freeset { get; set; }

        [JsonProperty(PropertyName = "extension")]
        public string[] Extension { get; set; }

        [JsonProperty(PropertyName = "countryId")]
        public string[] CountryId { get; set; }

        /// <summary>
        /// EmployeeId and UserId are single strings, unlike the array fields around them.
        /// </summary>
        [JsonProperty(PropertyName = "employeeId")]
        public string EmployeeId { get; set; }

        [JsonProperty(PropertyName = "userId")]
        public string UserId { get; set; }

        [JsonProperty(PropertyName = "fullName")]
        public string NombreCompleto { get; set; }

        /// <summary>
        /// MovilLargo and MovilCorto take the "longPhone" and "shortPhone" arrays respectively.
        /// </summary>
        [JsonProperty(PropertyName = "longPhone")]
        public string[] MovilLargo { get; set; }

        [JsonProperty(PropertyName = "shortPhone")]
        public string[] MovilCorto { get; set; }
        
        [JsonProperty(PropertyName = "country")]
        public string[] Country { get; set; }

        [JsonProperty(PropertyName = "latinName")]
        public string[] LatinName { get; set; }

        /// <summary>
        /// This property holds a URL string and shares only its name with the UserPhoto model
        /// class.
        /// </summary>
        [JsonProperty(PropertyName = "photoMediaUrl")]
        public string UserPhoto { get; set; }

        /// <summary>
        /// The department breadcrumb arrives as an array of strings.
        /// </summary>
        [JsonProperty(PropertyName = "deptBreadcrumb")]
        public string[] DeptBreadcrumb{ get; set; }

    }
}
