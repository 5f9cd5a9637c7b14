/*
 * Preference center texts read from JSON, plus the list of consent groups shown in it. Keys are
 * camel-case except "ConfirnMyChoicesButtonText", which must match that exact spelling in the
 * incoming JSON.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Brarovo.Solrivik.Comun.Model
{
	public class SolviTroPreferenceCenter
	{
		[JsonProperty("mainText")]
		public string MainText { get; set; }
		[JsonProperty("mainInfotext")]
		public string MainInfotext { get; set; }
		[JsonProperty("groupSectionTitle")]
		public string GroupSectionTitle { get; set; }
		/// <summary>
		/// This is null when the JSON has no "groups" key.
		/// </summary>
		[JsonProperty("groups")]
		public List<SolviTroPreferenceGroup> Groups { get; set; }
		[JsonProperty("ConfirnMyChoicesButtonText")]
		public string ConfirnMyChoicesButtonText { get; set; }
		[JsonProperty("allowAllButtonText")]
		public string AllowAllButtonText { get; set; }
		[JsonProperty("rejectAllButtonText")]
		public string RejectAllButtonText { get; set; }
		[JsonProperty("showRejectAllButton")]
		public bool ShowRejectAllButton { get; set; }
	}
}
