/*
 * JSON payload, serialized with the keys "id" and "photoMedia", that pairs an id with a
 * GecoUserImage.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model.ContentGraphQL
{
    public class UpdateUserPhoto
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("photoMedia")]
        public GecoUserImage PhotoMedia { get; set; }
    }
}
