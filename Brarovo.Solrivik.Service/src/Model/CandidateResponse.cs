/*
 * Binds a response made of an HTTP code kept as a string, a message and a CandidatesException
 * object.
 */
using Newtonsoft.Json;
using System;

namespace Brarovo.Solrivik.Service.Model
{
	public class CandidateResponse
	{
		[JsonProperty("httpCode")]
		public string HttpCode { get; set; }

		[JsonProperty("message")]
		public string Message { get; set; }

		[JsonProperty("exception")]
		public CandidatesException Exception { get; set; }
	}
}
