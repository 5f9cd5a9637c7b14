/*
 * JSON models for a user and the organisational data attached to it. The FollowerState enum
 * describes the follow relation between users. GecoUser embeds Follow objects and a list of
 * further GecoUser instances, so one payload can carry nested users.
 */
namespace Brarovo.Solrivik.InStories.Service.Model
{    
    using System.Collections.Generic;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;

    /// <summary>
    /// BusinessUnit is a plain id and name pair read from the businessUnit key.
    /// </summary>
    public class BusinessUnit
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }
    }

    /// <summary>
    /// GecoUser is the user model shared across the follow, feed and notification contracts.
    /// </summary>
    public class GecoUser
    {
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

        [JsonProperty("photoMedia")]
        public Image PhotoMedia { get; set; }

        [JsonProperty("countFollowers")]
        public int CountFollowers { get; set; }

        [JsonProperty("countFollows")]
        public int CountFollows { get; set; }

        /// <summary>
        /// MyFollow and ItsFollow both hold Follow objects, filled from the keys myFollow and
        /// itsFollow. CountFollowers and CountFollows are separate int counts.
        /// </summary>
        [JsonProperty("myFollow")]
        public Follow MyFollow { get; set; }

        [JsonProperty("itsFollow")]
        public Follow ItsFollow { get; set; }

        /// <summary>
        /// FollowingState is decoded through the enum's StringEnumConverter from strings such as
        /// FOLLOWING or PENDING_ACCEPTANCE.
        /// </summary>
        [JsonProperty("followingState")]
        public FollowerState FollowingState { get; set; }

        [JsonProperty("businessUnit")]
        public BusinessUnit BusinessUnit { get; set; }

        [JsonProperty("workCenter")]
        public WorkCenter WorkCenter { get; set; }

        [JsonProperty("countryList")]
        public IEnumerable<ISCountry> CountryList { get; set; }

        [JsonProperty("organizationalUnits")]
        public IEnumerable<OrganizationalUnit> OrganizationalUnits { get; set; }

        [JsonProperty("isSiteActivated")]
        public bool IsSiteActivated { get; set; }

        /// <summary>
        /// ChannelsPerSite nests GecoUser inside GecoUser, so a payload can embed users within a
        /// user.
        /// </summary>
        [JsonProperty("channelsPerSite")]
        public IEnumerable<GecoUser> ChannelsPerSite { get; set; }

        /// <summary>
        /// A GecoUser built in code starts with an empty list here, so reading ActivatedSitesId
        /// needs no null check unless a JSON null has replaced it.
        /// </summary>
        [JsonProperty("activatedSitesId")]
        public IList<string> ActivatedSitesId { get; set; } = new List<string>();
    }

    /// <summary>
    /// OrganizationalUnit and WorkCenter each keep two name fields, NameEng and NameEsp, next to
    /// their ids.
    /// </summary>
    public class OrganizationalUnit
    {
        [JsonProperty("organizationalUnitId")]
        public string OrganizationalUnitId { get; set; }

        [JsonProperty("nameEng")]
        public string NameEng { get; set; }

        [JsonProperty("nameEsp")]
        public string NameEsp { get; set; }
    }

    public class WorkCenter
    {
        [JsonProperty("workCenterId")]
        public string WorkCenterId { get; set; }

        [JsonProperty("nameEng")]
        public string NameEng { get; set; }

        [JsonProperty("nameEsp")]
        public string NameEsp { get; set; }

        [JsonProperty("originCode")]
        public string OriginCode { get; set; }
    }

    [JsonConverter(typeof(StringEnumConverter))]
    public enum FollowerState
    {
        /// <summary>
        /// Undetermined maps to the literal string "null", which is text in the payload and not a
        /// JSON null.
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "null")]
        Undetermined,

        [System.Runtime.Serialization.EnumMember(Value = "FOLLOWING")]
        Following,

        [System.Runtime.Serialization.EnumMember(Value = "NO_FOLLOWING")]
        NoFollowing,

        [System.Runtime.Serialization.EnumMember(Value = "PENDING_ACCEPTANCE")]
        PendingAcceptance
    }
}
