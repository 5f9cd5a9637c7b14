using Brarovo.Solrivik.ViewModels;

namespace Brarovo.Solrivik.Pages
{
    /// <summary>
    /// Non-generic base so the XAML root can inherit the page bound to PublicNewsViewModel.
    /// </summary>
    public abstract class PublicNewsPageXaml : ModelBoundContentPage<PublicNewsViewModel> { }
}
