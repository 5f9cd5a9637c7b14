/*
 * Maps one onboarding screen item from JSON, each property bound to the key named in its
 * JsonProperty attribute.
 */
using System;
using Newtonsoft.Json;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Model.ContentGraphQL;

namespace Brarovo.Solrivik.Service.Model
{
	/// <summary>
	/// Like ISOnBoarding, except that the content comes from "contentVersionScope".
	/// </summary>
	public class OnBoarding
	{
		[JsonProperty("id")]
		public string ContentId { get; set; }

		/// <summary>
		/// Nullable, so a missing or null "publishDate" leaves this null.
		/// </summary>
		[JsonProperty("publishDate")]
		public DateTime? PublishDate { get; set; }

		[JsonProperty("contentVersionScope")]
		public ContentGraphQL.Content Content { get; set; }

		[JsonProperty("title")]
		public string Title { get; set; }

		[JsonProperty("description")]
		public string Description { get; set; }

		/// <summary>
		/// A missing "fullscreen" key leaves this false.
		/// </summary>
		[JsonProperty("fullscreen")]
		public bool FullScreen { get; set; }

		[JsonProperty("media")]
		public string Media { get; set; }
	}
}
