/*
 * Binds a page to BoardsViewModel through ModelBoundContentPage, adding no members.
 */
using Brarovo.Solrivik.ViewModels;

namespace Brarovo.Solrivik.Pages
{
    public class BoardsPageXaml : ModelBoundContentPage<BoardsViewModel>
    {
    }
}
