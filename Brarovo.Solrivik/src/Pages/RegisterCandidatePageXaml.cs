using Brarovo.Solrivik.ViewModels;

namespace Brarovo.Solrivik.Pages
{
    /// <summary>
    /// Non-generic base so the XAML root can inherit the page bound to RegisterCandidateViewModel.
    /// </summary>
    public abstract class RegisterCandidatePageXaml : ModelBoundContentPage<RegisterCandidateViewModel> { }
}
