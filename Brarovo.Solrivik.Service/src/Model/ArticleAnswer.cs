/*
 * Holds one reply to an article comment as Json.NET reads it; the JSON key "parentId" fills
 * CommentParentId and "value" fills Text.
 */
using System;
using Newtonsoft.Json;


namespace Brarovo.Solrivik.Service.Model
{
	public class ArticleAnswer
	{
        [JsonProperty("id")]
		public string Id { get; set; }
		[JsonProperty("parentId")]
		public string CommentParentId { get; set; }
		[JsonProperty("author")]
		public GecoUser Author { get; set; }

		[JsonProperty("value")]
		public string Text { get; set; }

		/// <summary>
		/// Nullable, unlike ArticleComment.Date, so a reply can carry no date.
		/// </summary>
		[JsonProperty("createdAt")]
		public DateTime? Date { get; set; }

		[JsonProperty("countLikes")]
		public int CountLikes { get; set; }

		[JsonProperty("iLike")]
		public bool ILike { get; set; }

	}
}
