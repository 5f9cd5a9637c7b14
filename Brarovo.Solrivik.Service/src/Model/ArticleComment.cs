/*
 * Holds one comment on an article as Json.NET reads it: author, text from the "value" key, like
 * and reply counts, the user's own like flag and the replies as ArticleAnswer items.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;


namespace Brarovo.Solrivik.Service.Model
{
	public class ArticleComment
	{
		[JsonProperty("id")]
		public string Id { get; set; }
		[JsonProperty("contentId")]
		public string ContentId { get; set; }
		[JsonProperty("author")]
		public GecoUser Author { get; set; }

		[JsonProperty("createdAt")]
		public DateTime Date { get; set; }

		[JsonProperty("value")]
		public string Message { get; set; }
		/// <summary>
		/// Read from its own JSON key, not counted from Answers, so it may differ from the number
		/// of replies actually present.
		/// </summary>
		[JsonProperty("countAnswers")]
		public int CountAnswers { get; set; }
		[JsonProperty("countLikes")]
		public int CountLikes { get; set; }
		[JsonProperty("iLike")]
		public bool ILike { get; set; }
		[JsonProperty("answers")]
		public IEnumerable<ArticleAnswer> Answers { get; set; }

	}
}
