/*
 * Turns one ArticleComment into a bindable row for a comment tree, with its answers as the row's
 * children. The constructor passes the comment and an optional user to Reload. Reload copies the
 * fields and works out whether the viewer owns the comment. It then rebuilds the answer collection
 * and finally makes a new ArticleAnswerRequest for this comment's id. The IParentCommentRow
 * members expose the comment id as the row id, no parent, the answers as children and the server's
 * answer count.
 */
using System.Collections.Generic;
using System.Linq;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.Utils.Extensions;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Request;

namespace Brarovo.Solrivik.Model
{
    public class FashionCommentItem : ObservableObject, IParentCommentRow
    {
        #region Fields

        private string idComment;
        private string contentId;
        private string date;
        private InetGecoUserItem author;
        private string messageBody;
        private bool isOwner;
        private System.Collections.ObjectModel.ObservableCollection<FashionAnswerItem> answers;
        private int answerCount;

        #endregion

        #region Properties

        public string RowId => this.IdComment;

        /// <summary>
        /// A null parent marks this as a top-level row in the comment tree.
        /// </summary>
        public string ParentId => null;

        /// <summary>
        /// Copies Answers into a new list on each read, so changes made to the returned list do not
        /// reach the collection.
        /// </summary>
        public IList<ICommentRow> Children => this.Answers.ToList<ICommentRow>();

        /// <summary>
        /// Comes from the server's CountAnswers, not from Answers.Count, so it may differ from how
        /// many answers were loaded.
        /// </summary>
        public int ChildrenCount => this.AnswerCount;

        /// <summary>
        /// Set at the end of Reload from this comment's id; it stays null when the comment passed
        /// in was null.
        /// </summary>
        public ArticleAnswerRequest AnswerRequest { get; private set; }

        public string IdComment
        {
            get => this.idComment;
            set => SetProperty(ref this.idComment, value);
        }

        public string ContentId
        {
            get => this.contentId;
            set => SetProperty(ref this.contentId, value);
        }

        public string Date
        {
            get => this.date;
            set => SetProperty(ref this.date, value);
        }

        public InetGecoUserItem Author
        {
            get => this.author;
            set => SetProperty(ref this.author, value);
        }

        public string MessageBody
        {
            get => this.messageBody;
            set => SetProperty(ref this.messageBody, value);
        }

        public bool IsOwner
        {
            get => this.isOwner;
            set => SetProperty(ref this.isOwner, value);
        }

        public System.Collections.ObjectModel.ObservableCollection<FashionAnswerItem> Answers
        {
            get => this.answers;
            set => SetProperty(ref this.answers, value);
        }

        public int AnswerCount
        {
            get => this.answerCount;
            set => SetProperty(ref this.answerCount, value);
        }

        #endregion

        #region Constructors

        public FashionCommentItem(ArticleComment comment, GecoUser gecoUser)
        {
            this.Reload(comment, gecoUser);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// A null comment returns at once and leaves every property at its earlier value.
        /// </summary>
        private void Reload(ArticleComment comment, GecoUser gecoUser)
        {
            if (comment == null)
            {
                return;
            }
            this.IdComment = comment.Id;
            this.ContentId = comment.ContentId;
            this.MessageBody = comment.Message;
            this.Date = comment.Date.GetDateTimeString("/");
            // Creates the author item on first load and otherwise reloads the existing one in
            // place.
            if (this.Author == null)
            {
                this.Author = new InetGecoUserItem(comment.Author);
            }
            else
            {
                this.Author.Reload(comment.Author);
            }

            // With a user object, ownership is an id match against the comment author; without
            // one, it compares CredentialsService.Username with the author's UserName. A null
            // author makes the right side null, so the result is false unless the left side is
            // null too.
            if (gecoUser != null)
            {
                this.IsOwner = gecoUser.Id == comment.Author?.Id;
            }
            else
            {
                this.IsOwner = CredentialsService.Username == comment.Author?.UserName;
            }

            // Replaces the collection rather than clearing it. AnswerCount below is set from the
            // server value, not from the number of answers added after it.
            this.Answers = new System.Collections.ObjectModel.ObservableCollection<FashionAnswerItem>();
            this.AnswerCount = comment.CountAnswers;

            if (comment.Answers.IsNotNullOrEmpty())
            {
                // Each answer is built with the same gecoUser that was passed for this comment.
                foreach (var answer in comment.Answers.Select(f => new FashionAnswerItem(f, gecoUser)))
                {
                    this.Answers.Add(answer);
                }
            }
            this.AnswerRequest = new ArticleAnswerRequest(this.IdComment);
        }

        #endregion
    }
}
