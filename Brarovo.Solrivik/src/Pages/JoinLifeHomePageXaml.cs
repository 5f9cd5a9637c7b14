using Brarovo.Solrivik.ViewModels.JoinLife;

namespace Brarovo.Solrivik.Pages
{
    /// <summary>
    /// Binds the page to JoinLifeHomeViewModel through the generic base; it adds nothing.
    /// </summary>
    public abstract class JoinLifeHomePageXaml : ModelBoundContentPage<JoinLifeHomeViewModel>
    {
        protected JoinLifeHomePageXaml()
        {
        }
    }
}
