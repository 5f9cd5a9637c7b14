/*
 * JSON model of a user profile summary with workplace details, an image and follow counts.
 */
namespace Brarovo.Solrivik.InStories.Service.Model
{
    using Newtonsoft.Json;
    
    public class ProfileData
    {
        [JsonProperty("userName")]
        public string UserName { get; set; }

        [JsonProperty("workplace")]
        public string Workplace { get; set; }

        [JsonProperty("department")]
        public string Department { get; set; }

        [JsonProperty("address")]
        public string Address { get; set; }

        [JsonProperty("imageUser")]
        public string ImageUser { get; set; }

        /// <summary>
        /// Followers and Followed are ints filled from their own keys, apart from the IsFollowed
        /// flag.
        /// </summary>
        [JsonProperty("followers")]
        public int Followers { get; set; }

        [JsonProperty("followed")]
        public int Followed { get; set; }

        [JsonProperty("isFollowed")]
        public bool IsFollowed { get; set; }
    }
}
