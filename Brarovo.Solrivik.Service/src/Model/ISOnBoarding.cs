/*
 * Binds one onboarding content node: id, title, description, a fullscreen flag, a media string and
 * the Content from the current key.
 */
using System;
using Newtonsoft.Json;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Model.ContentGraphQL;

namespace Brarovo.Solrivik.Service.Model
{
	public class ISOnBoarding
	{
		[JsonProperty("id")]
		public string ContentId { get; set; }

		/// <summary>
		/// Nullable, so an absent or null publishDate stays null rather than DateTime.MinValue.
		/// </summary>
		[JsonProperty("publishDate")]
		public DateTime? PublishDate { get; set; }

		[JsonProperty("current")]
		public ContentGraphQL.Content Content { get; set; }

		[JsonProperty("title")]
		public string Title { get; set; }

		[JsonProperty("description")]
		public string Description { get; set; }

		[JsonProperty("fullscreen")]
		public bool FullScreen { get; set; }

		[JsonProperty("media")]
		public string Media { get; set; }
	}
}
