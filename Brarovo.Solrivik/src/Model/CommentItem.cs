/*
 * Builds a top-level comment row from a Comment, wrapping its answers as AnswerItem objects. It
 * also prepares an ArticleCommentsFilter for fetching later answers from the comment's cursor
 * mark. Both constructors go through LoadCommentProperties, and the one without a user leaves
 * IsOwner false. The message body is HTML-decoded, image tags are removed and line-break tags
 * become newlines.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Model
{
    public class CommentItem : ObservableObject, IParentCommentRow
	{
        private string date;
        public string Date
        {
            get => this.date;
            set => this.SetProperty(ref this.date, value);
        }

        private string urlPhoto;
        public string UrlPhoto
        {
            get => this.urlPhoto;
            set => this.SetProperty(ref this.urlPhoto, value);
        }

        private long parentMessageId;
        public long ParentMessageId
        {
            get => this.parentMessageId;
            set => this.SetProperty(ref this.parentMessageId, value);
        }

        private string messageId;
        public string MessageId
        {
            get => this.messageId;
            set => this.SetProperty(ref this.messageId, value);
        }

        private string message;
        public string Message
        {
            get => this.message;
            set => this.SetProperty(ref this.message, value);
        }

        private string userName;
        public string UserName
        {
            get => this.userName;
            set => this.SetProperty(ref this.userName, value);
        }

        private string screenName;
        public string ScreenName
        {
            get => this.screenName;
            set => this.SetProperty(ref this.screenName, value);
        }

        private long userId;
        public long UserId
        {
            get => this.userId;
            set => this.SetProperty(ref this.userId, value);
        }

        private string cursorMark;
        public string CursorMark
        {
            get => this.cursorMark;
            set => this.SetProperty(ref this.cursorMark, value);
        }

        private bool isOwner;
        public bool IsOwner
        {
            get => this.isOwner;
            set => this.SetProperty(ref this.isOwner, value);
        }

        private ObservableCollection<AnswerItem> answers;
        public ObservableCollection<AnswerItem> Answers
        {
            get => this.answers;
            set => this.SetProperty(ref this.answers, value);
        }

        private int answerCount;
        public int AnswerCount
        {
            get => this.answerCount;
            set
            {
                this.SetProperty(ref this.answerCount, value);
            }
        }

        private bool hasMore;
        public bool HasMore
        {
            get => this.hasMore;
            set => this.SetProperty(ref this.hasMore, value);
        }

        public ArticleCommentsFilter ArticleAnswersFilter { get; private set; }

        /// <summary>
        /// The numeric message id is exposed as text, the same string used when building
        /// ArticleAnswersFilter.
        /// </summary>
        public string RowId => MessageId;

        public string ParentId => null;

        /// <summary>
        /// Each read copies Answers into a new list, so edits to it do not affect the collection.
        /// </summary>
        public IList<ICommentRow> Children => Answers.ToList<ICommentRow>();

        public int ChildrenCount => AnswerCount;

        public CommentItem(Comment comment, long resourcePrimKey)
		{
            LoadCommentProperties(comment, null, resourcePrimKey);
		}

        public CommentItem(Comment comment, User user, long resourcePrimKey)
        {
            LoadCommentProperties(comment, user, resourcePrimKey);
        }

        private void LoadCommentProperties(Comment comment, User user, long resourcePrimKey)
        {
            // A null comment leaves every property at its default, including a null Answers
            // collection and a null filter.
            if (comment == null)
            {
                return;
            }

            // comment.Date is in Unix milliseconds; it is converted to a DateTime and then
            // formatted as elapsed time.
            Date = GenericUtils.UnixMilisecondsToDateTime(comment.Date).GetTimeSince();
            UrlPhoto = RouterUtils.GetUrlImageProfile(comment.UrlPhoto);
            ParentMessageId = comment.ParentMessageId;
            MessageId = comment.MessageId.ToString();
            Message = BasicHtmlToText(comment.MessageBody);
            UserName = comment.UserName;
            ScreenName = comment.ScreenName;
            UserId = comment.UserId;
            CursorMark = comment.NextCursorMark;
            HasMore = comment.HasMore;

            Answers = new ObservableCollection<AnswerItem>();
            if (comment.Answers.IsNotNullOrEmpty())
            {
                foreach (AnswerItem item in comment.Answers.Select(a => new AnswerItem(a, user)))
                {
                    Answers.Add(item);
                }
            }

            // The count is the loaded answers plus one when HasMore is set. For example, 3 loaded
            // answers with HasMore give 4, and without HasMore they give 3.
            AnswerCount = Answers.Count;
            if (HasMore)
            {
                AnswerCount = AnswerCount + 1;
            }

            // This needs MessageId and CursorMark already assigned, because the filter takes the
            // comment id and the next cursor mark from them.
            ArticleAnswersFilter = new ArticleCommentsFilter(resourcePrimKey, MessageId, CursorMark, 5, 5);

            // Ownership is matched by screen name. Without a user it stays false.
            if (user != null)
            {
                IsOwner = user.ScreenName == comment.ScreenName;
            }
        }

        private string BasicHtmlToText(string html)
        {
            // Null or empty input is returned unchanged.
            if (string.IsNullOrEmpty(html))
            {
                return html;
            }

            // Decoding runs before the tag search, so entity-encoded tags such as "&lt;br&gt;" are
            // also found and replaced.
            string noHtml = WebUtility.HtmlDecode(html);
            // Both tag lists are collected before any replacement, so removing image tags cannot
            // change which line-break tags are found.
            IList<string> tagsImages = noHtml.GetTags("img");
            IList<string> tagsBr = noHtml.GetTags("br");

            foreach (string tagImg in tagsImages)
            {
                // Replace removes every occurrence of each image tag string, including repeats.
                noHtml = noHtml.Replace(tagImg, string.Empty);
            }

            foreach (string tagBr in tagsBr)
            {
                // Each line-break tag becomes the platform's Environment.NewLine; all other tags
                // are left in the text.
                noHtml = noHtml.Replace(tagBr, Environment.NewLine);
            }

            return noHtml;
        }
    }
}
