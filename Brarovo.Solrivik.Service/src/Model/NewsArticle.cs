/*
 * JSON shapes for news articles and the items attached to them. ArticleSlr is the flat article
 * record. It holds header fields, image, video and related-link values as string lists passed
 * through SingleOrArrayConverter, body text, embedded Comment objects, vote state, and extra
 * fields for home-list and detail views. Each Comment carries its answers, a next cursor mark and
 * a flag for more records; the string mark matches ArticleCommentsFilter's cursor. ArticleLinks,
 * GroupBody, ImgDetail and Like are smaller pieces that reuse some of the same keys.
 */
using Brarovo.Solrivik.Comun.Utils;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Brarovo.Solrivik.Service.Model
{
    public partial class ArticleLinks
    {
        #region Related Articles

        /// <summary>
        /// Uses the capitalised keys Link_Mobile and Title, which ArticleSlr also reads, as string
        /// lists.
        /// </summary>
        [JsonProperty("Link_Mobile")]
        public string MobileLink { get; set; }

        [JsonProperty("Title")]
        public string Title { get; set; }
        #endregion
    }

    public partial class ArticleSlr
    {
        [JsonProperty("date")]
        public string Date { get; set; }

        /// <summary>
        /// The JSON key title binds to TitleContent, while Title below reads titulo; they are
        /// separate keys and can hold different text.
        /// </summary>
        [JsonProperty("title")]
        public string TitleContent { get; set; }

        [JsonProperty("titleRequired")]
        public string TitleRequired { get; set; }

        [JsonProperty("subtitle")]
        public string Subtitle { get; set; }

        [JsonProperty("id")]
        public long Id { get; set; }

        [JsonProperty("comentarios")]
        public bool Coments { get; set; }

        [JsonProperty("resourcePrimKey")]
        public long ResourcerPrimKey { get; set; }

        /// <summary>
        /// Read from numero_comentarios, independent of how many entries CommentList holds.
        /// </summary>
        [JsonProperty("numero_comentarios")]
        public long NumberComents { get; set; }

        [JsonProperty("titulo")]
        public string Title { get; set; }

        //GroupImageDetail
        [JsonProperty("imagen_detalle")]
        [JsonConverter(typeof(SingleOrArrayConverter<string>))]
        public IList<string> GroupImageDetail_ImgDetailRoute { get; set; }

        /// <summary>
        /// The key uses a hyphen, unlike the underscored keys around it, and must stay spelled this
        /// way to bind.
        /// </summary>
        [JsonProperty("imagen-portada")]
        [JsonConverter(typeof(SingleOrArrayConverter<string>))]
        public IList<string> ImgVideoRoute { get; set; }

        [JsonProperty("videoRev1")]
        [JsonConverter(typeof(SingleOrArrayConverter<string>))]
        public IList<string> VideoRoute { get; set; }
        //GroupImageDetail END

        [JsonProperty("entradilla")]
        public string Inlet { get; set; }

        [JsonProperty("cuerpo")]
        public string Body { get; set; }

        /// <summary>
        /// Comments embedded in the article itself; further pages of comments use Comment's cursor
        /// fields.
        /// </summary>
        [JsonProperty("comentarios_listado")]
        public IList<Comment> CommentList { get; set; }

        /// <summary>
        /// Same key as ArticleLinks.MobileLink, but collected here as a list of strings rather than
        /// ArticleLinks objects.
        /// </summary>
        [JsonProperty("Link_Mobile")]
        [JsonConverter(typeof(SingleOrArrayConverter<string>))]
        public IList<string> Related_links_MobileLink { get; set; }

        [JsonProperty("Title")]
        [JsonConverter(typeof(SingleOrArrayConverter<string>))]
        public IList<string> Related_links_Title { get; set; }

        /// <summary>
        /// Same keys as Like's haVotado and totalScore, so the article carries its vote state
        /// without a separate Like object.
        /// </summary>
        [JsonProperty("haVotado")]
        public bool HaVotado { get; set; }

        [JsonProperty("totalScore")]
        public long TotalScore { get; set; }

        [JsonProperty("classTypeId")]
        public string ClassTypeId { get; set; }
        #region "Campos HomeNews"

        /// <summary>
        /// Fields for the home news list; the detail region below has its own pre-title, lead,
        /// title and image keys.
        /// </summary>
        [JsonProperty("introductory_heading")]
        public string PreTitleList { get; set; }

        [JsonProperty("home_image")]
        public string HomeImage { get; set; }

        #endregion

        #region "Campos DetailedNews"

        [JsonProperty("introductory_heading_detail")]
        public string PreTitleDetail { get; set; }

        [JsonProperty("introduction_text_detail")]
        public string LeadDetail { get; set; }

        [JsonProperty("title_detail")]
        public string TitleDetail { get; set; }

        [JsonProperty("detail_image")]
        public string DetailImage { get; set; }

        #endregion
    }

    public partial class Comment
    {
        #region Related Articles
        [JsonProperty("createDateFormatted")]
        public string DateFormatted { get; set; }

        /// <summary>
        /// createDate is kept as a number, and the display text comes separately in DateFormatted.
        /// </summary>
        [JsonProperty("createDate")]
        public long Date { get; set; }

        [JsonProperty("urlFoto")]
        public string UrlPhoto { get; set; }

        [JsonProperty("parentMessageId")]
        public long ParentMessageId { get; set; }

        [JsonProperty("messageId")]
        public long MessageId { get; set; }

        [JsonProperty("msgBody")]
        public string MessageBody { get; set; }

        [JsonProperty("userName")]
        public string UserName { get; set; }

        [JsonProperty("screenname")]
        public string ScreenName { get; set; }

        [JsonProperty("userId")]
        public long UserId { get; set; }

        /// <summary>
        /// The key ends in Object, but the value binds to a plain string that can be handed on as a
        /// cursor mark.
        /// </summary>
        [JsonProperty("nextCursorMarkObject")]
        public string NextCursorMark { get; set; }

        [JsonProperty("responseList")]
        public IList<Answer> Answers { get; set; }

        /// <summary>
        /// Read from existenRegistros; it tells whether more records exist past this page.
        /// </summary>
        [JsonProperty("existenRegistros")]
        public bool HasMore { get; set; }
        #endregion
    }

    public partial class GroupBody
    {
        #region Related Articles

        [JsonProperty("body_group")]
        public string Body_Group { get; set; }

        /// <summary>
        /// Each ImgDetail holds imagen_detalle as a single string, the same key ArticleSlr collects
        /// into a list.
        /// </summary>
        [JsonProperty("image_group")]
        public IList<ImgDetail> GroupImageDetail { get; set; }
        #endregion
    }

    public partial class ImgDetail
    {
        #region Related Articles

        [JsonProperty("imagen_detalle")]
        public string ImgDetailRoute { get; set; }
        #endregion
    }

    public partial class Like
    {
        #region Related Articles
        /// <summary>
        /// Named HasVoted here, while ArticleSlr reads the same key into HaVotado.
        /// </summary>
        [JsonProperty("haVotado")]
        public bool HasVoted { get; set; }

        [JsonProperty("id")]
        public long Id { get; set; }

        [JsonProperty("totalScore")]
        public long TotalScore { get; set; }
        #endregion
    }
}
