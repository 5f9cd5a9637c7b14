using Newtonsoft.Json;

namespace Brarovo.Solrivik.Comun.Model
{
	/// <summary>
	/// Common shape of service error bodies. The nullable flags stay null when the body omits them.
	/// </summary>
	public class ResponseError
	{
		/// <summary>
		/// The code.
		/// </summary>
		[JsonProperty("code")]
		public string Code { get; set; }

		/// <summary>
		/// The error.
		/// </summary>
		[JsonProperty("error")]
		public string Error { get; set; }

		/// <summary>
		/// The message.
		/// </summary>
		[JsonProperty("message")]
		public string Message { get; set; }

		[JsonProperty("changed")]
		public bool? Changed { get; set; }

		[JsonProperty("userValid")]
		public bool? UserValid { get; set; }

		[JsonProperty("sent")]
		public bool? Sent { get; set; }
	}
}
