/*
 * Holds only the portrait id returned for a user's photo.
 */
using Brarovo.Solrivik.Comun.Utils;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
    public class UserPhoto
    {
        [JsonProperty(PropertyName = "portraitId")]
        public string PortraitId { get; set; }
    }
}
