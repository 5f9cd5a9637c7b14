/*
 * Wraps one reply to a Journal comment for the comment list, exposing it as a child row whose
 * parent is the comment it answers. The constructor copies the reply's id, text, author and parent
 * id, formats its date as elapsed time and decides whether the current user wrote it.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Model
{
    public class JournalAnswerItem : ObservableObject, IChildCommentRow
    {
        /// <summary>
        /// RowId and ParentId map the reply onto the comment row contract: its own id and the id of
        /// the comment it answers.
        /// </summary>
        public string RowId
            => IdAnswer;
        public string ParentId
            => CommentParentId;

        private string message;
        public string IdAnswer { get; }
        public string CommentParentId { get; }
        public string Date { get; }
        public InetGecoUserItem Author { get; }
        public bool IsOwner { get; }
        public string Message
        {
            get => message;
            set => SetProperty(ref message, value);
        }

        private bool isExpanded;

        public bool IsExpanded
        {
            get => isExpanded;
            set => SetProperty(ref isExpanded, value);
        }

        public JournalAnswerItem(ArticleAnswer answer, GecoUser gecoUser)
        {
            // A null reply leaves every property at its default, with Author null and IsOwner
            // false.
            if (answer == null)
                return;

            IdAnswer = answer.Id;
            Message = answer.Text;
            // A reply without a date is formatted from DateTime's default value.
            Date = answer.Date.GetValueOrDefault().GetTimeSince(TimeSinceFormat.Standard, false);
            Author = new InetGecoUserItem(answer.Author);
            CommentParentId = answer.CommentParentId;
            // With a signed-in user the author ids are compared; otherwise the stored user name is
            // compared with the author's user name.
            if (gecoUser != null)
            {
                IsOwner = gecoUser.Id == answer.Author?.Id;
            }
            else
            {
                IsOwner = CredentialsService.Username == answer.Author?.UserName;
            }
        }
    }
}
