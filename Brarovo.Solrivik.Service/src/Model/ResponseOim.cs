using System;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
	/// <summary>
	/// Result of an OIM call. Each flag is nullable, so null means the reply did not carry it.
	/// </summary>
	public class ResponseOim
	{
		#region Public Properties

		/// <summary>
		/// Error
		/// </summary>
		[JsonProperty("error")]
		public string Error { get; set; }

		/// <summary>
		/// Mesaje
		/// </summary>
		[JsonProperty("message")]
		public string Message { get; set; }

		/// <summary>
		/// Changed
		/// </summary>
		[JsonProperty("changed")]
		public bool? Changed { get; set; }

		/// <summary>
		/// User valid
		/// </summary>
		[JsonProperty("userValid")]
		public bool? UserValid { get; set; }

		/// <summary>
		/// Valid
		/// </summary>
		[JsonProperty("valid")]
		public bool? Valid { get; set; }

		/// <summary>
		/// Sent
		/// </summary>
		[JsonProperty("sent")]
		public bool? Sent { get; set; }

		/// <summary>
		/// Exception
		/// </summary>
		[JsonProperty("exception")]
		public string Exception { get; set; }
		#endregion

	}
}
