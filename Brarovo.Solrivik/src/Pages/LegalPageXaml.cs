using Brarovo.Solrivik.ViewModels;

namespace Brarovo.Solrivik.Pages
{
    /// <summary>
    /// Non-generic base so the XAML root can inherit the page bound to LegalViewModel.
    /// </summary>
    public abstract class LegalPageXaml : ModelBoundContentPage<LegalViewModel> { }
}
