/*
 * Holds the data for one request on an advertisement: the advertisement, the requesting user, the
 * category, the number of people, the state and the creation time. Nullable numbers stay null
 * until set. The constructor stamps Language from LocalizeService, and an object initializer or
 * deserialized JSON can overwrite it afterwards.
 */
using System;
using Brarovo.Solrivik.Comun.Services;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.WeShare.Service.Model
{
    public class AdvertisementRequest
    {
        [JsonProperty("advertisementId")] public string AdvertisementId { get; set; }

        [JsonProperty("type")] public string Type { get; set; }

        [JsonProperty("numberOfPeople")] public int? NumberOfPeople { get; set; }

        /// <summary>
        /// A raw long with no unit or conversion applied here.
        /// </summary>
        [JsonProperty("creationDate")] public long? CreationDate { get; set; }

        [JsonProperty("userId")] public string UserId { get; set; }

        [JsonProperty("categoryId")] public string CategoryId { get; set; }

        [JsonProperty("state")] public string State { get; set; }

        [JsonProperty("expressId")] public string ExpressId { get; set; }

        [JsonProperty("userName")] public string UserName { get; set; }

        [JsonProperty("userImage")] public string UserImage { get; set; }

        [JsonProperty("language")] public string Language { get; set; }

        /// <summary>
        /// Runs before any initializer, so the current language is only a default.
        /// </summary>
        public AdvertisementRequest()
        {
            Language = LocalizeService.GetLanguage();
        }
    }
}
