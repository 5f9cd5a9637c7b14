using Brarovo.Solrivik.ViewModels;

namespace Brarovo.Solrivik.Pages
{
    /// <summary>
    /// Non-generic base so the XAML root can inherit the page bound to DownloadViewModel.
    /// </summary>
    public abstract class DownloadPageXaml : ModelBoundContentPage<DownloadViewModel> { }
}
