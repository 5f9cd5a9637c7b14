using Brarovo.Solrivik.ViewModels;

namespace Brarovo.Solrivik.Pages
{
    /// <summary>
    /// Binds the page to JoinLifeTopicSelectionViewModel through the generic base; it adds nothing.
    /// </summary>
    public abstract class JoinLifeTopicSelectionPageXaml : ModelBoundContentPage<JoinLifeTopicSelectionViewModel>
    {
        protected JoinLifeTopicSelectionPageXaml()
        {
        }
    }
}
