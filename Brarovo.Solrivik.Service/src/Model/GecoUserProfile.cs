/*
 * Holds a user profile read from JSON through Newtonsoft.Json attributes, together with small
 * image and organizational-unit records, and turns it on demand into a User through the InetUser
 * property. The conversion keeps one cached User per GecoUser and copies the current profile
 * values into it on every read, so later changes to the profile show up on the next read.
 * Work-center types are mapped to one-letter codes through a fixed private table, and each list
 * field contributes only its first entry.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace Brarovo.Solrivik.Service.Model
{
    public class GecoUser
    {
        /// <summary>
        /// The cached result of InetUser; it is created on the first read and then updated in
        /// place, so every read returns the same instance.
        /// </summary>
        [JsonIgnore]
        private User inetUser;

        [JsonProperty("id")]
        public string Id { get; set; }
        [JsonProperty("employeeId")]
        public string EmployeeId { get; set; }
        [JsonProperty("universalId")]
        public string UniversalId { get; set; }
        [JsonProperty("email")]
        public string Email { get; set; }
        [JsonProperty("username")]
        public string UserName { get; set; }
        [JsonProperty("firstName")]
        public string FirstName { get; set; }
        [JsonProperty("middleName")]
        public string MiddleName { get; set; }
        [JsonProperty("lastName")]
        public string LastName { get; set; }
        [JsonProperty("latinName")]
        public string LatinName { get; set; }
        [JsonProperty("photoMediaId")]
        public string PhotoMediaId { get; set; }
        [JsonProperty("photoMedia")]
        public GecoUserImage PhotoMedia { get; set; }
        [JsonProperty("countryIdList")]
        public IList<string> CountryIdList { get; set; }
        [JsonProperty("countryList")]
        public IEnumerable<Country> CountryList { get; set; }

        [JsonProperty("isSiteActivated")]
        public bool IsSiteActivated { get; set; }

        [JsonProperty("appLanguage")]
        public string AppLanguage { get; set; }

        [JsonProperty("enterpriseId")]
        public string EnterpriseId { get; set; }

        [JsonProperty("organizationalUnitId")]
        public string OrganizationalUnitId { get; set; }
        [JsonProperty("organizationalUnitsList")]
        public IList<OrganizationalUnit> OrganizationalUnitsList { get; set; }
        [JsonProperty("businessUnitId")]
        public string BusinessUnitId { get; set; }
        [JsonProperty("workCenterId")]
        public string WorkCenterId { get; set; }
        [JsonProperty("workCenterIdList")]
        public IList<string> WorkCenterIdList { get; set; }
        [JsonProperty("workCenterType")]
        public string WorkCenterType { get; set; }
        [JsonProperty("followingState")]
        public GecoFollowerState FollowingState { get; set; }
        [JsonProperty("channelsPerSite")]
        public IEnumerable<GecoUser> ChannelsPerSite { get; set; }
        [JsonProperty("userType")]
        public string UserType { get; set; }
        [JsonProperty("internalClassIdList")]
        public IList<string> InternalClassIdList { get; set; }
        [JsonProperty("jobIdList")]
        public IList<string> JobIdList { get; set; }
        [JsonProperty("regionIdList")]
        public IList<string> RegionIdList { get; set; }
        /// <summary>
        /// Starts as an empty list rather than null, unlike the other list properties of this
        /// class.
        /// </summary>
        [JsonProperty("activatedSitesId")]
        public IList<string> ActivatedSitesId { get; set; } = new List<string>();

        /// <summary>
        /// Keys are matched with the default case-sensitive string comparison, so "OFFICE" gives
        /// "O" while "office" finds nothing.
        /// </summary>
        [JsonIgnore]
        private static Dictionary<string, string> TiposCentroTrabajo { get; } = new Dictionary<string, string>
        {
            { "FACTORY", "F" },
            { "WAREHOUSE", "L" },
            { "OFFICE", "O" },
            { "STORE", "T" }
        };

        [JsonIgnore]
        public User InetUser
        {
            get
            {
                if (this.inetUser == null)
                {
                    this.inetUser = new User();
                }

                // When the profile has no photo URL, any UrlFoto already on the cached User, from
                // an earlier read or set by a caller, is kept.
                if (PhotoMedia?.Url != null)
                {
                    this.inetUser.UrlFoto = PhotoMedia?.Url;
                }

                this.inetUser.ScreenName = EmployeeId;
                // Null parts interpolate as empty text, so a missing middle name leaves two
                // spaces, as in "Ana  Ruiz".
                this.inetUser.NombreCompleto = $"{FirstName} {MiddleName} {LastName}";
                this.inetUser.Depto = OrganizationalUnitId;
                this.inetUser.Uo = BusinessUnitId;
                // Checked first because a Dictionary lookup throws on a null key.
                if (WorkCenterType != null)
                {
                    TiposCentroTrabajo.TryGetValue(WorkCenterType, out var tipoCentroTrabajo);
                    // On an unknown type TryGetValue leaves null, and the TipoCentroTrabajo
                    // already on the cached User stays in place.
                    if(tipoCentroTrabajo != null)
                    {
                        this.inetUser.TipoCentroTrabajo = tipoCentroTrabajo;
                    }
                    
                }
                this.inetUser.CentroTrabajo = WorkCenterId;
                this.inetUser.Empresa = EnterpriseId;
                // Each of these four takes only the first entry, and yields null when the list is
                // null or empty.
                this.inetUser.Mercado = this.CountryIdList?.FirstOrDefault();
                this.inetUser.ClaseInterna = this.InternalClassIdList?.FirstOrDefault();
                this.inetUser.PuestoTrabajo = this.JobIdList?.FirstOrDefault();
                this.inetUser.Region = this.RegionIdList?.FirstOrDefault();
                this.inetUser.UserType = this.UserType;
                return this.inetUser;
            }
        }
    }

    public class GecoUserImage
    {
        [JsonProperty("url")]
        public string Url { get; set; }
        [JsonProperty("id")]
        public string Id { get; set; }
    }

    public class OrganizationalUnit
    {
        [JsonProperty("name")]
        public string Name { get; set; }
    }
}
