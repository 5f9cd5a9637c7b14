/*
 * Models a registration step exchanged as JSON: an authId plus an array of callbacks, each with a
 * type, output name/value pairs, optional input pairs and an optional numeric id. Values are typed
 * object, so Newtonsoft fills them with whatever JSON type arrives, from a primitive to a token.
 * Null input and id are left out when serializing.
 */
using System;
using Brarovo.Solrivik.Comun.Enums;
using Brarovo.Solrivik.Comun.Utils;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
	public class OnBoardingRegisterOpenAM
	{
		[JsonProperty("authId")]
		public string AuthId { get; set; }

		[JsonProperty("callbacks")]
		public OnBoardingRegisterCallback[] Callbacks { get; set; }
	}

	public class OnBoardingRegisterCallback
	{
		[JsonProperty("type")]
		[JsonConverter(typeof(SafeStringEnumConverter), OnBoardingRegisterPutType.TextOutputCallback)]
		public OnBoardingRegisterPutType Type { get; set; }

		[JsonProperty("output")]
		public OnBoardingRegisterOutput[] Output { get; set; }

		[JsonProperty("input", NullValueHandling = NullValueHandling.Ignore)]
		public OnBoardingRegisterInput[] Input { get; set; }

		[JsonProperty("_id", NullValueHandling = NullValueHandling.Ignore)]
		public long? Id { get; set; }
	}

	public class OnBoardingRegisterInput
	{
		[JsonProperty("name")]
		public string Name { get; set; }

		[JsonProperty("value")]
		public object Value { get; set; }
	}

	public class OnBoardingRegisterOutput
	{
		[JsonProperty("name")]
		public string Name { get; set; }

		[JsonProperty("value")]
		public object Value { get; set; }
	}
}
