/*
 * Turns a service Answer into a bindable reply row, copying its fields once at construction and
 * raising change notifications through ObservableObject.SetProperty. RowId and ParentId meet
 * IChildCommentRow by returning string forms of MessageId and ParentMessageId. The date is stored
 * as relative "time since" text computed in the constructor, not as a DateTime. The message body
 * is reduced from basic HTML to plain text, and IsOwner is set only when the current user is
 * passed in.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service.Model;
using System;
using System.Net;

namespace Brarovo.Solrivik.Model
{
    public class AnswerItem : ObservableObject, IChildCommentRow
    {
        #region  Variables Miembro
        private string date;
        private string urlPhoto;
        private long parentMessageId;
        private long messageId;
        private string message;
        private string userName;
        private string screenName;
        private long userId;
        private bool isOwner;
        /// <summary>
        /// Replies start collapsed.
        /// </summary>
        private bool isExpanded = false;
        /// <summary>
        /// The constructor sets neither CursorMark nor HasMore, so they stay null and false until
        /// assigned from outside.
        /// </summary>
        private string cursorMark;
        private bool hasMore;
        #endregion

        #region Propiedades públicas
        /// <summary>
        /// RowId and ParentId forward to IdAnswer and CommentParentId, which are plain
        /// auto-properties with no change notification; they are filled from the numeric ids, so
        /// MessageId 4521 gives RowId "4521".
        /// </summary>
        public string RowId => IdAnswer;
        public string ParentId => CommentParentId;
        public string IdAnswer { get; set; }
        public string CommentParentId { get; set; }
        public string Date
        {
            get { return date; }
            set { SetProperty(ref date, value); }
        }
        public string UrlPhoto
        {
            get { return urlPhoto; }
            set { SetProperty(ref urlPhoto, value); }
        }
        public long ParentMessageId
        {
            get { return parentMessageId; }
            set { SetProperty(ref parentMessageId, value); }
        }
        public long MessageId
        {
            get { return messageId; }
            set { SetProperty(ref messageId, value); }
        }
        public string Message
        {
            get { return message; }
            set { SetProperty(ref message, value); }
        }
        public string UserName
        {
            get { return userName; }
            set { SetProperty(ref userName, value); }
        }
        public string ScreenName
        {
            get { return screenName; }
            set { SetProperty(ref screenName, value); }
        }
        public long UserId
        {
            get { return userId; }
            set { SetProperty(ref userId, value); }
        }
        public bool IsOwner
        {
            get { return isOwner; }
            set { SetProperty(ref isOwner, value); }
        }
        public bool IsExpanded
        {
            get { return isExpanded; }
            set { SetProperty(ref isExpanded, value); }
        }
        public string CursorMark
        {
            get { return cursorMark; }
            set { SetProperty(ref cursorMark, value); }
        }
        public bool HasMore
        {
            get { return hasMore; }
            set { SetProperty(ref hasMore, value); }
        }
        #endregion

        #region Constructor
        public AnswerItem(Answer answer)
        {
            LoadAnswerProperties(answer);
        }

        public AnswerItem(Answer answer, User user)
        {
            LoadAnswerProperties(answer, user);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Load all the Answer properties.
        /// </summary>
        /// <param name="answer">The answers info</param>
        private void LoadAnswerProperties(Answer answer, User user = null)
        {
            // With a null answer nothing is assigned, so the ids are null, the strings are null
            // and the longs are 0.
            if (answer != null)
            {
                // answer.Date is read as milliseconds since the Unix epoch, then rendered as
                // elapsed-time text.
                DateTime date = GenericUtils.UnixMilisecondsToDateTime(answer.Date);
                Date = GenericUtils.GetTimeSince(date);
                UrlPhoto = RouterUtils.GetUrlImageProfile(answer.UrlPhoto);
                ParentMessageId = answer.ParentMessageId;
                // The string ids are derived right after the numeric ones are set, so the two
                // always match.
                CommentParentId = ParentMessageId.ToString();
                MessageId = answer.MessageId;
                IdAnswer = MessageId.ToString();
                Message = BasicHtmlToText(answer.MessageBody);
                UserName = answer.UserName;
                ScreenName = answer.ScreenName;
                UserId = answer.UserId;
                // Without a user, IsOwner keeps its default false. With one, ownership is an
                // ordinal, case-sensitive match on ScreenName.
                if (user != null)
                {
                    IsOwner = user.ScreenName == answer.ScreenName;
                }
            }
        }

        /// <summary>
        /// Converts a basic html using <br/> to text using \r\n
        /// </summary>
        /// <param name="html">The html text</param>
        /// <returns>Resulted text from html, or the html itself if it is null or empty</returns>
        private string BasicHtmlToText(string html)
        {
            // Null and empty input are returned unchanged.
            if (string.IsNullOrEmpty(html))
            {
                return html;
            }

            // Entities are decoded first, so escaped tags such as "&lt;br/&gt;" are also found and
            // replaced below.
            string retorno = WebUtility.HtmlDecode(html);

            // Both tag lists come from the decoded text before any replacement. Replace changes
            // every occurrence, so a tag listed twice does no harm.
            var imageTags = HtmlUtils.GetTags(retorno, "img");
            var brTags = HtmlUtils.GetTags(retorno, "br");

            foreach (var item in imageTags)
            {
                retorno = retorno.Replace(item, string.Empty);
            }

            foreach (var item in brTags)
            {
                // Environment.NewLine is platform dependent; it is "\r\n" on Windows.
                retorno = retorno.Replace(item, Environment.NewLine);
            }

            return retorno;
        }
        #endregion
    }
}
