/*
 * Turns an article comment into a bindable parent row that carries its answers as child rows, plus
 * a request object tied to the comment's ID. The constructor hands off to Reload. Reload copies
 * the IDs, message and date, wraps the author, and works out ownership the same way answers do. It
 * then replaces Answers with items built from the answers embedded in the comment. Children copies
 * that collection into a new list on every read, while ChildrenCount reports the server's answer
 * count rather than the number of loaded answers.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.Utils.Extensions;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Request;

namespace Brarovo.Solrivik.Model
{
    /// <summary>
    /// Model item for <see cref="ArticleComment"/>
    /// </summary>
    public class InquietoCommentItem : ObservableObject, IParentCommentRow
    {
        #region Properties

        /// <summary>
        /// Returns comment's ID.
        /// </summary>
        public string RowId => IdComment;

        /// <summary>
        /// Returns <see langword="null"/>.
        /// </summary>
        public string ParentId => null;

        /// <summary>
        /// Returns comment's answers as a new list built from the Answers observable collection.
        /// </summary>
        public IList<ICommentRow> Children => Answers.ToList<ICommentRow>();

        /// <summary>
        /// Returns comment's answers count.
        /// </summary>
        public int ChildrenCount => AnswerCount;
        public string IdComment
        {
            get => idComment;
            set => SetProperty(ref idComment, value);
        }
        private string idComment;

        public string ContentId
        {
            get => contentId;
            set => SetProperty(ref contentId, value);
        }
        private string contentId;

        public string Date
        {
            get => date;
            set => SetProperty(ref date, value);
        }
        private string date;

        public InetGecoUserItem Author
        {
            get => author;
            set => SetProperty(ref author, value);
        }
        private InetGecoUserItem author;

        public string MessageBody
        {
            get => messageBody;
            set => SetProperty(ref messageBody, value);
        }
        private string messageBody;

        public bool IsOwner
        {
            get => isOwner;
            set => SetProperty(ref isOwner, value);
        }
        private bool isOwner;

        public ObservableCollection<InquietoAnswerItem> Answers
        {
            get => answers;
            set => SetProperty(ref answers, value);
        }
        private ObservableCollection<InquietoAnswerItem> answers;

        public int AnswerCount
        {
            get => answerCount;
            set => SetProperty(ref answerCount, value);
        }
        private int answerCount;

        /// <summary>
        /// Gets the answers request for this item.
        /// </summary>
        public ArticleAnswerRequest AnswerRequest { get; private set; }

        #endregion

        public InquietoCommentItem(ArticleComment comment, GecoUser gecoUser)
        {
            Reload(comment, gecoUser);
        }

        #region Methods

        /// <summary>
        /// A null comment returns before anything is set, so Answers and AnswerRequest stay null.
        /// </summary>
        private void Reload(ArticleComment comment, GecoUser gecoUser)
        {
            if (comment == null) return;
            IdComment = comment.Id;
            ContentId = comment.ContentId;
            MessageBody = comment.Message;
            // The date is shown as a date string with "/" as its separator, where answers show
            // time elapsed.
            Date = comment.Date.GetDateTimeString("/");
            if (Author == null)
            {
                Author = new InetGecoUserItem(comment.Author);
            }
            else
            {
                Author.Reload(comment.Author);
            }
            // With a user record, ownership is decided by matching IDs; without one, by matching
            // the stored username with the author's user name.
            if (gecoUser != null)
            {
                IsOwner = gecoUser.Id == comment.Author?.Id;
            }
            else
            {
                IsOwner = CredentialsService.Username == comment.Author?.UserName;
            }
            // A new collection is assigned instead of clearing the old one, so the property change
            // fires and bindings pick up the new instance.
            Answers = new ObservableCollection<InquietoAnswerItem>();
            // AnswerCount comes from CountAnswers, not from Answers.Count, so the two can differ.
            // For example, a comment reporting 12 answers with 3 embedded gives AnswerCount 12 and
            // 3 items in Answers.
            AnswerCount = comment.CountAnswers;
            if (comment.Answers.IsNotNullOrEmpty())
            {
                // Each answer receives the same gecoUser, so answer ownership follows the same
                // rule as the comment's.
                foreach (InquietoAnswerItem answer in comment.Answers.Select(f => new InquietoAnswerItem(f, gecoUser)))
                {
                    Answers.Add(answer);
                }
            }
            // The request is built after IdComment is set above, so it carries this comment's ID.
            AnswerRequest = new ArticleAnswerRequest(IdComment);
        }

        #endregion
    }
}
