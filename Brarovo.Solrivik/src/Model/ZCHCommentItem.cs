/*
 * Wraps a challenge comment and its loaded answers as a parent row of a comment list, filling its
 * observable values once from the service comment. Ownership is checked against the given user
 * when there is one, otherwise against the signed-in username. The same user is passed on to every
 * answer. A ZCHAnswerRequest is built last from the comment's id.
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
    public class ZCHCommentItem : ObservableObject, IParentCommentRow
    {
	    public string RowId => IdComment;
	    public string ParentId => null;
	    /// <summary>
	    /// Each read builds a new list from Answers, so adding to the returned list does not change
	    /// the comment.
	    /// </summary>
	    public IList<ICommentRow> Children => Answers.ToList<ICommentRow>();
	    /// <summary>
	    /// This is the server's answer count, which need not match how many answers are held in
	    /// Answers.
	    /// </summary>
	    public int ChildrenCount => AnswerCount;
	    
	    public ZCHAnswerRequest AnswerRequest { get; private set; }

        private string idComment;
        public string IdComment
        {
            get => idComment;
            set => SetProperty(ref idComment, value);
        }
        private string contentId;
        public string ContentId
        {
            get => contentId;
            set => SetProperty(ref contentId, value);
        }
        private string date;
        public string Date
        {
            get => date;
            set => SetProperty(ref date, value);
        }
        private InetGecoUserItem author;
        public InetGecoUserItem Author
        {
            get => author;
            set => SetProperty(ref author, value);
        }
        private string message;
        public string Message
        {
            get => message;
            set => SetProperty(ref message, value);
        }
        private bool isOwner;
        public bool IsOwner
        {
            get => isOwner;
            set => SetProperty(ref isOwner, value);
        }
	    private ObservableCollection<ZCHAnswerItem> answers;
	    public ObservableCollection<ZCHAnswerItem> Answers { get => answers; set => SetProperty(ref answers, value); }
		
	    private int answerCount;
	    public int AnswerCount { get => answerCount; set => SetProperty(ref answerCount, value); }

	    private int countLikes;
	    public int CountLikes { get => countLikes; set => SetProperty(ref countLikes, value); }

	    private bool iLike;
	    public bool ILike { get => iLike; set => SetProperty(ref iLike, value); }

	    public ZCHCommentItem(ArticleComment comment, GecoUser gecoUser)
	    {
		    Reload(comment, gecoUser);
	    }

	    private void Reload(ArticleComment comment, GecoUser gecoUser)
	    {
		    // A null comment leaves every value at its default, including Answers and
		    // AnswerRequest.
		    if (comment == null)
		    {
			    return;
		    }

		    IdComment = comment.Id;
		    ContentId = comment.ContentId;
		    Message = comment.Message;
		    // GetDateTimeString gets "/" as the date separator.
		    Date = comment.Date.GetDateTimeString("/");
		    Author = new InetGecoUserItem(comment.Author);

		    if (gecoUser != null)
		    {
			    // A null author gives a null id; if the user's id is also null, they compare equal
			    // and the comment counts as owned.
			    IsOwner = gecoUser.Id == comment.Author?.Id;
		    }
		    else
		    {
			    IsOwner = CredentialsService.Username == comment.Author?.UserName;
		    }

		    // A new collection replaces any previous one rather than clearing it.
		    Answers = new ObservableCollection<ZCHAnswerItem>();

		    AnswerCount = comment.CountAnswers;
		    CountLikes = comment.CountLikes;
		    ILike = comment.ILike;
		    
		    if (comment.Answers.IsNotNullOrEmpty())
		    {
			    foreach (var answerItem in comment.Answers.Select(f => new ZCHAnswerItem(f, gecoUser)))
			    {
				    Answers.Add(answerItem);
			    }
		    }

		    // Built only after IdComment is set, because the request takes the comment's id.
		    AnswerRequest = new ZCHAnswerRequest(IdComment);
	    }
    }
}
