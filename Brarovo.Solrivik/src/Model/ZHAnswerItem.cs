using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Model {
  /// <summary>
  /// One answer to an article. It takes part in the comment tree through RowId and ParentId.
  /// </summary>
  public class ZHAnswerItem : ObservableObject, IChildCommentRow {

    #region IChildCommentRow implementation

    /// <summary>
    /// The tree identifies this row by the answer id and finds its parent through CommentParentId.
    /// </summary>
    public string RowId {
      get { return IdAnswer; }
    }

    public string ParentId {
      get { return CommentParentId; }
    }
    #endregion

    #region Properties

    private string idAnswer;
    public string IdAnswer {
      get {
        return idAnswer;
      }
      set {
        SetProperty(ref idAnswer, value);
      }
    }

    private string commentParentId;
    public string CommentParentId {
      get {
        return commentParentId;
      }
      set {
        SetProperty(ref commentParentId, value);
      }
    }


    private string message;
    public string Message {
      get {
        return message;
      }
      set {
        SetProperty(ref message, value);
      }
    }

    private string date;
    public string Date {
      get {
        return date;
      }
      set {
        SetProperty(ref date, value);
      }
    }

    private InetGecoUserItem author;
    public InetGecoUserItem Author {
      get {
        return author;
      }
      set {
        SetProperty(ref author, value);
      }
    }

    private bool isOwner;
    /// <summary>
    /// Indica si el usuario es el dueño.
    /// </summary>
    /// <value><c>true</c> if is owner; otherwise, <c>false</c>.</value>
    public bool IsOwner {
      get {
        return isOwner;
      }
      set {
        SetProperty(ref isOwner, value);
      }
    }

    private bool isExpanded;
    /// <summary>
    /// Indica si el comentario está expandido para ver sus comentarios hijos.
    /// </summary>
    /// <value><c>true</c> if is expanded; otherwise, <c>false</c>.</value>
    public bool IsExpanded {
      get {
        return isExpanded;
      }
      set {
        SetProperty(ref isExpanded, value);
      }
    }

    #endregion

    #region Constructor

    /// <summary>
    /// A null answer leaves every property unset. If gecoUser is null, ownership is decided from
    /// the stored username instead.
    /// </summary>
    public ZHAnswerItem(ArticleAnswer answer,GecoUser gecoUser) {
      if (answer == null) {
        return;
      }
      IdAnswer = answer.Id;
      Message = answer.Text;
      // A missing date becomes default(DateTime) before being turned into elapsed-time text.
      Date = answer.Date.GetValueOrDefault().GetTimeSince();
      if (Author == null) {
        Author = new InetGecoUserItem(answer.Author);
      } else {
        Author.Reload(answer.Author);
      }
      CommentParentId = answer.CommentParentId;

			// Si recibimos el GecoUser consultamos que indica que es el dueño si no comprobamos el username en CredentialsService
			if (gecoUser != null){
				// A missing author id is only equal to a null user id, so an answer without an
				// author is otherwise not owned.
				IsOwner = gecoUser.Id == answer.Author?.Id;
			}else{
				// This compares user names and not ids, so the signed-in name must match the
				// author's UserName exactly.
				IsOwner = CredentialsService.Username == answer.Author?.UserName;
      }
    }

    #endregion
  }
}
