/*
 * Turns an article answer into a bindable child row that reports its own id and its parent
 * comment's id. Only Message and IsExpanded raise change notifications; everything else is fixed
 * at construction. Ownership is found by comparing user ids when a user object is given. Otherwise
 * the stored credentials user name is compared with the author's user name.
 */
using System.Collections.Generic;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Model
{
    public class BoardAnswerItem : ObservableObject, IChildCommentRow
	{
        public string RowId => IdAnswer;

        public string ParentId => CommentParentId;

        public string IdAnswer { get; }
        public string CommentParentId { get; }
        public string Date { get; }
        public InetGecoUserItem Author { get; }
        public bool IsOwner { get; }

        private string message;
        public string Message
        {
            get => this.message;
            set => this.SetProperty(ref this.message, value);
        }

        private bool isExpanded;
        public bool IsExpanded
        {
            get => this.isExpanded;
            set => this.SetProperty(ref this.isExpanded, value);
        }

        public BoardAnswerItem(ArticleAnswer answer, GecoUser gecoUser)
        {
            // With a null answer every property keeps its default: null strings, a null Author and
            // false flags.
            if (answer == null)
            {
                return;
            }

            IdAnswer = answer.Id;
            Message = answer.Text;
            // A missing date is formatted from the type's default value instead of failing on an
            // absent value.
            Date = answer.Date.GetValueOrDefault().GetTimeSince();
            Author = new InetGecoUserItem(answer.Author);
            CommentParentId = answer.CommentParentId;

            if (gecoUser != null)
            {
                // A null author makes the right-hand side null, so ownership then depends only on
                // how gecoUser.Id compares with null.
                IsOwner = gecoUser.Id == answer.Author?.Id;
            }
            else
            {
                IsOwner = CredentialsService.Username == answer.Author?.UserName;
            }
        }
	}
}
