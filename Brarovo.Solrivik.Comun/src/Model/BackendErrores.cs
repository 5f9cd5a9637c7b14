using Newtonsoft.Json;
using System.Collections.Generic;

namespace Brarovo.Solrivik.Comun.Model
{
    /// <summary>
    /// Error dado por OpenAM.
    /// </summary>
    public class ResponseOpenAMError : ResponseError
    {
        /// <summary>
        /// Maps the JSON "reason" field; the class also carries the base error fields, which the
        /// OpenAM exception reads as Code and Message.
        /// </summary>
        [JsonProperty("reason")]
        public string Reason { get; set; }

        /// <summary>
        /// Detalle del error.
        /// </summary>
        [JsonProperty("detail")]
        public DetailError Detail { get; set; }

        /// <summary>
        /// Mensaje de error.
        /// </summary>
        [JsonProperty("error_description")]
        public string ErrorDescription { get; set; }

        /// <summary>
        /// ErrorCodes
        /// </summary>
        [JsonProperty("error_codes")]
        public IList<string> ErrorCodes { get; set; }

        /// <summary>
        /// Timestamp
        /// </summary>
        [JsonProperty("timestamp")]
        public string Timestamp { get; set; }

        /// <summary>
        /// TraceId
        /// </summary>
        [JsonProperty("trace_id")]
        public string TraceId { get; set; }

        /// <summary>
        /// Correlation_id
        /// </summary>
        [JsonProperty("correlation_id")]
        public string CorrelationId { get; set; }

        /// <summary>
        /// ErrorUri
        /// </summary>
        [JsonProperty("error_uri")]
        public string ErrorUri { get; set; }


    }
    /// <summary>
    /// Clase para obtener el id del error del OpenAM
    /// </summary>
    public class DetailError
    {
        /// <summary>
        /// El codigo de error
        /// </summary>
        [JsonProperty("errorCode")]
        public string ErrorCode { get; set; }
    }
}
