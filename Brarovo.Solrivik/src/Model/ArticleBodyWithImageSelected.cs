/*
 * Pairs an article body with a selected image, and both raise change notifications when replaced.
 * Nothing here requires the selected image to be in ArticleBody.Images.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Model
{
    public class ArticleBodyWithImageSelected : ObservableObject
    {
        #region Variables

        private ArticleBodyItem articleBody;
        private ArticleImageItem articleImageSelected;

        #endregion

        #region Properties

        public ArticleBodyItem ArticleBody
        {
            get { return articleBody; }
            set { SetProperty(ref articleBody, value); }
        }
        public ArticleImageItem ArticleImageSelected
        {
            get { return articleImageSelected; }
            set { SetProperty(ref articleImageSelected, value); }
        }
        #endregion
    }
}
