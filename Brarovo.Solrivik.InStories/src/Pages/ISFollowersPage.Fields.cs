using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.InStories.ContentViews;

namespace Brarovo.Solrivik.InStories.Pages
{
    /// <summary>
    /// Named elements of the followers page built by InitializeComponent, and what its row
    /// loader gets from the page.
    /// </summary>
    public partial class ISFollowersPage : ISFollowersPageXaml
    {
        private ISFollowersPage thisISFollowersPage;
        private InStoriesNavigationBar NavigationBar;
        private InStoriesSearchEntry SearchEntry;
        private PullToRefreshLayout ZeroStateView;

        private sealed partial class FollowerItemTemplate
        {
            internal object[] parentValues;
            internal ISFollowersPage root;
        }
    }
}
