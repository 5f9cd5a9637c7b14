/*
 * Models the remote app configuration as one dictionary per named JSON section and combines two
 * such configurations. Newtonsoft.Json reads each section through the DictionaryConverter named on
 * its property, except login, which keeps raw tokens. MergeWith turns this instance and the
 * incoming one into JObject trees, merges the incoming tree into this one's, and deserializes the
 * result. It therefore relies on each section serializing back to JSON that the converter can read
 * again. Callers read values by section and key and convert them themselves.
 */
using System.Collections.Generic;
using Brarovo.Solrivik.Comun.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Brarovo.Solrivik.Comun.Model
{
	/// <summary>
	/// Holds the remote app configuration as one loosely typed dictionary per JSON section. Each
	/// section goes through DictionaryConverter, so its keys and value types depend on that
	/// converter and on the incoming JSON.
	/// </summary>
	public class ConfigurationApp
	{
		/// <summary>
		/// JsonProperty binds each section to its key in the configuration JSON. When the key is
		/// absent, the setter is never called, so the section stays null rather than empty, and
		/// readers should check for null before looking up keys.
		/// </summary>
		[JsonProperty("mockupMode")]
		[JsonConverter(typeof(DictionaryConverter))]
		public Dictionary<string, object> MockupMode { get; set; }
		/// <summary>
		/// Values are typed object, so each consumer converts them itself. The runtime type of an
		/// entry comes from DictionaryConverter, not from this declaration.
		/// </summary>
		[JsonProperty("general")]
		[JsonConverter(typeof(DictionaryConverter))]
		public Dictionary<string, object> General { get; set; }
		/// <summary>
		/// A JsonConverter on a property is used in both directions, so DictionaryConverter also
		/// writes this section when MergeWith serializes the instance, and reads it back
		/// afterwards.
		/// </summary>
		[JsonProperty("openId")]
		[JsonConverter(typeof(DictionaryConverter))]
		public Dictionary<string, object> OpenId { get; set; }
		[JsonProperty("solviTro")]
		[JsonConverter(typeof(DictionaryConverter))]
		public Dictionary<string, object> SolviTro { get; set; }
		[JsonProperty("captcha")]
		[JsonConverter(typeof(DictionaryConverter))]
		public Dictionary<string, object> Captcha { get; set; }
		[JsonProperty("language")]
		[JsonConverter(typeof(DictionaryConverter))]
		public Dictionary<string, object> Language { get; set; }
		/// <summary>
		/// During MergeWith, sections merge key by key. A key present only here survives, and a key
		/// present in both takes newConfiguration's value. Nested objects are merged the same way
		/// before their leaf values are replaced.
		/// </summary>
		[JsonProperty("push")]
		[JsonConverter(typeof(DictionaryConverter))]
		public Dictionary<string, object> Push { get; set; }
		[JsonProperty("personalArea")]
		[JsonConverter(typeof(DictionaryConverter))]
		public Dictionary<string, object> PersonalArea { get; set; }
		[JsonProperty("notification")]
		[JsonConverter(typeof(DictionaryConverter))]
		public Dictionary<string, object> Notification { get; set; }
		[JsonProperty("secure")]
		[JsonConverter(typeof(DictionaryConverter))]
		public Dictionary<string, object> Secure { get; set; }
		[JsonProperty("user")]
		[JsonConverter(typeof(DictionaryConverter))]
		public Dictionary<string, object> User { get; set; }
		[JsonProperty("googleAnalytics")]
		[JsonConverter(typeof(DictionaryConverter))]
		public Dictionary<string, object> GoogleAnalytics { get; set; }
		[JsonProperty("menu")]
		[JsonConverter(typeof(DictionaryConverter))]
		public Dictionary<string, object> Menu { get; set; }
		[JsonProperty("home")]
		[JsonConverter(typeof(DictionaryConverter))]
		public Dictionary<string, object> Home { get; set; }
		[JsonProperty("news")]
		[JsonConverter(typeof(DictionaryConverter))]
		public Dictionary<string, object> News { get; set; }
		[JsonProperty("moreless")]
		[JsonConverter(typeof(DictionaryConverter))]
		public Dictionary<string, object> Moreless { get; set; }
		[JsonProperty("cards")]
		[JsonConverter(typeof(DictionaryConverter))]
		public Dictionary<string, object> Cards { get; set; }
		[JsonProperty("solidarius")]
		[JsonConverter(typeof(DictionaryConverter))]
		public Dictionary<string, object> Solidarius { get; set; }
		[JsonProperty("tablon")]
		[JsonConverter(typeof(DictionaryConverter))]
		public Dictionary<string, object> Tablon { get; set; }
		/// <summary>
		/// The JSON key is the JsonProperty text, for example instories for InStories. Code that
		/// reads the merged JObject or the raw JSON must use that text, not the C# name.
		/// </summary>
		[JsonProperty("instories")]
		[JsonConverter(typeof(DictionaryConverter))]
		public Dictionary<string, object> InStories { get; set; }
		[JsonProperty("fashion")]
		[JsonConverter(typeof(DictionaryConverter))]
		public Dictionary<string, object> Fashion { get; set; }
		[JsonProperty("inquietos")]
		[JsonConverter(typeof(DictionaryConverter))]
		public Dictionary<string, object> Inquietos { get; set; }
		[JsonProperty("onboarding")]
		[JsonConverter(typeof(DictionaryConverter))]
		public Dictionary<string, object> OnBoarding { get; set; }
		/// <summary>
		/// A section that is null in newConfiguration is serialized as a JSON null. JObject.Merge
		/// ignores that under its default null handling, so this instance's section is kept rather
		/// than cleared.
		/// </summary>
		[JsonProperty("friendlyUrls")]
		[JsonConverter(typeof(DictionaryConverter))]
		public Dictionary<string, object> FriendlyUrls { get; set; }
		[JsonProperty("public")]
		[JsonConverter(typeof(DictionaryConverter))]
		public Dictionary<string, object> Public { get; set; }
		[JsonProperty("candidates")]
		[JsonConverter(typeof(DictionaryConverter))]
		public Dictionary<string, object> Candidates { get; set; }
		[JsonProperty("boards")]
		[JsonConverter(typeof(DictionaryConverter))]
		public Dictionary<string, object> Boards { get; set; }
		[JsonProperty("travelIn")]
		[JsonConverter(typeof(DictionaryConverter))]
		public Dictionary<string, object> TravelIn { get; set; }
		[JsonProperty("zh")]
		[JsonConverter(typeof(DictionaryConverter))]
		public Dictionary<string, object> ZH { get; set; }
		[JsonProperty("qr")]
		[JsonConverter(typeof(DictionaryConverter))]
		public Dictionary<string, object> QR { get; set; }
		[JsonProperty("weshare")]
		[JsonConverter(typeof(DictionaryConverter))]
		public Dictionary<string, object> WeShare { get; set; }
		[JsonProperty("infografic")]
		[JsonConverter(typeof(DictionaryConverter))]
		public Dictionary<string, object> Infografic { get; set; }
		[JsonProperty("sa")]
		[JsonConverter(typeof(DictionaryConverter))]
		public Dictionary<string, object> SA { get; set; }
		[JsonProperty("zdt")]
		[JsonConverter(typeof(DictionaryConverter))]
		public Dictionary<string, object> ZDT { get; set; }
		[JsonProperty("zch")]
		[JsonConverter(typeof(DictionaryConverter))]
		public Dictionary<string, object> ZCH { get; set; }
		[JsonProperty("lo")]
		[JsonConverter(typeof(DictionaryConverter))]
		public Dictionary<string, object> LO { get; set; }
		[JsonProperty("journal")]
		[JsonConverter(typeof(DictionaryConverter))]
		public Dictionary<string, object> Journal { get; set; }
		[JsonProperty("changemaker")]
		[JsonConverter(typeof(DictionaryConverter))]
		public Dictionary<string, object> Changemaker { get; set; }
		[JsonProperty("joinlife")]
		[JsonConverter(typeof(DictionaryConverter))]
		public Dictionary<string, object> JoinLife { get; set; }
		[JsonProperty("alnonix")]
		[JsonConverter(typeof(DictionaryConverter))]
		public Dictionary<string, object> Alnonix { get; set; }
		[JsonProperty("arteixoLife")]
		[JsonConverter(typeof(DictionaryConverter))]
		public Dictionary<string, object> ArteixoLife { get; set; }
		[JsonProperty("boostTheChange")]
		[JsonConverter(typeof(DictionaryConverter))]
		public Dictionary<string, object> BoostTheChange { get; set; }
		[JsonProperty("euSou")]
		[JsonConverter(typeof(DictionaryConverter))]
		public Dictionary<string, object> EuSou { get; set; }
		[JsonProperty("franchisees")]
		[JsonConverter(typeof(DictionaryConverter))]
		public Dictionary<string, object> Franchisees { get; set; }
		[JsonProperty("inetWeb")]
		[JsonConverter(typeof(DictionaryConverter))]
		public Dictionary<string, object> InetWeb { get; set; }
		[JsonProperty("logisticsLife")]
		[JsonConverter(typeof(DictionaryConverter))]
		public Dictionary<string, object> LogisticsLife { get; set; }
		[JsonProperty("openAM")]
		[JsonConverter(typeof(DictionaryConverter))]
		public Dictionary<string, object> OpenAM { get; set; }
		[JsonProperty("productTour")]
		[JsonConverter(typeof(DictionaryConverter))]
		public Dictionary<string, object> ProductTour { get; set; }
		[JsonProperty("renvalor")]
		[JsonConverter(typeof(DictionaryConverter))]
		public Dictionary<string, object> Renvalor { get; set; }
		/// <summary>
		/// To add a section, repeat this attribute pair on a new property. A property without
		/// JsonConverter, like Login below, is filled by Newtonsoft's default dictionary handling
		/// instead.
		/// </summary>
		[JsonProperty("stradiPeople")]
		[JsonConverter(typeof(DictionaryConverter))]
		public Dictionary<string, object> StradiPeople { get; set; }
		/// <summary>
		/// Lists read with JToken.ToObject, so this section keeps JSON tokens as its values.
		/// </summary>
		[JsonProperty("login")]
		public Dictionary<string, JToken> Login { get; set; }
        /// <summary>
        /// Returns a new merged instance and leaves both inputs unchanged. Values from
        /// newConfiguration override this one's at every nested level. Arrays are appended rather
        /// than replaced.
        /// </summary>
        public ConfigurationApp MergeWith(ConfigurationApp newConfiguration)
        {
			// Both sides are serialized and reparsed because JObject.Merge works only on JSON
			// trees, not on the typed dictionaries.
			JObject newConfigurationJObject = JObject.Parse(JsonConvert.SerializeObject(newConfiguration));
			// This tree is the merge target. Merge changes it in place, and because it comes from
			// a fresh serialization, this instance stays untouched. Merging the incoming tree into
			// this one, not the other way round, is what lets newConfiguration win on conflicts. A
			// null newConfiguration serializes to null, which JObject.Parse above rejects with an
			// exception.
			JObject configurationJObject = JObject.Parse(JsonConvert.SerializeObject(this));

            // Concat means a list present in both configurations ends up with both sets of items.
            // For example, [a, b] merged with [c] gives [a, b, c], and merging the same config
            // twice repeats items.
            configurationJObject.Merge(newConfigurationJObject, new Newtonsoft.Json.Linq.JsonMergeSettings
            {
                MergeArrayHandling = MergeArrayHandling.Concat
            });

			// Round-tripping through a string sends every section through DictionaryConverter
			// again, so the result has the same shape as a freshly downloaded configuration.
			return JsonConvert.DeserializeObject<ConfigurationApp>(configurationJObject.ToString());
        }
	}
}
