/*
 * Extends the shared error response with the snake_case fields of an OpenID token error, such as
 * error_description and error_codes, mapped by Newtonsoft.Json; the inherited error key still
 * fills Error.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Comun.Model
{
	public class ResponseOpenIdError : ResponseError
    {
		[JsonProperty("error_description")]
		public string ErrorDescription { get; set; }

		[JsonProperty("error_codes")]
		public IList<string> ErrorCodes { get; set; }

		[JsonProperty("timestamp")]
		public string Timestamp { get; set; }

		[JsonProperty("trace_id")]
		public string TraceId { get; set; }

		[JsonProperty("correlation_id")]
		public string CorrelationId { get; set; }

		[JsonProperty("error_uri")]
		public string ErrorUri { get; set; }
    }
}
