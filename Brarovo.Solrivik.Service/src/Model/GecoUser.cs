/*
 * Declares two enums, a user's employment type and a follow state, which Newtonsoft.Json writes
 * and reads as the text in each EnumMember value rather than as numbers.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;


namespace Brarovo.Solrivik.Service.Model
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum GecoUserType
    {
        [EnumMember(Value = "EMPLOYEE")] EMPLOYEE,
        [EnumMember(Value = "OUTSOURCING")] OUTSOURCING,
        [EnumMember(Value = "FRANCHISEE")] FRANCHISEE,
        [EnumMember(Value = "FIXED_TERM")] FIXED_TERM
    }

    [JsonConverter(typeof(StringEnumConverter))]
    public enum GecoFollowerState
    {
        /// <summary>
        /// The text "null" reads as Undetermined, which is also this enum's default value of zero.
        /// </summary>
        [EnumMember(Value = "null")] Undetermined,
        [EnumMember(Value = "FOLLOWING")] Following,
        [EnumMember(Value = "NO_FOLLOWING")] NoFollowing,
        [EnumMember(Value = "PENDING_ACCEPTANCE")] PendingAcceptance
    }
}
