/*
 * Holds the app status document read from JSON through Newtonsoft attributes. AppStatus is the
 * root and nests SolviTro, which holds one OsVersion per platform, and a list of LegalChina texts,
 * each a legal advice id with key/value TranslatedText pairs.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Brarovo.Solrivik.Service.Model
{
	public class AppStatus
	{
		[JsonProperty("min_version_code")]
		public string MinVersionCode { get; set; }

		/// <summary>
		/// Non-nullable, so a payload without maintenance reads as false.
		/// </summary>
		[JsonProperty("maintenance")]
		public bool Maintenance { get; set; }

		/// <summary>
		/// Nullable, so an absent or null openAM stays null, which callers can tell apart from
		/// false.
		/// </summary>
		[JsonProperty("openAM")]
		public bool? OpenAM { get; set; }

		[JsonProperty("solviTro")]
		public SolviTro SolviTro { get; set; }

		[JsonProperty("legalsChina")]
		public IList<LegalChina> LegalsChina { get; set; }

		/// <summary>
		/// The JSON key is usersWithOAuthActive, which is not the property name; changing the
		/// attribute string breaks binding.
		/// </summary>
		[JsonProperty("usersWithOAuthActive")]
		public List<string>UsersWithOpenAMoAuthActive { get; set; }
	}

	public class SolviTro
	{
		[JsonProperty("android")]
		public OsVersion Android { get; set; }

		[JsonProperty("ios")]
		public OsVersion IOS { get; set; }
	}

	public class OsVersion
	{
		[JsonProperty("apiVersion")]
		public string ApiVersion { get; set; }
	}

	public class LegalChina
	{
		[JsonProperty("idLegalAdvice")]
		public string IdLegalAdvice { get; set; }

		[JsonProperty("translatedText")]
		public TranslatedText[] TranslatedText { get; set; }
	}

	public class TranslatedText
	{
		[JsonProperty("key")]
		public string Key { get; set; }

		[JsonProperty("value")]
		public string Value { get; set; }
	}
}
