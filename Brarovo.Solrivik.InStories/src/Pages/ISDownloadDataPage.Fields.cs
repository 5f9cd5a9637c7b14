using Brarovo.Solrivik.InStories.ContentViews;

namespace Brarovo.Solrivik.InStories.Pages
{
    /// <summary>
    /// Named element of the export page built by InitializeComponent.
    /// </summary>
    public partial class ISDownloadDataPage : ISDownloadDataPageXaml
    {
        private InStoriesNavigationBar NavigationBar;
    }
}
