/*
 * Holds an article's body text, its images, and whether HtmlUtils judges that body to be complex
 * HTML. The complexity flag is computed once in the constructor from the body passed in.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using System.Collections.ObjectModel;

namespace Brarovo.Solrivik.Model
{
    public class ArticleBodyItem : ObservableObject
    {
        #region Variables

        /// <summary>
        /// The constructor always overwrites this default.
        /// </summary>
        private bool isBodyHtmlComplex = true;
        private ObservableCollection<ArticleImageItem> images;
        private string body;

        #endregion

        #region Properties

        public ObservableCollection<ArticleImageItem> Images
        {
            get { return images; }
            set { SetProperty(ref images, value); }
        }
        public string Body
        {
            get { return body; }
            set { SetProperty(ref body, value); }
        }
        public bool IsBodyHtmlComplex { get => isBodyHtmlComplex; set => SetProperty(ref isBodyHtmlComplex, value); }

        #endregion

        #region Contructors
        public ArticleBodyItem(string Body_Text, ObservableCollection<ArticleImageItem> Body_Imagen)
        { 
            Body = Body_Text;
            // This runs after Body is assigned so it tests the new text. Setting Body later does
            // not recompute the flag.
            IsBodyHtmlComplex = HtmlUtils.IsHtmlComplex(this.Body);
            Images = Body_Imagen;
        }

        #endregion
    }
}
