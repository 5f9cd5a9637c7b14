using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
    /// <summary>
    /// The "extensions" of a GraphQL error entry: the numeric error code of the service.
    /// </summary>
    public class ErrorExtensions
    {
        [JsonProperty("errorCode")]
        public int ErrorCode { get; set; }
    }
}
