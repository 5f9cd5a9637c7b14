/*
 * Wraps a top-level Journal comment as a parent row of the comment list, holding its replies as
 * JournalAnswerItem children. The constructor copies the comment's id, content id, text, date and
 * author, and decides ownership. It then wraps the replies delivered with the comment and prepares
 * an ArticleAnswerRequest keyed by the comment id. Answers and AnswerCount have setters, so the
 * reply list and its count can be replaced later.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.Utils.Extensions;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Model.ContentGraphQL;
using Brarovo.Solrivik.Service.Request;

namespace Brarovo.Solrivik.Model
{
    public class JournalCommentItem : ObservableObject, IParentCommentRow, ICommentRow
    {
        private ObservableCollection<JournalAnswerItem> answers;
        private int answerCount;

        public JournalCommentItem(ArticleComment comment, Service.Model.GecoUser gecoUser)
        {
            // A null comment leaves every property at its default, including Answers and
            // AnswerRequest.
            if (comment == null)
            {
                return;
            }
            
            this.IdComment = comment.Id;
            this.ContentId = comment.ContentId;
            this.Message = comment.Message;
            this.Date = comment.Date.GetDateTimeString("/");
            this.Author = new InetGecoUserItem(comment.Author);
            // Ownership uses the signed-in user's id when there is one, and the stored user name
            // otherwise.
            if (gecoUser != null)
            {
                this.IsOwner = gecoUser.Id == comment.Author?.Id;
            }
            else
            {
                this.IsOwner = CredentialsService.Username == comment.Author?.UserName;
            }

            this.Answers = new ObservableCollection<JournalAnswerItem>();
            // The count comes from the comment itself and is kept apart from Answers, so it can
            // differ from the number of replies actually loaded, e.g. 5 against 2 included.
            this.AnswerCount = comment.CountAnswers;
            if (comment.Answers.IsNotNullOrEmpty())
            {
                // Each reply gets the same user, so its ownership is decided the same way.
                foreach (JournalAnswerItem answer in comment.Answers.Select(f => new JournalAnswerItem(f, gecoUser)))
                {
                    this.Answers.Add(answer);
                }
            }
            
            // Built after IdComment is set, so the request carries this comment's id.
            this.AnswerRequest = new ArticleAnswerRequest(this.IdComment);
        }

        public string RowId => this.IdComment;

        public string IdComment { get; }

        /// <summary>
        /// Null marks this row as top-level.
        /// </summary>
        public string ParentId => null;

        public string ContentId { get; }

        public string Date { get; }

        public InetGecoUserItem Author { get; }

        public bool IsOwner { get; }

        public string Message { get; }

        /// <summary>
        /// A new list is copied from Answers on each read, so changes to the returned list do not
        /// touch Answers.
        /// </summary>
        public IList<ICommentRow> Children => this.Answers.ToList<ICommentRow>();

        public int ChildrenCount => this.AnswerCount;

        public ObservableCollection<JournalAnswerItem> Answers 
        { 
            get => this.answers; 
            set => this.SetProperty(ref this.answers, value); 
        }

        public int AnswerCount 
        { 
            get => this.answerCount; 
            set => this.SetProperty(ref this.answerCount, value); 
        }

        public ArticleAnswerRequest AnswerRequest { get; private set; }
    }
}
