/*
 * Page type that supplies BoardArticleViewModel as its generic base's type argument; its
 * constructor adds nothing.
 */
using Brarovo.Solrivik.ViewModels;

namespace Brarovo.Solrivik.Pages
{
    public class BoardArticlePageXaml : ModelBoundContentPage<BoardArticleViewModel>
    {
        public BoardArticlePageXaml()
        {

        }
    }

}
