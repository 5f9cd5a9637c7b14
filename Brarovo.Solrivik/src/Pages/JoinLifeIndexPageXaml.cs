using Brarovo.Solrivik.ViewModels;

namespace Brarovo.Solrivik.Pages
{
    /// <summary>
    /// Binds the page to JoinLifeIndexViewModel through the generic base; it adds nothing.
    /// </summary>
    public abstract class JoinLifeIndexPageXaml : ModelBoundContentPage<JoinLifeIndexViewModel>
    {
        protected JoinLifeIndexPageXaml()
        {
        }
    }
}
