/*
 * Turns an article answer into a bindable row that exposes its own ID and its parent comment's ID
 * through IChildCommentRow, so it can be placed under its comment. The constructor copies the text
 * and IDs, formats the date as time elapsed since posting, wraps the author, and decides whether
 * the current user owns the answer. Ownership compares IDs when a user record is given. Otherwise
 * it compares the stored credentials' username with the author's user name.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.Utils.Extensions;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Model
{
    /// <summary>
    /// Model item for <see cref="ArticleAnswer"/>
    /// </summary>
    public class InquietoAnswerItem : ObservableObject, IChildCommentRow
    {
        #region IChildCommentRow members

        /// <summary>
        /// Returns Answer's ID
        /// </summary>
        public string RowId => IdAnswer;

        /// <summary>
        /// Returns Answer's parent ID
        /// </summary>
        public string ParentId => CommentParentId;

        #endregion

        #region Properties
        public string IdAnswer
        {
            get => idAnswer;
            set => SetProperty(ref idAnswer, value);
        }
        private string idAnswer;

        public string CommentParentId
        {
            get => commentParentId;
            set => SetProperty(ref commentParentId, value);
        }
        private string commentParentId;

        public string Message
        {
            get => message;
            set => SetProperty(ref message, value);
        }
        private string message;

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

        public bool IsOwner
        {
            get => isOwner;
            set => SetProperty(ref isOwner, value);
        }
        private bool isOwner;

        public bool IsExpanded
        {
            get => isExpanded;
            set => SetProperty(ref isExpanded, value);
        }
        private bool isExpanded;
        #endregion

        public InquietoAnswerItem(ArticleAnswer answer, GecoUser gecoUser)
        {
            // A null answer returns before any property is set, leaving Author null and IsOwner
            // false.
            if (answer == null) return;

            IdAnswer = answer.Id;
            Message = answer.Text;

            // A missing date becomes the default DateTime through GetValueOrDefault, so
            // GetTimeSince always receives a value.
            Date = GenericUtils.GetTimeSince(answer.Date.GetValueOrDefault(), TimeSinceFormat.OnlyNumbers, false);
            // Author has not been set earlier in the constructor, so this call creates a new
            // InetGecoUserItem from the answer's author.
            if (Author == null)
            {
                Author = new InetGecoUserItem(answer.Author);
            }
            else
            {
                Author.Reload(answer.Author);
            }
            CommentParentId = answer.CommentParentId;
            if (gecoUser != null)
            {
                // When the answer has no author, answer.Author?.Id is null, and the comparison is
                // true only if gecoUser.Id is null too.
                IsOwner = gecoUser.Id == answer.Author?.Id;
            }
            else
            {
                IsOwner = CredentialsService.Username == answer.Author?.UserName;
            }
        }
    }
}
