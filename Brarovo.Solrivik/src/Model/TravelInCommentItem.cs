/*
 * Builds a top-level comment row with its loaded answers for the threaded comment interface. The
 * constructor fixes identity, text, formatted date, author and ownership. It wraps each answer in
 * a TravelInAnswerItem using the same user for ownership checks, and prepares an
 * ArticleAnswerRequest keyed by the comment id. Children and ChildrenCount expose those answers
 * and the server's answer count to the parent-row interface.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.Utils.Extensions;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Model.ContentGraphQL;
using Brarovo.Solrivik.Service.Request;

namespace Brarovo.Solrivik.Model
{
    public class TravelInCommentItem : ObservableObject, IParentCommentRow
    {
        public string RowId => IdComment;
        public string ParentId => null;
        /// <summary>
        /// A new list is built from Answers on every read, so adding to the returned list does not
        /// change Answers.
        /// </summary>
        public IList<ICommentRow> Children => Answers.ToList<ICommentRow>();
        /// <summary>
        /// Comes from the server's CountAnswers, not from Answers.Count. It can be larger when only
        /// some answers were loaded.
        /// </summary>
        public int ChildrenCount => AnswerCount;

        public ArticleAnswerRequest AnswerRequest { get; private set; }

        public string IdComment { get; }
        public string ContentId { get; }
        public string Date { get; }
        public InetGecoUserItem Author { get; }
        public bool IsOwner { get; }
        public string Message { get; }

        ObservableCollection<TravelInAnswerItem> answers;
        public ObservableCollection<TravelInAnswerItem> Answers
        {
            get { return answers; }
            set { SetProperty(ref answers, value); }
        }

        int answerCount;
        public int AnswerCount
        {
            get { return answerCount; }
            set { SetProperty(ref answerCount, value); }
        }

        public TravelInCommentItem(ArticleComment comment, GecoUser gecoUser)
        {
            if (comment == null)
            {
                return;
            }

            IdComment = comment.Id;
            ContentId = comment.ContentId;
            Message = comment.Message;
            Date = comment.Date.GetDateTimeString("/");
            Author = new InetGecoUserItem(comment.Author);

            // With a GecoUser, author ids are compared. Otherwise the stored credentials username
            // is compared with the author's UserName, the same rule each answer uses.
            if (gecoUser != null)
            {
                IsOwner = gecoUser.Id == comment.Author?.Id;
            }
            else
            {
                IsOwner = CredentialsService.Username == comment.Author?.UserName;
            }

            Answers = new ObservableCollection<TravelInAnswerItem>();
            AnswerCount = comment.CountAnswers;

            if (comment.Answers.IsNotNullOrEmpty())
            {
                foreach (var answer in comment.Answers.Select(f => new TravelInAnswerItem(f, gecoUser)))
                {
                    Answers.Add(answer);
                }
            }

            // Created last, after IdComment is set, so the request carries this comment's id.
            AnswerRequest = new ArticleAnswerRequest(IdComment);
        }
    }
}
