/*
 * Builds a top-level comment row from an article comment. Each answer it contains is wrapped as a
 * BoardAnswerItem with the same user, so ownership is decided the same way for comment and
 * answers. As a parent row it reports the server's answer total rather than the number of answers
 * loaded. The row also carries an answer request keyed by its own id.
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
    public class BoardCommentItem : ObservableObject, IParentCommentRow
	{
        public string RowId => IdComment;

        public string ParentId => null;

        /// <summary>
        /// A new list is built on every read, so changes to the returned list do not reach Answers.
        /// </summary>
        public IList<ICommentRow> Children => Answers.ToList<ICommentRow>();

        public int ChildrenCount => AnswerCount;

        public ArticleAnswerRequest AnswerRequest { get; private set; }
        public string IdComment { get; }
        public string ContentId { get; }
        public string Date { get; }
        public InetGecoUserItem Author { get; }
        public bool IsOwner { get; }
        public string Message { get; }

        private ObservableCollection<BoardAnswerItem> answers;
        public ObservableCollection<BoardAnswerItem> Answers
        {
            get => this.answers;
            set => this.SetProperty(ref this.answers, value);
        }

        private int answerCount;
        public int AnswerCount
        {
            get => this.answerCount;
            set => this.SetProperty(ref this.answerCount, value);
        }

        public BoardCommentItem(ArticleComment comment, GecoUser gecoUser)
        {
            // A null comment returns before Answers and AnswerRequest are created, so both stay
            // null.
            if (comment == null)
            {
                return;
            }

            IdComment = comment.Id;
            ContentId = comment.ContentId;
            Message = comment.Message;
            Date = comment.Date.GetDateTimeString("/");
            Author = new InetGecoUserItem(comment.Author);

            if (gecoUser != null)
            {
                IsOwner = gecoUser.Id == comment.Author?.Id;
            }
            else
            {
                IsOwner = CredentialsService.Username == comment.Author?.UserName;
            }

            Answers = new ObservableCollection<BoardAnswerItem>();
            // The count comes from the server's CountAnswers and can be larger than the number of
            // answers included, e.g. 12 reported while 3 are loaded.
            AnswerCount = comment.CountAnswers;

            if (comment.Answers.IsNotNullOrEmpty())
            {
                foreach (BoardAnswerItem item in comment.Answers.Select(f => new BoardAnswerItem(f, gecoUser)))
                {
                    Answers.Add(item);
                }
            }

            // This is created after IdComment is assigned, so the request carries this comment's
            // id.
            AnswerRequest = new ArticleAnswerRequest(IdComment);
        }
	}
}
