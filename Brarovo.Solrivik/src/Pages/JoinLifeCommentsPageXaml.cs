using Brarovo.Solrivik.ViewModels;

namespace Brarovo.Solrivik.Pages
{
    /// <summary>
    /// Binds the page to JoinLifeCommentsViewModel through the generic base; it adds nothing.
    /// </summary>
    public abstract class JoinLifeCommentsPageXaml : ModelBoundContentPage<JoinLifeCommentsViewModel>
    {
        protected JoinLifeCommentsPageXaml()
        {
        }
    }
}
