/*
 * Turns one ArticleAnswer into a bindable reply row and decides whether the current user wrote it.
 * Identity, date and author are set once in the constructor, and only Message and IsExpanded raise
 * change notifications afterwards. RowId and ParentId expose the answer's own id and its
 * CommentParentId to the comment-row interface. The comment row's RowId is its IdComment.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Model
{
    public class TravelInAnswerItem : ObservableObject, IChildCommentRow
    {
        public string RowId => IdAnswer;
        public string ParentId => CommentParentId;

        public string IdAnswer { get; }
        public string CommentParentId { get; }
        public string Date { get; }
        public InetGecoUserItem Author { get; }
        public bool IsOwner { get; }

        string message;
        public string Message
        {
            get { return message; }
            set { SetProperty(ref message, value); }
        }

        bool isExpanded;
        public bool IsExpanded
        {
            get { return isExpanded; }
            set { SetProperty(ref isExpanded, value); }
        }

        /// <summary>
        /// A null answer returns at once and leaves every property at its default. A missing answer
        /// date becomes the default DateTime before being formatted as elapsed time.
        /// </summary>
        public TravelInAnswerItem(ArticleAnswer answer, GecoUser gecoUser)
        {
            if (answer == null)
            {
                return;
            }

            IdAnswer = answer.Id;
            Message = answer.Text;
            Date = GenericUtils.GetTimeSince(answer.Date ?? default, TimeSinceFormat.OnlyNumbers, false);
            Author = new InetGecoUserItem(answer.Author);
            CommentParentId = answer.CommentParentId;
            // With a loaded GecoUser, ownership compares user ids. Without one, it compares the
            // stored credentials username with the author's UserName.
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
