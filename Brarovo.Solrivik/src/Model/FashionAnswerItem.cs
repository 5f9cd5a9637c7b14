/*
 * Holds one reply to a comment as a bindable row for a comment list. RowId and ParentId satisfy
 * IChildCommentRow by forwarding the answer's id and its parent comment's id. The constructor
 * formats the date as elapsed time and wraps the author. It decides ownership by id when a
 * GecoUser is given and by the stored credentials username otherwise.
 */
using Brarovo.Solrivik.Comun;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Model
{
    public class FashionAnswerItem : ObservableObject, IChildCommentRow
    {

        #region Propiedades

        /// <summary>
        /// Reads IdAnswer each time, so changing IdAnswer also changes RowId.
        /// </summary>
        public string RowId => IdAnswer;
        public string ParentId => CommentParentId;
        
        private string idAnswer;

        private string commentParentId;

        private string message;

        private string date;

        private InetGecoUserItem author;

        private bool isOwner;

        /// <summary>
        /// Never set by the constructor, so it starts false.
        /// </summary>
        private bool isExpanded;
        #endregion


        #region Properties
        //Identificador de la respuesta 
        public string IdAnswer
        {
            get => idAnswer;
            set => SetProperty(ref idAnswer, value);
        }

        //Identificador del comentario al que corresponde la respuesta
        public string CommentParentId
        {
            get => commentParentId;
            set => SetProperty(ref commentParentId, value);
        }

        //Texto de la respuesta 
        public string Message
        {
            get => message;
            set => SetProperty(ref message, value);
        }

        //Fecha de la respuesta 
        public string Date
        {
            get => date;
            set => SetProperty(ref date, value);
        }

        public InetGecoUserItem Author
        {
            get => author;
            set => SetProperty(ref author, value);
        }

        public bool IsOwner
        {
            get => isOwner;
            set => SetProperty(ref isOwner, value);
        }

        public bool IsExpanded
        {
            get => isExpanded;
            set => SetProperty(ref isExpanded, value);
        }


        #endregion

        #region constructor
        public FashionAnswerItem(ArticleAnswer answer, GecoUser gecoUser)
        {
            // A null answer leaves every property at its default, including a null Author.
            if (answer != null)
            {
                //Establecer propiedades
                this.IdAnswer = answer.Id;
                this.Message = answer.Text;
                // A missing date becomes the default DateTime before being formatted as time
                // elapsed since then.
                this.Date = GenericUtils.GetTimeSince(answer.Date.GetValueOrDefault(), TimeSinceFormat.Standard, false);
                if(this.Author == null)
                {
                    this.Author = new InetGecoUserItem(answer.Author);
                }
                else
                {
                    this.Author.Reload(answer.Author);
                }
                
                this.CommentParentId = answer.CommentParentId;
                // With a user, ownership compares ids. Without one, it compares the author's user
                // name to the stored credentials username. A null author makes the compared value
                // null in either branch.
                if (gecoUser != null)
                {
                    this.IsOwner = gecoUser.Id == answer.Author?.Id;
                }
                else
                {
                    this.IsOwner = CredentialsService.Username == answer.Author?.UserName;
                }
            }
        }
        #endregion
    }
}
