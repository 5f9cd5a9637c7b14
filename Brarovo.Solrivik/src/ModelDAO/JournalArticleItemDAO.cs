/*
 * Serves as a flat, Json.NET-serializable snapshot of a JournalArticleItem for caching. The
 * copying constructor takes the article's fields and lifts the media fields out of its
 * ImageListMediaItem. The parameterless constructor lets Json.NET build an instance when reading
 * the cache back, filling the public fields by the listed JSON keys.
 */
using Brarovo.Solrivik.Model;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.ModelDAO
{
    public class JournalArticleItemDAO
    {
        #region Public Properties

        [JsonProperty("IdArticle")]
        public string IdArticle;

        [JsonProperty("Title")]
        public string Title;

        [JsonProperty("TitleContent")]
        public string TitleContent;

        [JsonProperty("Lead")]
        public string Lead;

        [JsonProperty("Date")]
        public string Date;

        [JsonProperty("DateShort")]
        public string DateShort;

        [JsonProperty("AllowsComments")]
        public bool AllowsComments;

        [JsonProperty("CountComments")]
        public int CountComments;

        [JsonProperty("AllowsLikes")]
        public bool AllowsLikes;

        [JsonProperty("CountLikes")]
        public int CountLikes;

        [JsonProperty("ILike")]
        public bool ILike;

        /// <summary>
        /// The JSON key is lower case "url", unlike the other keys.
        /// </summary>
        [JsonProperty("url")]
        public string Url;

        /// <summary>
        /// The JSON key "videoURL" is bound to the field named ImageUrl. It is filled from
        /// ImageListMediaItem.ImageUrl, so cached data written under this key must keep the same
        /// name.
        /// </summary>
        [JsonProperty("videoURL")]
        public string ImageUrl;

        [JsonProperty("isVideo")]
        public bool IsVideo;

        [JsonProperty("isImage")]
        public bool IsImage;

        [JsonProperty("isAudio")]
        public bool IsAudio;

        #endregion

        #region constructor

        /// <summary>
        /// Constructor for cache.
        /// </summary>
        /// <param name="journalArticleItem">The article to copy</param>
        public JournalArticleItemDAO(JournalArticleItem journalArticleItem)
        {
            IdArticle = journalArticleItem.IdArticle;
            Title = journalArticleItem.Title;
            TitleContent = journalArticleItem.TitleContent;
            Lead = journalArticleItem.Lead;
            Date = journalArticleItem.Date;
            DateShort = journalArticleItem.DateShort;
            AllowsComments = journalArticleItem.AllowsComments;
            CountComments = journalArticleItem.CountComments;
            AllowsLikes = journalArticleItem.AllowsLikes;
            CountLikes = journalArticleItem.CountLikes;
            ILike = journalArticleItem.ILike;
            // Both journalArticleItem and its ImageListMediaItem must be non-null here, or this
            // line throws NullReferenceException.
            Url = journalArticleItem.ImageListMediaItem.Url;
            ImageUrl = journalArticleItem.ImageListMediaItem.ImageUrl;
            IsAudio = journalArticleItem.ImageListMediaItem.IsAudio;
            IsImage = journalArticleItem.ImageListMediaItem.IsImage;
            IsVideo = journalArticleItem.ImageListMediaItem.IsVideo;
        }

        /// <summary>
        /// Json.NET uses this public parameterless constructor when deserializing. Any field
        /// missing from the JSON keeps its default: null for strings, 0 for counts, false for
        /// flags.
        /// </summary>
        public JournalArticleItemDAO()
        {
        }

        #endregion
    }
}
