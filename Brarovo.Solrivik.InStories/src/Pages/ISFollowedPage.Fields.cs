using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.InStories.ContentViews;

namespace Brarovo.Solrivik.InStories.Pages
{
    /// <summary>
    /// Named elements of the followed page built by InitializeComponent, and the loader of its
    /// rows (built by the page's LoadDataTemplate).
    /// </summary>
    public partial class ISFollowedPage : ISFollowedPageXaml
    {
        private ISFollowedPage thisISFollowedPage;
        private InStoriesNavigationBar NavigationBar;
        private InStoriesSearchEntry SearchEntry;
        private PullToRefreshLayout ZeroStateView;

        private sealed class FollowedTemplateLoader
        {
            internal object[] parentValues;
            internal ISFollowedPage root;

            internal object LoadDataTemplate()
            {
                return root.LoadDataTemplate();
            }
        }
    }
}
